/*
 * Writes tbHangHoa rows from one object. Each statement takes its @ parameters from the properties
 * of the same names, and ID_HangHoa_find picks the row an update or delete acts on. An item names
 * its unit, converted unit and group by their codes, the same codes Cls_DVT and Cls_NhomHang
 * store.
 */
namespace Library.Business
{
    /// <summary>
    /// Hàng hóa (tbHangHoa), keyed by its code ID_HangHoa.
    /// </summary>
    public class Cls_HangHoa
    {
        public string ID_HangHoa { get; set; }
        public string TenHang { get; set; }
        public string ID_DVT { get; set; }
        public string ID_DVT_QuyDoi { get; set; }
        public string QuyCach { get; set; }
        public string ID_NhomHang { get; set; }
        public double DonGiaBan { get; set; }
        public double DonGiaMua { get; set; }
        public double SoLuongTonMax { get; set; }
        public double SoLuongTonMin { get; set; }
        public int ThueVAT { get; set; }
        public string DienGiai { get; set; }
        public bool LaDichVu { get; set; }
        public string ID_HangHoa_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbHangHoa (ID_HangHoa, TenHang, ID_DVT, ID_DVT_QuyDoi, QuyCach, ID_NhomHang, DonGiaBan, DonGiaMua, SoLuongTonMax, SoLuongTonMin, ThueVAT, DienGiai, LaDichVu)"
                + " VALUES (@ID_HangHoa, @TenHang, @ID_DVT, @ID_DVT_QuyDoi, @QuyCach, @ID_NhomHang, @DonGiaBan, @DonGiaMua, @SoLuongTonMax, @SoLuongTonMin, @ThueVAT, @DienGiai, @LaDichVu)", this);
        }

        public void doUpdate()
        {
            // The code is set from ID_HangHoa and matched on ID_HangHoa_find, so with find = "BUT"
            // and ID_HangHoa = "BUT2" the item is renamed. Every other column is rewritten from
            // the object too, so properties left unset overwrite the stored values with their
            // defaults.
            DBcommon.ExecuteSQL("UPDATE tbHangHoa SET ID_HangHoa = @ID_HangHoa, TenHang = @TenHang, ID_DVT = @ID_DVT, ID_DVT_QuyDoi = @ID_DVT_QuyDoi, QuyCach = @QuyCach, ID_NhomHang = @ID_NhomHang, DonGiaBan = @DonGiaBan, DonGiaMua = @DonGiaMua,"
                + " SoLuongTonMax = @SoLuongTonMax, SoLuongTonMin = @SoLuongTonMin, ThueVAT = @ThueVAT, DienGiai = @DienGiai, LaDichVu = @LaDichVu WHERE ID_HangHoa = @ID_HangHoa_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbHangHoa WHERE ID_HangHoa = @ID_HangHoa_find", this);
        }

        public static bool Exits_Key(string ID_HangHoa)
        {
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbHangHoa WHERE ID_HangHoa = @ID_HangHoa", new { ID_HangHoa }).Rows.Count > 0;
        }
    }
}
