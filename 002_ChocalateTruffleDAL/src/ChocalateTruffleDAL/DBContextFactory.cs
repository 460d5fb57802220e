/*
 * Builds a context for the SQLite file SocialBot/EmbeddedData/SocialBotData.sqlitedb under the
 * application base directory. EF Core design-time tools use it through
 * IDesignTimeDbContextFactory, and Repository calls it directly with null args.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace ChocalateTruffleDAL
{
    public class DBContextFactory : IDesignTimeDbContextFactory<SocialBotSqliteDBContext>
    {
        public SocialBotSqliteDBContext CreateDbContext(string[] args)
        {
            string sBasePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SocialBot");
            string embeddedDataPath = Path.Combine(sBasePath, "EmbeddedData");
            // args is never read. ReadWriteCreate creates the file when it is missing, but the
            // folders are not created here.
            var connectionString = "Data Source = " + System.IO.Path.Combine(embeddedDataPath, "SocialBotData.sqlitedb") + "; Cache = Private; Mode = ReadWriteCreate;";
            var optionsBuilder = new DbContextOptionsBuilder<SocialBotSqliteDBContext>();
            optionsBuilder.UseSqlite(connectionString);

            return new SocialBotSqliteDBContext(optionsBuilder.Options);
        }
    }
}
