/*
 * Thin static wrappers over database functions: each builds an anonymous object whose property
 * names match the @names in the SQL and passes it to DBcommon. The two slip-number calls read one
 * scalar and convert it with Convert.ToInt32; the report calls select every column of a
 * set-returning function into a DataTable.
 */
using System;
using System.Data;

namespace Library.Business
{
    /// <summary>
    /// Calls the SQL functions of the same names (schema.sql): slip and voucher numbering, stock
    /// and debt reports.
    /// </summary>
    public class Get_Function
    {
        public static int Get_SoPhieuMax_NhapXuat(int ptnx, DateTime tuNgay, DateTime denNgay)
        {
            // ptnx selects the slip kind, and only slips dated between tuNgay and denNgay count
            // toward the maximum.
            return Convert.ToInt32(DBcommon.ExecuteSQL("SELECT Get_SoPhieuMax_NhapXuat(@ptnx, @tuNgay, @denNgay)", new { ptnx, tuNgay, denNgay }));
        }

        public static int Get_SoPhieuMax_ThuChi(int pttc, DateTime tuNgay, DateTime denNgay)
        {
            return Convert.ToInt32(DBcommon.ExecuteSQL("SELECT Get_SoPhieuMax_ThuChi(@pttc, @tuNgay, @denNgay)", new { pttc, tuNgay, denNgay }));
        }

        /// <summary>
        /// Stock from the start of period idKy up to ngayKetThuc for one warehouse; the _Ngay form
        /// below opens at tuNgay instead and, in the tests, counts whole days through denNgay.
        /// </summary>
        public static DataTable TonKhoChung(int idKy, DateTime ngayKetThuc, string idKho)
        {
            return DBcommon.GetDataTable_SQL("SELECT * FROM TonKhoChung(@idKy, @ngayKetThuc, @idKho)", new { idKy, ngayKetThuc, idKho });
        }

        public static DataTable TonKhoChung_Ngay(int idKy, DateTime tuNgay, DateTime denNgay, string idKho)
        {
            return DBcommon.GetDataTable_SQL("SELECT * FROM TonKhoChung_Ngay(@idKy, @tuNgay, @denNgay, @idKho)", new { idKy, tuNgay, denNgay, idKho });
        }

        public static DataTable CongNoKhachHang(int idKy, DateTime ngay)
        {
            return DBcommon.GetDataTable_SQL("SELECT * FROM CongNoKhachHang(@idKy, @ngay)", new { idKy, ngay });
        }

        public static DataTable CongNoKhachHang_Ngay(int idKy, DateTime tuNgay, DateTime denNgay)
        {
            return DBcommon.GetDataTable_SQL("SELECT * FROM CongNoKhachHang_Ngay(@idKy, @tuNgay, @denNgay)", new { idKy, tuNgay, denNgay });
        }
    }
}
