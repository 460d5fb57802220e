/*
 * Holds one release entry (product name, version, description and setup file name), each starting
 * as an empty string rather than null.
 */
namespace ChocolateTruffle.ApplicationReleaseConsole
{
    public class VersionInfo
    {
        public string ProductName { get; set; } = string.Empty;
        public string VersionNumber { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public string SetupFileName { get; set; } = string.Empty;
    }
}
