namespace Library.Business
{
    /// <summary>
    /// Lý do thu chi (tbLyDoThuChi): PhieuThu is true for a receipt reason, false for a payment
    /// reason. The database gives the key.
    /// </summary>
    public class Cls_LyDoThuChi
    {
        public int ID_LyDoThuChi { get; set; }
        public string MoTaPhieuThuChi { get; set; }
        public bool PhieuThu { get; set; }
        public int ID_LyDoThuChi_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbLyDoThuChi (MoTaPhieuThuChi, PhieuThu) VALUES (@MoTaPhieuThuChi, @PhieuThu)", this);
        }

        public void doUpdate()
        {
            DBcommon.ExecuteSQL("UPDATE tbLyDoThuChi SET MoTaPhieuThuChi = @MoTaPhieuThuChi, PhieuThu = @PhieuThu WHERE ID_LyDoThuChi = @ID_LyDoThuChi_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbLyDoThuChi WHERE ID_LyDoThuChi = @ID_LyDoThuChi_find", this);
        }
    }
}
