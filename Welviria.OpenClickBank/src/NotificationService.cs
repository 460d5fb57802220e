/*
 * Decrypts an Instant Notification (version 6 and later) as the API reference, section 4,
 * describes: the key is the first 32 characters of the secret key's lowercase hex SHA-1, used as
 * an AES-256 key in CBC mode with the given IV; the plain text is trimmed of the control
 * characters 0x00 to 0x1A at both ends, which also takes off the padding.
 */
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Welviria.OpenClickBank
{
    public class NotificationService : INotificationService
    {
        private static readonly char[] ControlCharacters = Enumerable.Range(0, 27).Select(i => (char)i).ToArray();

        public Notification DecryptNotification(string cipherText, string secretKey, string initVector)
        {
            string json = DecryptNotificationJson(cipherText, secretKey, initVector);
            return ClickBankHttp.Read<Notification>(json, 200);
        }

        public string DecryptNotificationJson(string cipherText, string secretKey, string initVector)
        {
            string json;
            try
            {
                string hex = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(secretKey))).ToLowerInvariant();
                using var aes = Aes.Create();
                aes.Key = Encoding.ASCII.GetBytes(hex.Substring(0, 32));
                byte[] cipher = Convert.FromBase64String(cipherText);
                byte[] plain = aes.DecryptCbc(cipher, Convert.FromBase64String(initVector), PaddingMode.None);
                json = Encoding.UTF8.GetString(plain).Trim(ControlCharacters);
            }
            catch (Exception ex) when (ex is CryptographicException or FormatException or ArgumentException)
            {
                throw new ClickBankApiException("The notification could not be decrypted: " + ex.Message, 0, cipherText, null, ex);
            }

            try
            {
                Newtonsoft.Json.Linq.JToken.Parse(json);
            }
            catch (JsonReaderException ex)
            {
                throw new ClickBankApiException("The decrypted notification is not JSON", 0, json, null, ex);
            }
            return json;
        }
    }
}
