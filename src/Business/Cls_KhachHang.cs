/*
 * Writes tbKhachHang rows from one object whose properties fill each statement's @ parameters.
 * ID_KhachHang_find picks the row for an update or delete, and Exits_Key checks a code. A partner
 * names its kind by ID_DoiTuong and carries a debt limit, GioiHanCongNo.
 */
namespace Library.Business
{
    /// <summary>
    /// Khách hàng (tbKhachHang), a customer or supplier, keyed by its code ID_KhachHang.
    /// </summary>
    public class Cls_KhachHang
    {
        public string ID_KhachHang { get; set; }
        public string ID_DoiTuong { get; set; }
        public string TenKhachHang { get; set; }
        public string DiaChi { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string DienThoai { get; set; }
        public double GioiHanCongNo { get; set; }
        public string ID_KhachHang_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbKhachHang (ID_KhachHang, ID_DoiTuong, TenKhachHang, DiaChi, Fax, Email, DienThoai, GioiHanCongNo)"
                + " VALUES (@ID_KhachHang, @ID_DoiTuong, @TenKhachHang, @DiaChi, @Fax, @Email, @DienThoai, @GioiHanCongNo)", this);
        }

        public void doUpdate()
        {
            // The code is set from ID_KhachHang and matched on ID_KhachHang_find, so KH1 becomes
            // KH2 by setting find to KH1. Every other column is rewritten from the object, unset
            // ones included.
            DBcommon.ExecuteSQL("UPDATE tbKhachHang SET ID_KhachHang = @ID_KhachHang, ID_DoiTuong = @ID_DoiTuong, TenKhachHang = @TenKhachHang, DiaChi = @DiaChi, Fax = @Fax, Email = @Email, DienThoai = @DienThoai,"
                + " GioiHanCongNo = @GioiHanCongNo WHERE ID_KhachHang = @ID_KhachHang_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbKhachHang WHERE ID_KhachHang = @ID_KhachHang_find", this);
        }

        public static bool Exits_Key(string ID_KhachHang)
        {
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbKhachHang WHERE ID_KhachHang = @ID_KhachHang", new { ID_KhachHang }).Rows.Count > 0;
        }
    }
}
