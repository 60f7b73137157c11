/*
 * Writes tbDanhMucKho rows from one object: its properties supply the @ parameters, STT included,
 * and ID_Kho_find names the row an update or delete acts on.
 */
namespace Library.Business
{
    /// <summary>
    /// Danh mục kho (tbDanhMucKho), keyed by its code ID_Kho.
    /// </summary>
    public class Cls_DanhMucKho
    {
        public int STT { get; set; }
        public string ID_Kho { get; set; }
        public string TenKho { get; set; }
        public string HoTenThuKho { get; set; }
        public string DienThoai { get; set; }
        public string DiaChiKho { get; set; }
        public bool Hidden { get; set; }
        public string ID_Kho_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbDanhMucKho (STT, ID_Kho, TenKho, HoTenThuKho, DienThoai, DiaChiKho, Hidden) VALUES (@STT, @ID_Kho, @TenKho, @HoTenThuKho, @DienThoai, @DiaChiKho, @Hidden)", this);
        }

        /// <summary>
        /// Every column is set, the code too, so setting ID_Kho_find = "K1" and ID_Kho = "K2"
        /// renames the warehouse; a delete likewise matches on ID_Kho_find, not ID_Kho.
        /// </summary>
        public void doUpdate_ALL()
        {
            DBcommon.ExecuteSQL("UPDATE tbDanhMucKho SET STT = @STT, ID_Kho = @ID_Kho, TenKho = @TenKho, HoTenThuKho = @HoTenThuKho, DienThoai = @DienThoai, DiaChiKho = @DiaChiKho, Hidden = @Hidden WHERE ID_Kho = @ID_Kho_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbDanhMucKho WHERE ID_Kho = @ID_Kho_find", this);
        }

        /// <summary>
        /// True when any row has this code.
        /// </summary>
        public static bool Exits_Key(string ID_Kho)
        {
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbDanhMucKho WHERE ID_Kho = @ID_Kho", new { ID_Kho }).Rows.Count > 0;
        }
    }
}
