/*
 * Each method runs one database routine through SELECT * FROM, so its rows come back as a
 * DataTable, binding the arguments by the property names of an anonymous object.
 */
using System.Data;

namespace Library.Business
{
    /// <summary>
    /// Calls the SQL procedures of the same names (schema.sql).
    /// </summary>
    public class Get_Proceuere
    {
        public static DataTable st_UC_CongNoKhachHang_ChiTiet(int idKy, string idKhachHang, short kieuCongNo)
        {
            // kieuCongNo chooses the receivable side, the payable side or both, as the ledger
            // tests show.
            return DBcommon.GetDataTable_SQL("SELECT * FROM st_UC_CongNoKhachHang_ChiTiet(@idKy, @idKhachHang, @kieuCongNo)", new { idKy, idKhachHang, kieuCongNo });
        }

        public static DataTable st_UC_Get_SoDuDauKy_HangHoa_Frm(int idKy, string idKho)
        {
            return DBcommon.GetDataTable_SQL("SELECT * FROM st_UC_Get_SoDuDauKy_HangHoa_Frm(@idKy, @idKho)", new { idKy, idKho });
        }

        public static DataTable st_UC_Get_SoDuDauKy_KhachHang_Frm(int idKy)
        {
            return DBcommon.GetDataTable_SQL("SELECT * FROM st_UC_Get_SoDuDauKy_KhachHang_Frm(@idKy)", new { idKy });
        }

        public static void st_UC_KetChuyen(int idKy)
        {
            // Runs only for its effect; the value ExecuteSQL returns is discarded.
            DBcommon.ExecuteSQL("SELECT st_UC_KetChuyen(@idKy)", new { idKy });
        }

        public static DataTable st_UC_PhieuThuChi_From_ID_PhieuNhapXuatHang(int idPhieuNXH)
        {
            // Takes the numeric slip id, not its slip number.
            return DBcommon.GetDataTable_SQL("SELECT * FROM st_UC_PhieuThuChi_From_ID_PhieuNhapXuatHang(@idPhieuNXH)", new { idPhieuNXH });
        }
    }
}
