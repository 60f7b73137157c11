/*
 * Reads and writes tbChiPhi rows from one object: its properties feed the @ parameters of each
 * statement, and ID_ChiPhi_find names the row an update or delete touches.
 */
namespace Library.Business
{
    /// <summary>
    /// Loại chi phí (tbChiPhi), keyed by its code ID_ChiPhi.
    /// </summary>
    public class Cls_ChiPhi
    {
        public string ID_ChiPhi { get; set; }
        public string TenChiPhi { get; set; }
        public bool LoaiTangGiamChiPhi { get; set; }
        public string ID_ChiPhi_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbChiPhi (ID_ChiPhi, TenChiPhi, LoaiTangGiamChiPhi) VALUES (@ID_ChiPhi, @TenChiPhi, @LoaiTangGiamChiPhi)", this);
        }

        /// <summary>
        /// SET includes ID_ChiPhi while WHERE uses ID_ChiPhi_find, so a code can be changed: to
        /// rename CP1 to CP2, set ID_ChiPhi_find = "CP1" and ID_ChiPhi = "CP2".
        /// </summary>
        public void doUpdate()
        {
            DBcommon.ExecuteSQL("UPDATE tbChiPhi SET ID_ChiPhi = @ID_ChiPhi, TenChiPhi = @TenChiPhi, LoaiTangGiamChiPhi = @LoaiTangGiamChiPhi WHERE ID_ChiPhi = @ID_ChiPhi_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbChiPhi WHERE ID_ChiPhi = @ID_ChiPhi_find", this);
        }

        public static bool Exits_Key(string ID_ChiPhi)
        {
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbChiPhi WHERE ID_ChiPhi = @ID_ChiPhi", new { ID_ChiPhi }).Rows.Count > 0;
        }
    }
}
