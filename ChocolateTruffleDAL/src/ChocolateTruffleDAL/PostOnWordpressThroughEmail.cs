/*
 * Publishes a generated post to a blog by e-mail. CreateWordPressPost looks up the channel by name
 * and continues only for a stored channel whose platform is "wordpressemail". It copies that
 * channel's recipient and SMTP settings into instance fields, builds a body of bracketed tag
 * lines, and hands a MailRequest to SendEmailAsync. SendEmailAsync downloads each attachment URL,
 * detects its image type, then connects, authenticates and sends using those same fields, so the
 * fields must be set before it is called. Download, attachment and send failures are logged rather
 * than thrown, and ProtocolLogger writes the SMTP dialogue to the log with detected secrets
 * masked.
 */
using System.Net.Http.Headers;
using System.Text.Json;
using System.Web;
using HtmlAgilityPack;
using ChocalateTruffleDAL;

namespace ChocolateTruffleDAL
{
    /// <summary>
    /// The SMTP settings live in instance fields shared by CreateWordPressPost and SendEmailAsync,
    /// so sending for two channels at once on one instance would mix their settings.
    /// </summary>
    public class PostOnWordpressThroughEmail
    {
        private bool isDebugMode=true;
        /// <summary>
        /// These fields are filled only by CreateWordPressPost from the channel keys, and
        /// SendEmailAsync reads them, so calling SendEmailAsync on a fresh instance connects with
        /// unset values.
        /// </summary>
        private string smtpServer;
        private string smtpUser;
        private string smtpPass;
        private bool useSSL;
        private int port;
        public async Task CreateWordPressPost(SocialChannel channel, string title, string article, 
            string mainImageLink, string[] keywords, string[] backlinks)
        {

            // Only the name is taken from the channel argument; the stored channel is reloaded
            // here. When no stored channel matches, or its platform differs from "wordpressemail"
            // (compared case-insensitively), the method returns without sending anything.
            var repository = new Repository();
            var dbSocialChannel = repository.GetChannel(channel.ChannelName);

            if (dbSocialChannel != null && dbSocialChannel.Platform != null 
                && dbSocialChannel.Platform.ToLower() == "wordpressemail")
            {
                // The channel's comma-separated key string supplies the recipient, the single
                // category and the SMTP settings read below.
                var wordpressKeys = new WordpressEmailKeys(dbSocialChannel.APIKeysCommaSeparated);

                string[] categories = new string[] { wordpressKeys.WORDPRESS_CATEGORY };
                string email = wordpressKeys.SEND_TO_EMAIL;

                smtpServer = wordpressKeys.SMTP_HOST;
                smtpUser = wordpressKeys.SMTP_USERNAME;
                smtpPass = wordpressKeys.SMTP_PASSWORD;
                useSSL = wordpressKeys.SMTP_USESSL;
                port = wordpressKeys.SMTP_PORT;

                LogSmtpServerDetails();

                // The post status is fixed to "Published", and the keyword array becomes the tags
                // line.
                string emailContent = PrepareEmailContent(title, article,
                keywords, categories, "Published");
                var mailRequest = new MailRequest
                {
                    ToEmail = email,
                    Subject = title,
                    Body = emailContent
                };
                // Only the main image is attached, and SendEmailAsync downloads it from this URL
                // at send time.
                mailRequest.AttachmentUrls.Add(mainImageLink);
                await SendEmailAsync(mailRequest);
            }
        }
        private void LogSmtpServerDetails()
        {
            Logger.Log("SMTP Server: " + smtpServer);
            Logger.Log("SMTP User: " + smtpUser);
            // The password is logged only as asterisks of the same length.
            Logger.Log("SMTP Password: " + MaskPassword(smtpPass));
            Logger.Log("Use SSL: " + useSSL.ToString());
            Logger.Log("Port: " + port.ToString());
        }

