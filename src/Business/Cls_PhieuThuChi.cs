/*
 * Moves a receipt or payment voucher between an object and tbPhieuThuChi. doInsert writes every
 * column from the properties of the same names, and doUpdate and doDelete find the row through
 * ID_PhieuThuChi_find. The two static methods read or change the status by the real key.
 */
using System;

namespace Library.Business
{
    /// <summary>
    /// Phiếu thu chi (tbPhieuThuChi): a receipt or payment voucher, tied to a slip when it settles
    /// one. The database gives the key; the status and the slip are set when it is inserted and
    /// the status changes through Update_TinhTrangPhieu.
    /// </summary>
    public class Cls_PhieuThuChi
    {
        public int ID_PhieuThuChi { get; set; }
        public string SoPhieu { get; set; }
        public DateTime NgayLapPhieu { get; set; }
        public int PhuongThucThuChi { get; set; }
        public string ID_KhachHang { get; set; }
        public string TenKhachHang { get; set; }
        public string DiaChi { get; set; }
        public string SoDienThoai { get; set; }
        public double SoTien { get; set; }
        public string UserName { get; set; }
        public string GhiChu { get; set; }
        public bool Hidden { get; set; }
        public int ID_PhieuNhapXuatHang { get; set; }
        public int TinhTrangPhieu { get; set; }
        public int ID_PhieuThuChi_find { get; set; }

        public void doInsert()
        {
            // The key is left to the database. ID_PhieuNhapXuatHang and TinhTrangPhieu are written
            // from the properties, so they must hold the slip and status before the insert.
            DBcommon.ExecuteSQL("INSERT INTO tbPhieuThuChi (SoPhieu, NgayLapPhieu, PhuongThucThuChi, ID_KhachHang, TenKhachHang, DiaChi, SoDienThoai, SoTien, UserName, GhiChu, Hidden, ID_PhieuNhapXuatHang, TinhTrangPhieu)"
                + " VALUES (@SoPhieu, @NgayLapPhieu, @PhuongThucThuChi, @ID_KhachHang, @TenKhachHang, @DiaChi, @SoDienThoai, @SoTien, @UserName, @GhiChu, @Hidden, @ID_PhieuNhapXuatHang, @TinhTrangPhieu)", this);
        }

        public void doUpdate()
        {
            // Every other column is rewritten from the object, so all its fields must be filled,
            // not only the changed ones, before calling this.
            DBcommon.ExecuteSQL("UPDATE tbPhieuThuChi SET SoPhieu = @SoPhieu, NgayLapPhieu = @NgayLapPhieu, PhuongThucThuChi = @PhuongThucThuChi, ID_KhachHang = @ID_KhachHang, TenKhachHang = @TenKhachHang,"
                + " DiaChi = @DiaChi, SoDienThoai = @SoDienThoai, SoTien = @SoTien, UserName = @UserName, GhiChu = @GhiChu, Hidden = @Hidden WHERE ID_PhieuThuChi = @ID_PhieuThuChi_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbPhieuThuChi WHERE ID_PhieuThuChi = @ID_PhieuThuChi_find", this);
        }

        /// <summary>
        /// Matches on ID_PhieuThuChi, not on ID_PhieuThuChi_find, and touches no other column.
        /// </summary>
        public static void Update_TinhTrangPhieu(int ID_PhieuThuChi, int TinhTrangPhieu)
        {
            DBcommon.ExecuteSQL("UPDATE tbPhieuThuChi SET TinhTrangPhieu = @TinhTrangPhieu WHERE ID_PhieuThuChi = @ID_PhieuThuChi", new { ID_PhieuThuChi, TinhTrangPhieu });
        }

        public static int Get_int_TinhTrangPhieu(int ID_PhieuThuChi)
        {
            // The value the query yields is converted to int.
            return Convert.ToInt32(DBcommon.ExecuteSQL("SELECT TinhTrangPhieu FROM tbPhieuThuChi WHERE ID_PhieuThuChi = @ID_PhieuThuChi", new { ID_PhieuThuChi }));
        }
    }
}
