using HibernatingRhinos.Profiler.Appender.EntityFramework;

namespace ChocolateTruffle
{
    /// <summary>
/// A class that is used to bootstrap the Entity Framework profiler in the application.
/// </summary>
    public static class EntityFrameworkProfilerBootstrapper
    {
        /// <summary>
        /// Initializes the Entity Framework profiler.
        /// </summary>
        public static void PreStart()
        {
            // Must run before any Entity Framework context is used, or earlier queries go
            // unprofiled.
            EntityFrameworkProfiler.Initialize();
        }
    }
}
