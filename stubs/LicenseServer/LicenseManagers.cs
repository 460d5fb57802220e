/*
 * Stand-in: replaces the licence server that decides MainWindow.CheckLicense's licence (LM) and
 * trial (TLM) checks. That server cannot be had here, so both checks always refuse; nothing here
 * accepts a key or passes the check.
 */
namespace ChocalateTruffleDAL.DAL
{
    public static class LM
    {
        public static Task<bool> LicenseCheckAsync() => Task.FromResult(false);
    }

    public static class TLM
    {
        public static bool CheckTrial() => false;
    }
}
