using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Library;
using Library.Controller;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Library.Tests
{
    /// <summary>
    /// Each test starts on a fresh copy of the schema in the test database (BANHANG_TEST_DB, by
    /// default banhang_test on this machine, made by db/start) and edits grids as a caller does.
    /// </summary>
    public abstract class CoSoDuLieu
    {
        protected static readonly DateTime NgayBatDau = new DateTime(2026, 5, 1);

        protected CoSoDuLieu()
        {
            Environment.SetEnvironmentVariable(DBcommon.str_TenThietLap, Environment.GetEnvironmentVariable("BANHANG_TEST_DB")
                ?? "Host=localhost;Username=banhang;Password=banhang;Database=banhang_test");
            DBcommon.ExecuteSQL("SET client_min_messages = warning; DROP SCHEMA public CASCADE; CREATE SCHEMA public;"
                + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "src", "schema.sql")), null);
        }

        protected static DataTable Doc(string sql)
        {
            return DBcommon.GetDataTable_SQL(sql);
        }

        /// <summary>
        /// The values of one column, joined by '|'.
        /// </summary>
        protected static string Cot(DataTable dt, string cot)
        {
            return string.Join("|", dt.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[cot])));
        }

        /// <summary>
        /// Adds a grid row: the values given, and empty ones (0, "", false, NgayBatDau) elsewhere.
        /// </summary>
        protected static DataRow Them(DataTable dt, object giaTri)
        {
            DataRow dr = dt.NewRow();
            foreach (DataColumn c in dt.Columns)
                dr[c] = c.DataType == typeof(string) ? "" : c.DataType == typeof(DateTime) ? NgayBatDau : Activator.CreateInstance(c.DataType);
            foreach (PropertyInfo p in giaTri.GetType().GetProperties())
                dr[p.Name] = p.GetValue(giaTri);
            dt.Rows.Add(dr);
            return dr;
        }
    }
}
