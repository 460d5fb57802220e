/*
 * Holds the list of release entries, starting empty rather than null.
 */
using System.Collections.Generic;

namespace ChocolateTruffle.ApplicationReleaseConsole
{
    public class VersionManifest
    {
        public List<VersionInfo> VersionHistory { get; set; } = new List<VersionInfo>();
    }
}
