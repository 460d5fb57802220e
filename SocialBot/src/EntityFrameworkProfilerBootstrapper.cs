/*
 * Starts the Entity Framework profiler appender when PreStart is called.
 */
using HibernatingRhinos.Profiler.Appender.EntityFramework;

namespace SocialBot;

public static class EntityFrameworkProfilerBootstrapper
{
	public static void PreStart()
	{
		EntityFrameworkProfiler.Initialize();
	}
}
