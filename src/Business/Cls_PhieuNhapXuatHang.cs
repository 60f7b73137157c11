/*
 * Holds one goods slip and moves it to and from tbPhieuNhapXuatHang. The instance methods write
 * every column from the properties of the same names, with ID_PhieuNhapXuatHang_find naming the
 * row for an update or delete. The static methods read or change single columns by the real key.
 * getOject_Key loads a stored slip back into an object by matching column names to properties.
 * Status and debt kind are kept as ints in TinhTrangPhieu and KieuCongNo.
 */
using System;
using System.Data;
using System.Reflection;

namespace Library.Business
{
    /// <summary>
    /// Phiếu nhập xuất hàng (tbPhieuNhapXuatHang): a goods receipt or issue slip. The database
    /// gives the key.
    /// </summary>
    public class Cls_PhieuNhapXuatHang
    {
        public int ID_PhieuNhapXuatHang { get; set; }
        public string SoPhieu { get; set; }
        public string SoChungTu { get; set; }
        public string ID_KhachHang { get; set; }
        public string TenKhachHang { get; set; }
        public string DiaChi { get; set; }
        public string DienThoai { get; set; }
        public string UserName { get; set; }
        public DateTime NgayLapPhieu { get; set; }
        public int KyHanThanhToan { get; set; }
        public string BienSoXe { get; set; }
        public double ThueVAT { get; set; }
        public double GiamGia { get; set; }
        public double ThanhTien { get; set; }
        public double SoTienThanhToan { get; set; }
        public double TongCong { get; set; }
        public int KieuCongNo { get; set; }
        public int PhuongThucNhapXuat { get; set; }
        public int TinhTrangPhieu { get; set; }
        public string GhiChuPhieuNhapXuat { get; set; }
        public bool Hidden { get; set; }
        public int ID_PhieuNhapXuatHang_find { get; set; }

        /// <summary>
        /// The slip records a payment (SoTienThanhToan above 0).
        /// </summary>
        public bool CoPhatSinhThanhToanTruCongNo
        {
            // For a sale paying 100000 of 159500 this is true; a slip with 0 paid gives false.
            get { return SoTienThanhToan > 0; }
        }

        public void doInsert()
        {
            // The key column is left out for the database to fill, and TinhTrangPhieu is written
            // from the property, so the status must be set before the insert.
            DBcommon.ExecuteSQL("INSERT INTO tbPhieuNhapXuatHang (SoPhieu, SoChungTu, ID_KhachHang, TenKhachHang, DiaChi, DienThoai, UserName, NgayLapPhieu, KyHanThanhToan, BienSoXe, ThueVAT, GiamGia, ThanhTien,"
                + " SoTienThanhToan, TongCong, KieuCongNo, PhuongThucNhapXuat, TinhTrangPhieu, GhiChuPhieuNhapXuat, Hidden) VALUES (@SoPhieu, @SoChungTu, @ID_KhachHang, @TenKhachHang, @DiaChi, @DienThoai,"
                + " @UserName, @NgayLapPhieu, @KyHanThanhToan, @BienSoXe, @ThueVAT, @GiamGia, @ThanhTien, @SoTienThanhToan, @TongCong, @KieuCongNo, @PhuongThucNhapXuat, @TinhTrangPhieu, @GhiChuPhieuNhapXuat, @Hidden)", this);
        }

        public void doUpdate()
        {
            DBcommon.ExecuteSQL("UPDATE tbPhieuNhapXuatHang SET SoPhieu = @SoPhieu, SoChungTu = @SoChungTu, ID_KhachHang = @ID_KhachHang, TenKhachHang = @TenKhachHang, DiaChi = @DiaChi, DienThoai = @DienThoai,"
                + " UserName = @UserName, NgayLapPhieu = @NgayLapPhieu, KyHanThanhToan = @KyHanThanhToan, BienSoXe = @BienSoXe, ThueVAT = @ThueVAT, GiamGia = @GiamGia, ThanhTien = @ThanhTien,"
                + " SoTienThanhToan = @SoTienThanhToan, TongCong = @TongCong, KieuCongNo = @KieuCongNo, PhuongThucNhapXuat = @PhuongThucNhapXuat, TinhTrangPhieu = @TinhTrangPhieu,"
                + " GhiChuPhieuNhapXuat = @GhiChuPhieuNhapXuat, Hidden = @Hidden WHERE ID_PhieuNhapXuatHang = @ID_PhieuNhapXuatHang_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbPhieuNhapXuatHang WHERE ID_PhieuNhapXuatHang = @ID_PhieuNhapXuatHang_find", this);
        }

        /// <summary>
        /// Changes only the status and finds the row by its key, not by ID_PhieuNhapXuatHang_find.
        /// </summary>
        public static void Update_TinhTrangPhieu(int ID_PhieuNhapXuatHang, int TinhTrangPhieu)
        {
            DBcommon.ExecuteSQL("UPDATE tbPhieuNhapXuatHang SET TinhTrangPhieu = @TinhTrangPhieu WHERE ID_PhieuNhapXuatHang = @ID_PhieuNhapXuatHang", new { ID_PhieuNhapXuatHang, TinhTrangPhieu });
        }

        /// <summary>
        /// The value the query yields is converted to int; Get_int_KieuCongNo works the same way.
        /// </summary>
        public static int Get_int_TinhTrangPhieu(int ID_PhieuNhapXuatHang)
        {
            return Convert.ToInt32(DBcommon.ExecuteSQL("SELECT TinhTrangPhieu FROM tbPhieuNhapXuatHang WHERE ID_PhieuNhapXuatHang = @ID_PhieuNhapXuatHang", new { ID_PhieuNhapXuatHang }));
        }

        public static int Get_int_KieuCongNo(int ID_PhieuNhapXuatHang)
        {
            return Convert.ToInt32(DBcommon.ExecuteSQL("SELECT KieuCongNo FROM tbPhieuNhapXuatHang WHERE ID_PhieuNhapXuatHang = @ID_PhieuNhapXuatHang", new { ID_PhieuNhapXuatHang }));
        }

        /// <summary>
        /// The stored slip with this key, or null when there is none.
        /// </summary>
        public static Cls_PhieuNhapXuatHang getOject_Key(int ID_PhieuNhapXuatHang)
        {
            DataTable dt = DBcommon.GetDataTable_SQL("SELECT * FROM tbPhieuNhapXuatHang WHERE ID_PhieuNhapXuatHang = @ID_PhieuNhapXuatHang", new { ID_PhieuNhapXuatHang });
            if (dt.Rows.Count == 0) return null;
            Cls_PhieuNhapXuatHang pnx = new Cls_PhieuNhapXuatHang();
            // Only properties that have a setter, a column of the same name and a non-null value
            // are set. So CoPhatSinhThanhToanTruCongNo is skipped, and a DBNull column leaves its
            // property at the default. Convert.ChangeType fits each value to the property type,
            // for example a stored number into the double ThueVAT, and throws when it cannot.
            foreach (PropertyInfo p in typeof(Cls_PhieuNhapXuatHang).GetProperties())
                if (p.CanWrite && dt.Columns.Contains(p.Name) && dt.Rows[0][p.Name] != DBNull.Value)
                    p.SetValue(pnx, Convert.ChangeType(dt.Rows[0][p.Name], p.PropertyType));
            return pnx;
        }
    }
}
