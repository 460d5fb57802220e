/*
 * Builds a context for the SQLite file SocialBot/EmbeddedData/SocialBotData.sqlitedb under the
 * application base directory, through SocialBotSqliteDBContext.GetOptions. EF Core design-time
 * tools use it through IDesignTimeDbContextFactory, and Repository calls it directly with null
 * args.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace ChocalateTruffleDAL
{
    public class DBContextFactory : IDesignTimeDbContextFactory<SocialBotSqliteDBContext>
    {
        public SocialBotSqliteDBContext CreateDbContext(string[] args)
        {
            // args is never read. GetOptions creates the SocialBot and EmbeddedData folders when
            // they are missing, and ReadWriteCreate then creates the file.
            return new SocialBotSqliteDBContext(SocialBotSqliteDBContext.GetOptions());
        }
    }
}
