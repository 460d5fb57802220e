/*
 * Stand-in: replaces the appender of the Entity Framework profiler, a separate desktop program
 * that is not rebuilt here. Initialize is the one member EntityFrameworkProfilerBootstrapper calls;
 * it only notes that no profiler is attached, so the program's start-up runs.
 */
namespace HibernatingRhinos.Profiler.Appender.EntityFramework
{
    public static class EntityFrameworkProfiler
    {
        public static void Initialize()
        {
            Console.WriteLine("Entity Framework profiler stand-in: no profiler is attached.");
        }
    }
}
