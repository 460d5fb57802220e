/*
 * Posts on a channel of platform "Other" by running the command the user stored on it (the "Other
 * Platform Post Command" box). The first word is the program and the rest its arguments, in which
 * [Title], [Content], [ImageLink] and [Keywords] are replaced by the post's values, keywords joined
 * by commas, with their double quotes escaped so that a quoted placeholder arrives whole. The
 * program is awaited, and its output and exit code are logged; a failure to start it is logged,
 * not thrown.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace ChocalateTruffleDAL.PostingOnSocialMedia
{
    public static class PostOnGenericChannels
    {
        public static async Task PostOnGenericChannel(SocialChannel channel, string title, string content, string? imageLink, string[] keywords)
        {
            string command = (channel.OtherPlatformPostCommand ?? string.Empty).Trim();
            if (command.Length == 0)
            {
                Logger.Log($"Channel {channel.ChannelName} has no post command.");
                return;
            }

            int space = command.IndexOfAny(new[] { ' ', '\t', '\r', '\n' });
            string program = space < 0 ? command : command.Substring(0, space);
            string arguments = space < 0 ? string.Empty : command.Substring(space + 1);
            var values = new Dictionary<string, string>
            {
                ["[Title]"] = title ?? string.Empty,
                ["[Content]"] = content ?? string.Empty,
                ["[ImageLink]"] = imageLink ?? string.Empty,
                ["[Keywords]"] = string.Join(",", keywords ?? Array.Empty<string>())
            };
            foreach (var value in values)
            {
                arguments = Regex.Replace(arguments, Regex.Escape(value.Key), _ => Regex.Replace(value.Value, "(\\\\*)\"", "$1$1\\\""), RegexOptions.IgnoreCase);
            }

            try
            {
                using var process = Process.Start(new ProcessStartInfo(program, arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                })!;
                var output = process.StandardOutput.ReadToEndAsync();
                var error = process.StandardError.ReadToEndAsync();
                await process.WaitForExitAsync();
                Logger.Log($"{program} output: {await output}{await error}");
                Logger.Log($"{program} exited with code {process.ExitCode}");
            }
            catch (Exception ex)
            {
                Logger.Log($"Could not run the post command of {channel.ChannelName}: {ex.Message}");
            }
        }
    }
}
