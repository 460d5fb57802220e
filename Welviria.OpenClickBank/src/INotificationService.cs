namespace Welviria.OpenClickBank
{
    using System.Security.Cryptography;

    /// <summary>
    /// Decrypts the platform's sale notifications using the caller's key and vector, returning
    /// either a Notification object or JSON text.
    /// </summary>
    public interface INotificationService
    {
        /// <exception cref="ClickBankApiException">An error occurred while decrypting.</exception>
        Notification DecryptNotification(string cipherText, string secretKey, string initVector);
        /// <exception cref="ClickBankApiException">An error occurred while decrypting.</exception>
        string DecryptNotificationJson(string cipherText, string secretKey, string initVector);
    }

}
