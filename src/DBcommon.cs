using System;
using System.Data;
using System.Text.RegularExpressions;
using Npgsql;

namespace Library
{
    /// <summary>
    /// Runs SQL on the PostgreSQL database named by the setting BANHANG_DB (an Npgsql connection
    /// string; without it, the database banhang on this machine). Values reach the SQL only as
    /// parameters: each @Ten in the text is bound to the property Ten of the object handed in.
    /// </summary>
    public static class DBcommon
    {
        public const string str_TenThietLap = "BANHANG_DB";
        public const string str_KetNoiMacDinh = "Host=localhost;Username=banhang;Password=banhang;Database=banhang";

        private static NpgsqlCommand TaoLenh(NpgsqlConnection cn, string sql, object giaTri)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, cn);
            if (giaTri == null) return cmd;
            foreach (Match m in Regex.Matches(sql, @"@(\w+)"))
            {
                string ten = m.Groups[1].Value;
                if (!cmd.Parameters.Contains(ten))
                    cmd.Parameters.AddWithValue(ten, giaTri.GetType().GetProperty(ten).GetValue(giaTri) ?? DBNull.Value);
            }
            return cmd;
        }

        private static NpgsqlConnection MoKetNoi()
        {
            NpgsqlConnection cn = new NpgsqlConnection(Environment.GetEnvironmentVariable(str_TenThietLap) ?? str_KetNoiMacDinh);
            cn.Open();
            return cn;
        }

        public static DataTable GetDataTable_SQL(string sql)
        {
            return GetDataTable_SQL(sql, null);
        }

        public static DataTable GetDataTable_SQL(string sql, object giaTri)
        {
            using (NpgsqlConnection cn = MoKetNoi())
            using (NpgsqlDataAdapter da = new NpgsqlDataAdapter(TaoLenh(cn, sql, giaTri)))
            {
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// Runs a command and gives the first column of its first row (null when there is none).
        /// </summary>
        public static object ExecuteSQL(string sql, object giaTri)
        {
            using (NpgsqlConnection cn = MoKetNoi())
            using (NpgsqlCommand cmd = TaoLenh(cn, sql, giaTri))
                return cmd.ExecuteScalar();
        }
    }
}
