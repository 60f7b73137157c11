/*
 * Writes one opening balance row from an object's properties: insert leaves the key to the
 * database, and update and delete find the row by the numeric ID_HangHoa_SoDuDauKy_find.
 */
namespace Library.Business
{
    /// <summary>
    /// Số dư đầu kỳ hàng hóa (tbHangHoa_SoDuDauKy): an item's opening stock in one warehouse for one
    /// period. The database gives the key.
    /// </summary>
    public class Cls_HangHoa_SoDuDauKy
    {
        public int ID_HangHoa_SoDuDauKy { get; set; }
        public string ID_HangHoa { get; set; }
        public int ID_KyLamViec { get; set; }
        public string ID_Kho { get; set; }
        public double SoDuDauKy_QuyDoi { get; set; }
        public double SoDuDauKy_TonKho { get; set; }
        public bool Hidden { get; set; }
        public int ID_HangHoa_SoDuDauKy_find { get; set; }

        public void doInsert()
        {
            // Both amounts are stored as given; nothing here derives one from the other.
            DBcommon.ExecuteSQL("INSERT INTO tbHangHoa_SoDuDauKy (ID_HangHoa, ID_KyLamViec, ID_Kho, SoDuDauKy_QuyDoi, SoDuDauKy_TonKho, Hidden)"
                + " VALUES (@ID_HangHoa, @ID_KyLamViec, @ID_Kho, @SoDuDauKy_QuyDoi, @SoDuDauKy_TonKho, @Hidden)", this);
        }

        public void doUpdate()
        {
            // Item, period and warehouse are all in SET, so an update can move a balance to
            // another of them while its key stays.
            DBcommon.ExecuteSQL("UPDATE tbHangHoa_SoDuDauKy SET ID_HangHoa = @ID_HangHoa, ID_KyLamViec = @ID_KyLamViec, ID_Kho = @ID_Kho, SoDuDauKy_QuyDoi = @SoDuDauKy_QuyDoi,"
                + " SoDuDauKy_TonKho = @SoDuDauKy_TonKho, Hidden = @Hidden WHERE ID_HangHoa_SoDuDauKy = @ID_HangHoa_SoDuDauKy_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbHangHoa_SoDuDauKy WHERE ID_HangHoa_SoDuDauKy = @ID_HangHoa_SoDuDauKy_find", this);
        }
    }
}
