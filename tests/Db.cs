using System;
using System.Data.SqlClient;

namespace GroceryStoredal.Tests
{
    /// <summary>Connections to the SQL Server stand-in that stubs/start.sh starts.</summary>
    static class Db
    {
        public static SqlConnection Connection() => new SqlConnection(
            Environment.GetEnvironmentVariable("GROCERYSTORE_DB")
            ?? "Data Source=tcp:127.0.0.1,14330;User ID=store;Password=store;Encrypt=false");

        /// <summary>A value no other test run has used, for e-mails and names.</summary>
        public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
    }
}
