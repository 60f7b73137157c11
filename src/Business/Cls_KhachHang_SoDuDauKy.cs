namespace Library.Business
{
    /// <summary>
    /// Số dư đầu kỳ khách hàng (tbKhachHang_SoDuDauKy): what a customer owes (PhaiThu) and is owed
    /// (PhaiTra) at the start of a period. The database gives the key.
    /// </summary>
    public class Cls_KhachHang_SoDuDauKy
    {
        public int ID_KhachHang_SoDuDauKy { get; set; }
        public string ID_KhachHang { get; set; }
        public int ID_KyLamViec { get; set; }
        public double SoDuDauKy_PhaiThu { get; set; }
        public double SoDuDauKy_PhaiTra { get; set; }
        public bool Hidden { get; set; }
        public int ID_KhachHang_SoDuDauKy_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbKhachHang_SoDuDauKy (ID_KhachHang, ID_KyLamViec, SoDuDauKy_PhaiThu, SoDuDauKy_PhaiTra, Hidden)"
                + " VALUES (@ID_KhachHang, @ID_KyLamViec, @SoDuDauKy_PhaiThu, @SoDuDauKy_PhaiTra, @Hidden)", this);
        }

        public void doUpdate()
        {
            DBcommon.ExecuteSQL("UPDATE tbKhachHang_SoDuDauKy SET ID_KhachHang = @ID_KhachHang, ID_KyLamViec = @ID_KyLamViec, SoDuDauKy_PhaiThu = @SoDuDauKy_PhaiThu,"
                + " SoDuDauKy_PhaiTra = @SoDuDauKy_PhaiTra, Hidden = @Hidden WHERE ID_KhachHang_SoDuDauKy = @ID_KhachHang_SoDuDauKy_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbKhachHang_SoDuDauKy WHERE ID_KhachHang_SoDuDauKy = @ID_KhachHang_SoDuDauKy_find", this);
        }
    }
}
