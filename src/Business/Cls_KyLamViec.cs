using System;
using System.Data;

namespace Library.Business
{
    /// <summary>
    /// Kỳ làm việc (tbKyLamViec), a working period; DangLamViec marks the open one. The database
    /// gives the key and KyHieuPhieu ("T" and the two-digit month of NgayBatDau).
    /// </summary>
    public class Cls_KyLamViec
    {
        public int ID_KyLamViec { get; set; }
        public string TenKyLamViec { get; set; }
        public DateTime NgayBatDau { get; set; }
        public DateTime NgayKetThuc { get; set; }
        public bool DangLamViec { get; set; }
        public bool Hidden { get; set; }
        public string KyHieuPhieu { get; set; }
        public int ID_KyLamViec_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbKyLamViec (TenKyLamViec, NgayBatDau, NgayKetThuc, DangLamViec, Hidden) VALUES (@TenKyLamViec, @NgayBatDau, @NgayKetThuc, @DangLamViec, @Hidden)", this);
        }

        public void doUpdate()
        {
            DBcommon.ExecuteSQL("UPDATE tbKyLamViec SET TenKyLamViec = @TenKyLamViec, NgayBatDau = @NgayBatDau, NgayKetThuc = @NgayKetThuc, DangLamViec = @DangLamViec, Hidden = @Hidden WHERE ID_KyLamViec = @ID_KyLamViec_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbKyLamViec WHERE ID_KyLamViec = @ID_KyLamViec_find", this);
        }

        /// <summary>
        /// The open period (the first one when several are marked open), or no row.
        /// </summary>
        public static DataTable Get_Data_KyDangLamViec()
        {
            return DBcommon.GetDataTable_SQL("SELECT * FROM tbKyLamViec WHERE DangLamViec ORDER BY ID_KyLamViec LIMIT 1");
        }
    }
}
