/*
 * Moves slip lines between objects and tbPhieuNhapXuatHangChiTiet. The instance methods take their
 * @ parameters from the properties of the same names, and ID_PhieuNhapXuatHangChiTiet_find picks
 * the row to update or delete. The static methods return grids: an empty one for a new slip, or
 * all lines of a stored one.
 */
using System.Data;

namespace Library.Business
{
    /// <summary>
    /// Phiếu nhập xuất hàng chi tiết (tbPhieuNhapXuatHangChiTiet): a goods line of a slip. The
    /// database gives the key; the slip a line belongs to is set when it is inserted.
    /// </summary>
    public class Cls_PhieuNhapXuatHangChiTiet
    {
        public int ID_PhieuNhapXuatHang { get; set; }
        public string ID_HangHoa { get; set; }
        public string ID_Kho { get; set; }
        public double SoLuong { get; set; }
        public string ID_DVT { get; set; }
        public double SoLuong_QuyDoi { get; set; }
        public string ID_DVT_QuyDoi { get; set; }
        public double DonGia { get; set; }
        public double ThanhTien { get; set; }
        public double PhanTramCK { get; set; }
        public double TienCK { get; set; }
        public string GhiChu { get; set; }
        public bool Hidden { get; set; }
        public int ID_PhieuNhapXuatHangChiTiet_find { get; set; }

        public void doInsert()
        {
            // ID_PhieuNhapXuatHang comes from the property, so it must hold the stored slip's key
            // before the insert; the line's own key is left to the database.
            DBcommon.ExecuteSQL("INSERT INTO tbPhieuNhapXuatHangChiTiet (ID_PhieuNhapXuatHang, ID_HangHoa, ID_Kho, SoLuong, ID_DVT, SoLuong_QuyDoi, ID_DVT_QuyDoi, DonGia, ThanhTien, PhanTramCK, TienCK, GhiChu, Hidden)"
                + " VALUES (@ID_PhieuNhapXuatHang, @ID_HangHoa, @ID_Kho, @SoLuong, @ID_DVT, @SoLuong_QuyDoi, @ID_DVT_QuyDoi, @DonGia, @ThanhTien, @PhanTramCK, @TienCK, @GhiChu, @Hidden)", this);
        }

        public void doUpdate()
        {
            // ID_PhieuNhapXuatHang is not in SET, so an update never moves a line to another slip.
            DBcommon.ExecuteSQL("UPDATE tbPhieuNhapXuatHangChiTiet SET ID_HangHoa = @ID_HangHoa, ID_Kho = @ID_Kho, SoLuong = @SoLuong, ID_DVT = @ID_DVT, SoLuong_QuyDoi = @SoLuong_QuyDoi, ID_DVT_QuyDoi = @ID_DVT_QuyDoi,"
                + " DonGia = @DonGia, ThanhTien = @ThanhTien, PhanTramCK = @PhanTramCK, TienCK = @TienCK, GhiChu = @GhiChu, Hidden = @Hidden WHERE ID_PhieuNhapXuatHangChiTiet = @ID_PhieuNhapXuatHangChiTiet_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbPhieuNhapXuatHangChiTiet WHERE ID_PhieuNhapXuatHangChiTiet = @ID_PhieuNhapXuatHangChiTiet_find", this);
        }

        /// <summary>
        /// The empty grid of a new slip, with the line columns.
        /// </summary>
        public static DataTable getDataTable_NULL()
        {
            // WHERE FALSE matches no row, so only the column layout comes back.
            return DBcommon.GetDataTable_SQL("SELECT * FROM tbPhieuNhapXuatHangChiTiet WHERE FALSE");
        }

        public static DataTable getDataTable_With_ID_PhieuNhapXuatHang(int ID_PhieuNhapXuatHang)
        {
            // Lines come in ascending key order.
            return DBcommon.GetDataTable_SQL("SELECT * FROM tbPhieuNhapXuatHangChiTiet WHERE ID_PhieuNhapXuatHang = @ID_PhieuNhapXuatHang ORDER BY ID_PhieuNhapXuatHangChiTiet", new { ID_PhieuNhapXuatHang });
        }
    }
}
