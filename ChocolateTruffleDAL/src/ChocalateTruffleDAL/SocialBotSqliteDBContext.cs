/*
 * EF Core context that exposes the five tables. The first construction in the process sets up the
 * SQLitePCL native bundle and switches SQLite to multi-thread mode. Later constructions skip this
 * through a static flag.
 */
using Microsoft.EntityFrameworkCore;
using SQLitePCL;

namespace ChocalateTruffleDAL
{
    public class SocialBotSqliteDBContext : DbContext
    {
        public SocialBotSqliteDBContext(DbContextOptions options): base(options)
        {
            // sqlite3_config must run before SQLite is first used, so it sits in the first
            // constructor call, ahead of any connection.
            if (!initDone)
            {
                Batteries_V2.Init();
                raw.sqlite3_config(raw.SQLITE_CONFIG_MULTITHREAD);
                initDone = true;
            }
        }

        static bool initDone = false;

        /// <summary>
        /// Builds the path that DBContextFactory opens, and first creates the SocialBot and
        /// EmbeddedData folders when they are missing.
        /// </summary>
        internal static DbContextOptions GetOptions()
        {
            string sBasePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SocialBot");
            string embeddedDataPath = Path.Combine(sBasePath, "EmbeddedData");

            if (!Directory.Exists(sBasePath))
            {
                Directory.CreateDirectory(sBasePath);
            }

            if (!Directory.Exists(embeddedDataPath))
            {                
                Directory.CreateDirectory(embeddedDataPath);
            }

            var connectionString = "Data Source = " + System.IO.Path.Combine(embeddedDataPath, "SocialBotData.sqlitedb") + "; Cache = Private; Mode = ReadWriteCreate;";
            return SqliteDbContextOptionsBuilderExtensions.UseSqlite(new DbContextOptionsBuilder<SocialBotSqliteDBContext>(), connectionString).Options;

        }

        public DbSet<Campaign> Campaigns { get; set; }
        public DbSet<DAL.Attachment> Attachments { get; set; }
        public DbSet<SocialChannel> SocialChannels { get; set; }
        public DbSet<Post> Posts { get; set; }
        public DbSet<Setting> Settings { get; set; }

    }
}
