/*
 * Writes tbLyDoThuChi_CongNo rows from one object whose properties fill the @ parameters. Insert
 * leaves ID_LyDoThuChi_CongNo to the database, and update and delete find the row through
 * ID_LyDoThuChi_CongNo_find.
 */
namespace Library.Business
{
    /// <summary>
    /// Lý do thu chi công nợ (tbLyDoThuChi_CongNo): a debt reason under a receipt/payment reason.
    /// The database gives the key.
    /// </summary>
    public class Cls_LyDoThuChi_CongNo
    {
        public int ID_LyDoThuChi_CongNo { get; set; }
        public string MoTaLyDoThuChi_CongNo { get; set; }
        public int ID_LyDoThuChi { get; set; }
        public bool Hidden { get; set; }
        public int ID_LyDoThuChi_CongNo_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbLyDoThuChi_CongNo (MoTaLyDoThuChi_CongNo, ID_LyDoThuChi, Hidden) VALUES (@MoTaLyDoThuChi_CongNo, @ID_LyDoThuChi, @Hidden)", this);
        }

        public void doUpdate()
        {
            // The key is not in SET, but ID_LyDoThuChi is, so an update can move the reason under
            // another receipt/payment reason.
            DBcommon.ExecuteSQL("UPDATE tbLyDoThuChi_CongNo SET MoTaLyDoThuChi_CongNo = @MoTaLyDoThuChi_CongNo, ID_LyDoThuChi = @ID_LyDoThuChi, Hidden = @Hidden WHERE ID_LyDoThuChi_CongNo = @ID_LyDoThuChi_CongNo_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbLyDoThuChi_CongNo WHERE ID_LyDoThuChi_CongNo = @ID_LyDoThuChi_CongNo_find", this);
        }
    }
}