        private string MaskPassword(string password)
        {
            // Every character becomes '*', so "abc1" logs as "****"; a null password throws here.
            return new string('*', password.Length);
        }
        private static string PrepareEmailContent(string title, string content, string[] tags, string[] categories, string postStatus)
        {
            // The body is plain text: a [title ...] line, a blank line, the content, a blank line,
            // then [tags a,b], [category ...], [status ...], a blank line and [end]. For example,
            // tags {"tea","cake"} give "[tags tea,cake]", and an empty tag array gives "[tags ]".
            var emailContent = new System.Text.StringBuilder();

            // Title
            emailContent.AppendLine($"[title {title}]");
            emailContent.AppendLine();  // Blank line after title

            // Content
            emailContent.AppendLine(content);
            emailContent.AppendLine();  // Blank line after content

            // Metadata
            emailContent.AppendLine($"[tags {string.Join(",", tags)}]");
            emailContent.AppendLine($"[category {string.Join(",", categories)}]");
            emailContent.AppendLine($"[status {postStatus}]");

            emailContent.AppendLine();  // Optional blank line before end tag
            emailContent.AppendLine("[end]");

            return emailContent.ToString();
        }
        public async Task SendEmailAsync(MailRequest mailRequest)
        {
            var email = new MimeKit.MimeMessage();
            // From and Sender are both the SMTP user, so the mail comes from the same account that
            // authenticates.
            email.From.Add(new MimeKit.MailboxAddress(smtpUser, smtpUser));
            email.Sender = MimeKit.MailboxAddress.Parse(smtpUser);
            email.Sender.Address = smtpUser;
            email.Sender.Name = smtpUser;
            email.To.Add(MimeKit.MailboxAddress.Parse(mailRequest.ToEmail));
            email.Subject = mailRequest.Subject;
            var builder = new MimeKit.BodyBuilder();
            if (mailRequest.AttachmentUrls != null)
            {
                // Each URL is handled on its own, so a URL that fails to download or decode is
                // logged and skipped while the mail still goes out with the rest.
                foreach (var url in mailRequest.AttachmentUrls)
                {
                    try
                    {
                        // Download the image as a byte array
                        var imageBytes = await DownloadImage(url);

                        // DownloadImage returns null on any failure, and no attachment is
                        // added for that URL.
                        if (imageBytes != null)
                        {
                            // The attachment name is the last path segment of the URL as
                            // given.
                            var fileName = Path.GetFileName(url);
                            // Determine the correct content type
                            string contentType = GetContentTypeFromImage(imageBytes);

                            // Attach the file using the correct content type
                            builder.Attachments.Add(fileName, imageBytes, MimeKit.ContentType.Parse(contentType));
                        }
                    }
                    catch (Exception ex)
                    {
                        // This is also reached when the bytes are not an image, because decoding
                        // in GetContentTypeFromImage throws.
                        Logger.Log("Error downloading or attaching the file: " + ex.Message);
                    }
                }
            }
            // Connect to the SMTP server
            using var smtp = new MailKit.Net.Smtp.SmtpClient(new ProtocolLogger());
            try
            {
                // The body is built after the attachment loop so the downloaded files end up in
                // one multipart message.
                builder.TextBody = mailRequest.Body;
                email.Body = builder.ToMessageBody();
                // 600000 ms is ten minutes.
                smtp.Timeout = 600000;

                // Connect with the correct port and options
                smtp.Connect(smtpServer, port, MailKit.Security.SecureSocketOptions.Auto);

                // Authenticate
                smtp.Authenticate(smtpUser, smtpPass);

                // Send the email
                await smtp.SendAsync(email);
                Logger.Log("Email sent successfully!");
            }
            catch (Exception ex)
            {
                // Send failures end here and are not rethrown, so CreateWordPressPost completes
                // normally even when no mail went out.
                Logger.Log("Error sending the email: " + ex.Message + ex.StackTrace);

                if (ex is MailKit.Net.Smtp.SmtpCommandException smtpEx)
                {
                    // The server reply is read from the non-public "response" field by reflection;
                    // if that field does not exist, nothing more is logged.
                    var field = typeof(MailKit.Net.Smtp.SmtpCommandException).GetField("response", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    if (field != null)
                    {
                        var response = field.GetValue(smtpEx) as MailKit.Net.Smtp.SmtpResponse;
                        if (response != null)
                        {
                            Logger.Log("SMTP Response: " + response.ToString());
                        }
                    }
                }
            }
            finally
            {
                // This runs after success and failure alike; passing true sends QUIT before the
                // connection closes.
                smtp.Disconnect(true);
            }
        }

        /// <summary>
        /// Returns the raw bytes, or null after logging any error, so callers must check for null.
        /// </summary>
        private async Task<byte[]> DownloadImage(string imageUrl)
        {
            try
            {
                using (var webClient = new System.Net.WebClient())
                {
                    return await webClient.DownloadDataTaskAsync(imageUrl);
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Error downloading image: " + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// The bytes are decoded to find their real format instead of trusting the URL. A decodable
        /// image in another format, such as BMP, falls through to "application/octet-stream", and
        /// bytes that cannot be decoded make Image.FromStream throw.
        /// </summary>
        private string GetContentTypeFromImage(byte[] imageBytes)
        {
            using (var ms = new MemoryStream(imageBytes))
            {
                using (var img = System.Drawing.Image.FromStream(ms))
                {
                    if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Jpeg))
                        return "image/jpeg";
                    else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Png))
                        return "image/png";
                    else if (img.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif))
                        return "image/gif";
                }
            }

