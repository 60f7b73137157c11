namespace Library.Business
{
    /// <summary>
    /// Phiếu thu chi công nợ (tbPhieuThuChi_CongNo): the part of a voucher that settles one slip.
    /// The database gives the key; the voucher a line belongs to is set when it is inserted.
    /// </summary>
    public class Cls_PhieuThuChi_CongNo
    {
        public int ID_PhieuThuChi_CongNo { get; set; }
        public int ID_PhieuThuChi { get; set; }
        public int ID_PhieuNhapXuatHang { get; set; }
        public double TienPhaiThu { get; set; }
        public double TienThanhToan { get; set; }
        public string GhiChu { get; set; }
        public int ID_PhieuThuChi_CongNo_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbPhieuThuChi_CongNo (ID_PhieuThuChi, ID_PhieuNhapXuatHang, TienPhaiThu, TienThanhToan, GhiChu) VALUES (@ID_PhieuThuChi, @ID_PhieuNhapXuatHang, @TienPhaiThu, @TienThanhToan, @GhiChu)", this);
        }

        public void doUpdate()
        {
            DBcommon.ExecuteSQL("UPDATE tbPhieuThuChi_CongNo SET ID_PhieuNhapXuatHang = @ID_PhieuNhapXuatHang, TienPhaiThu = @TienPhaiThu, TienThanhToan = @TienThanhToan, GhiChu = @GhiChu WHERE ID_PhieuThuChi_CongNo = @ID_PhieuThuChi_CongNo_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbPhieuThuChi_CongNo WHERE ID_PhieuThuChi_CongNo = @ID_PhieuThuChi_CongNo_find", this);
        }
    }
}
