/*
 * Lowercase provider keys for SQL Server, PostgreSQL and an in-memory database.
 */
namespace Demands.Core
{
    public static class WellKnownDatabaseProviders
    {
        public const string SqlServer = "sqlserver";
        public const string PostgreSql = "postgresql";
        public const string InMemory = "inmemory";
    }
}