            return "application/octet-stream";  // Default to binary stream
        }
        public class MailRequest
        {
            public string ToEmail { get; set; } = string.Empty;
            public string Subject { get; set; } = string.Empty;
            public string Body { get; set; } = string.Empty;
            /// <summary>
            /// AttachmentUrls starts as an empty list so callers can Add to it directly.
            /// </summary>
            public List<string> AttachmentUrls { get; set; } = new List<string>();
        }
        // Define the class for logging the protocol messages
        class ProtocolLogger : MailKit.IProtocolLogger
        {
            /// <summary>
            /// When a detector is assigned, LogClient uses it to mask secrets in outgoing data;
            /// when it is null, client data is logged exactly as sent.
            /// </summary>
            public MailKit.IAuthenticationSecretDetector AuthenticationSecretDetector { get; set; }

            public void LogConnect(Uri uri)
            {
                Logger.Log($"Connected to {uri}");
            }

            public void LogClient(byte[] buffer, int offset, int count)
            {
                // The slice is copied before masking so the buffer being sent is never altered.
                // Secret positions count from the start of the whole buffer, so offset is
                // subtracted and the range is clamped to the copy. Example: with offset 10, a
                // secret at index 15 of length 4 masks logged[5] to logged[8].
                var logged = new byte[count];
                Array.Copy(buffer, offset, logged, 0, count);
                var secrets = AuthenticationSecretDetector?.DetectSecrets(buffer, offset, count);
                if (secrets != null)
                {
                    foreach (var secret in secrets)
                    {
                        for (int i = Math.Max(0, secret.StartIndex - offset); i < secret.StartIndex - offset + secret.Length && i < count; i++)
                            logged[i] = (byte)'*';
                    }
                }
                // ASCII decoding shows any non-ASCII byte as '?'.
                Logger.Log(System.Text.Encoding.ASCII.GetString(logged));
            }

            public void LogServer(byte[] buffer, int offset, int count)
            {
                // Server replies are logged without masking.
                Logger.Log(System.Text.Encoding.ASCII.GetString(buffer, offset, count));
            }

            public void LogDisconnect(bool asError)
            {
                Logger.Log("Disconnected from the server " + (asError ? "with an error" : ""));
            }

            public void Dispose() { }  // This class doesn't contain any managed resources directly
        }
    }
}
