/*
 * Keeps one process-wide Quartz scheduler and a registry of named repeating jobs. AddJob only
 * builds a job and its forever-repeating trigger and stores both under the lower-cased name.
 * StartJob looks that pair up and hands it to Quartz, and Start must also be called before any
 * scheduled job fires. Names are lower-cased in every method, so "Feed" and "feed" refer to the
 * same job. CancelJob removes the job from Quartz but leaves the stored definitions in place.
 */
using Quartz;
using Quartz.Impl;

namespace ChocalateTruffleDAL
{
    public class JobScheduler : IDisposable
    {
        private readonly ISchedulerFactory schedulerFactory;
        private readonly IScheduler scheduler;
        private readonly Dictionary<string, IJobDetail> jobs;
        private readonly Dictionary<string, ITrigger> triggers;
        /// <summary>
        /// Backs Instance and is created on first access.
        /// </summary>
        private static JobScheduler? _instance;

        public static JobScheduler Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new JobScheduler();
                }
                return _instance;
            }
        }

        private JobScheduler()
        {
            // Passed to the factory so that the scheduler it builds carries this shutdown setting.
            var properties = new System.Collections.Specialized.NameValueCollection
            {
                { "quartz.scheduler.interruptJobsOnShutdownWithWait", "true" }
            };
            schedulerFactory = new StdSchedulerFactory(properties);
            // Blocks on the async factory call because a constructor cannot await.
            scheduler = schedulerFactory.GetScheduler().GetAwaiter().GetResult();
            jobs = new Dictionary<string, IJobDetail>();
            triggers = new Dictionary<string, ITrigger>();
        }

        public void AddJob<TJob>(string jobName, TimeSpan interval) where TJob : IJob
        {
            jobName = jobName.ToLower();

            var job = JobBuilder.Create<TJob>().WithIdentity(jobName).Build();
            // The trigger fires at once and then once per interval with no end. For example, a
            // 30-minute interval gives runs at start, +30 and +60 minutes, and so on. Its key is
            // the job name plus "_Trigger", which StartJob rebuilds to find it.
            var trigger = TriggerBuilder.Create()
                .WithIdentity(jobName + "_Trigger")
                .StartNow()
                .WithSimpleSchedule(x => x
                    .WithInterval(interval).RepeatForever())
                .Build();

            // Dictionary.Add throws for a name that is already registered, so each name can be
            // added only once per instance.
            jobs.Add(jobName, job);
            Logger.Log($"Job created with the key {jobName}");
            triggers.Add(jobName + "_Trigger", trigger);
        }

        public async Task StartJob(string jobName)
        {
            jobName = jobName.ToLower();

            IJobDetail job;
            ITrigger trigger;

            string triggerKey = jobName + "_Trigger";
            Logger.Log($"Trying to get the job with key {jobName} and trigger with key {triggerKey}");

            jobs.TryGetValue(jobName, out job);
            triggers.TryGetValue(triggerKey, out trigger);


            // Both lookups succeed only when AddJob was called with the same name first.
            if (job == null)
            {
                throw new ArgumentException("Job not found.");
            }

            if (trigger == null)
            {
                throw new ArgumentException("Trigger not found.");
            }

            await scheduler.ScheduleJob(job, trigger);
        }

        public async Task CancelJob(string jobName)
        {
            jobName = jobName.ToLower();
            // Deleting the job in Quartz also removes its triggers, but the dictionaries still
            // hold the definitions.
            await scheduler.DeleteJob(new JobKey(jobName));
        }

        public async Task Start()
        {

            await scheduler.Start();
        }

        public async Task Stop()
        {

            await scheduler.Shutdown();
        }

        public void Dispose()
        {
            if (schedulerFactory != null)
            {
                (schedulerFactory as IDisposable)?.Dispose();
            }
            if (scheduler != null)
            {
                scheduler.Shutdown().GetAwaiter().GetResult();
            }
            // Clearing the singleton lets the next Instance access create a fresh scheduler.
            if (_instance != null)
            {
                _instance = null;
            }
        }
    }

}
