/*
 * Runs four data-access calls against the database named by GROCERYSTORE_DB, or a local default.
 * For each call it prints the status, then every row of every returned table as one
 * comma-separated line.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using GroceryStoredal;
using Utility;

namespace Example
{
    /// <summary>A few DAL calls against the stand-in, with what each returned.</summary>
    static class Program
    {
        static void Main()
        {
            string connection = Environment.GetEnvironmentVariable("GROCERYSTORE_DB")
                ?? "Data Source=tcp:127.0.0.1,14330;User ID=store;Password=store;Encrypt=false";
            Print("admin login", AdminProfiledll.VerifyadminProfiledal("admin", "admin", new SqlConnection(connection)));
            // The same login with a wrong password, to show the status a failed check returns.
            Print("admin login, wrong password", AdminProfiledll.VerifyadminProfiledal("admin", "guess", new SqlConnection(connection)));
            Print("contact form", AdminProfiledll.ContactUsdal("Asha", "asha@example.com", "9876543210", "Fresher bread, please", new SqlConnection(connection)));
            Print("tell a friend", AdminProfiledll.InvitefriendDal("Asha", "asha@example.com", "Ravi", "ravi@example.com", "Try this store", new SqlConnection(connection)));
        }

        /// <summary>
        /// When the call returned no tables, only the status line is printed.
        /// </summary>
        static void Print(string call, ProcStatus ps)
        {
            Console.WriteLine($"{call}: status {ps.status}");
            foreach (DataTable table in ps.dsReturnEntity.Tables)
                foreach (DataRow row in table.Rows)
                    Console.WriteLine("    " + string.Join(", ", Array.ConvertAll(row.ItemArray, v => v.ToString())));
        }
    }
}
