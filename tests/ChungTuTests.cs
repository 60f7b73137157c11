/*
 * Tests of goods slips, their lines and cash vouchers, built through the CoSoDuLieu helpers
 * TaoPhieu and TaoPhieuThuChi and read back with Doc and Cot. They cover saving grids, status
 * changes and deletion, the next slip and voucher numbers in a range, the warning shown before a
 * slip tied to a voucher is cancelled, the vouchers TaoPhieuThuChiTuDong creates from a slip's
 * payment, and how the debt lines of a voucher are saved.
 */
using System;
using System.Data;
using Library.Controller;
using Xunit;
using PTNX = Library.Controller.Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT;
using PTTC = Library.Controller.Controller_PhieuThuChi.PHUONG_THUC_THU_CHI;
using TinhTrang = Library.Controller.Controller_TinhTrangPhieu.STATE_TinhTrangPhieu;

namespace Library.Tests
{
    public class ChungTuTests : CoSoDuLieu
    {
        /// <summary>
        /// A time inside the T05 period, used for most slips and vouchers here; the
        /// automatic-voucher test expects this time plus one second.
        /// </summary>
        static readonly DateTime Ngay = new DateTime(2026, 5, 10, 9, 30, 0);

        [Fact]
        public void PhieuNhapXuatHang_SavesSlipsAndChangesTheirStatus()
        {
            // tinhTrang 0 makes the slip start in the DangDuyet state checked below.
            int id = TaoPhieu(PTNX.XuatHang, "XH-T05-001", Ngay, 150, tinhTrang: 0);
            DataTable dt = Doc("SELECT * FROM tbPhieuNhapXuatHang");
            dt.Rows[0]["GhiChuPhieuNhapXuat"] = "giao tận nơi";
            // Editing a read-back row and saving it through doSAVE stores the note and keeps
            // SoPhieu and TongCong.
            Assert.True(Controller_PhieuNhapXuatHang.doSAVE(dt));
            dt = Doc("SELECT * FROM tbPhieuNhapXuatHang");
            Assert.Equal("XH-T05-001 150 giao tận nơi", Cot(dt, "SoPhieu") + " " + Cot(dt, "TongCong") + " " + Cot(dt, "GhiChuPhieuNhapXuat"));
            Assert.Equal("Phiếu xuất hàng", Controller_PhieuNhapXuatHang.GetTitle_PHIEU(PTNX.XuatHang));
            // A sale saved without a thanhToan argument is classed as CongNo.
            Assert.Equal(Controller_PhieuNhapXuatHang.KIEU_CONG_NO.CongNo, Controller_PhieuNhapXuatHang.Get_KieuCongNo(id));

            Assert.Equal(TinhTrang.DangDuyet, Controller_PhieuNhapXuatHang.Get_TinhTrangPhieu(id));
            // The status moves from DangDuyet to DaGhiSo and then to Huy, each change read
            // straight back.
            Controller_PhieuNhapXuatHang.Update_TinhTrangPhieu(id, TinhTrang.DaGhiSo);
            Assert.Equal(TinhTrang.DaGhiSo, Controller_PhieuNhapXuatHang.Get_TinhTrangPhieu(id));
            Controller_PhieuNhapXuatHang.Update_TinhTrangPhieu(id, TinhTrang.Huy);
            Assert.Equal(TinhTrang.Huy, Controller_PhieuNhapXuatHang.Get_TinhTrangPhieu(id));

            // A cancelled slip can still be deleted outright, leaving the table empty.
            Assert.True(Controller_PhieuNhapXuatHang.XoaPhieuNhapXuatHang(id));
            Assert.Empty(Doc("SELECT * FROM tbPhieuNhapXuatHang").Rows);
        }

        [Fact]
        public void GetSoPhieuNew_FollowsTheLargestNumberOfTheRange()
        {
            // A slip at 23:00 on the range's last day still counts, so the end date covers its
            // whole day; 007 is followed by 008, keeping three digits.
            TaoPhieu(PTNX.NhapHang, "PN-T05-007", new DateTime(2026, 5, 31, 23, 0, 0), 10);
            Assert.Equal("PN-T05-008", Controller_PhieuNhapXuatHang.GetSoPhieuNew(PTNX.NhapHang, "T05", NgayBatDau, new DateTime(2026, 5, 31)));
        }

        [Fact]
        public void GetSoPhieuNew_CountsOnlyItsKindAndRange()
        {
            TaoPhieu(PTNX.NhapHang, "PN-T05-007", NgayBatDau, 10);
            // A sale (another kind) and purchases just before and just after the range must not
            // raise the 007 maximum.
            TaoPhieu(PTNX.XuatHang, "XH-T05-020", Ngay, 10);
            TaoPhieu(PTNX.NhapHang, "PN-T04-030", new DateTime(2026, 4, 30, 23, 0, 0), 10);
            TaoPhieu(PTNX.NhapHang, "PN-T06-040", new DateTime(2026, 6, 1), 10);
            Assert.Equal("PN-T05-008", Controller_PhieuNhapXuatHang.GetSoPhieuNew(PTNX.NhapHang, "T05", NgayBatDau, new DateTime(2026, 5, 31)));
            // A kind with no slips in the range starts at 001 under its own prefix, NHTL.
            Assert.Equal("NHTL-T05-001", Controller_PhieuNhapXuatHang.GetSoPhieuNew(PTNX.NhapHangTraLai, "T05", NgayBatDau, new DateTime(2026, 5, 31)));
        }

        [Fact]
        public void PhieuNhapXuatHangChiTiet_SavesTheLinesOfASlip()
        {
            int id = TaoPhieu(PTNX.NhapHang, "PN-T05-001", Ngay, 10);
            // -1 matches no slip, giving an empty grid with the right columns to add lines to.
            DataTable dt = Controller_PhieuNhapXuatHangChiTiet.Get_Data_Grd(-1);
            Assert.Empty(dt.Rows);
            // A null line id marks a new line; doSAVE_PhieuNhapXuatHangChiTiet attaches the lines
            // to slip id.
            Them(dt, new { ID_PhieuNhapXuatHangChiTiet = DBNull.Value, ID_HangHoa = "BUT", SoLuong = 5.0 });
            Them(dt, new { ID_PhieuNhapXuatHangChiTiet = DBNull.Value, ID_HangHoa = "VO", SoLuong = 3.0 });
            Assert.True(Controller_PhieuNhapXuatHangChiTiet.doSAVE_PhieuNhapXuatHangChiTiet(dt, id));

            dt = Controller_PhieuNhapXuatHangChiTiet.Get_Data_Grd(id);
            dt.Rows[0]["SoLuong"] = 6.0;
            // An edit, a delete and an addition are saved together; the read-back shows BUT at 6,
            // VO gone and THUOC at 1.
            dt.Rows[1].Delete();
            Them(dt, new { ID_PhieuNhapXuatHangChiTiet = DBNull.Value, ID_HangHoa = "THUOC", SoLuong = 1.0 });
            Assert.True(Controller_PhieuNhapXuatHangChiTiet.doSAVE_PhieuNhapXuatHangChiTiet(dt, id));
            dt = Controller_PhieuNhapXuatHangChiTiet.Get_Data_Grd(id);
            Assert.Equal("BUT THUOC 6|1", Cot(dt, "ID_HangHoa").Replace("|", " ") + " " + Cot(dt, "SoLuong"));

            dt.Rows[1]["GhiChu"] = "hàng tặng";
            // Plain doSAVE stores a note on an existing line; the first line's note stays empty.
            Assert.True(Controller_PhieuNhapXuatHangChiTiet.doSAVE(dt));
            Assert.Equal("|hàng tặng", Cot(Controller_PhieuNhapXuatHangChiTiet.Get_Data_Grd(id), "GhiChu"));
        }

        [Fact]
        public void PhieuThuChi_SavesVouchersAndChangesTheirStatus()
        {
            // Vouchers from TaoPhieuThuChi start as DaGhiSo, unlike the slip made with tinhTrang 0
            // above.
            int id = TaoPhieuThuChi(PTTC.ThuKhac, "TK-T05-001", Ngay, 70);
            DataTable dt = Doc("SELECT * FROM tbPhieuThuChi");
            dt.Rows[0]["SoTien"] = 75.0;
            Assert.True(Controller_PhieuThuChi.doSAVE(dt));
            dt = Doc("SELECT * FROM tbPhieuThuChi");
            Assert.Equal("TK-T05-001 75", Cot(dt, "SoPhieu") + " " + Cot(dt, "SoTien"));
            Assert.Equal("Thu khác", Controller_PhieuThuChi.GetTitle_PHIEU(PTTC.ThuKhac));

            Assert.Equal(TinhTrang.DaGhiSo, Controller_PhieuThuChi.Get_TinhTrangPhieu(id));
            Controller_PhieuThuChi.Update_TinhTrangPhieu(id, TinhTrang.Huy);
            Assert.Equal(TinhTrang.Huy, Controller_PhieuThuChi.Get_TinhTrangPhieu(id));

            Assert.True(Controller_PhieuThuChi.XoaPhieu(id));
            Assert.Empty(Doc("SELECT * FROM tbPhieuThuChi").Rows);
        }

        [Fact]
        public void PhieuThuChi_GetSoPhieuNewNumbersWithinThePeriod()
        {
            TaoKy(NgayBatDau, new DateTime(2026, 5, 31), true);
            // The open period gives the date range and the T05 symbol used in the numbers.
            Library.Business.Cls_KyLamViec ky = Controller_KyLamViec.Get_KyLamViec();
            // A voucher late on the last day counts, while one in the next period with a larger
            // number does not, so TCN-T05-003 leads to 004.
            TaoPhieuThuChi(PTTC.ThuCongNo, "TCN-T05-003", new DateTime(2026, 5, 31, 18, 0, 0), 10);
            TaoPhieuThuChi(PTTC.ThuCongNo, "TCN-T06-009", new DateTime(2026, 6, 1), 10);
            Assert.Equal("TCN-T05-004", Controller_PhieuThuChi.GetSoPhieuNew(PTTC.ThuCongNo, ky));
            // frmThu numbers like a debt receipt (TCN), and frmChi like a debt payment (CCN),
            // which has none yet.
            Assert.Equal("TCN-T05-004", Controller_PhieuThuChi.GetSoPhieuNew(PTTC.frmThu, ky));
            Assert.Equal("CCN-T05-001", Controller_PhieuThuChi.GetSoPhieuNew(PTTC.frmChi, ky));
        }

        [Fact]
        public void ChechExits_InPhieuThuChi_DescribesTheVoucherTiedToTheSlip()
        {
            TaoKy(NgayBatDau, new DateTime(2026, 5, 31), true);
            // A sale with a payment of 40 gives TaoPhieuThuChiTuDong a receipt to create, linked
            // to this slip.
            int id = TaoPhieu(PTNX.XuatHang, "XH-T05-001", Ngay, 100, thanhToan: 40);
            new TaoPhieuThuChiTuDong { ID_PhieuNhapXuatHang = id, KyLamViec = Controller_KyLamViec.Get_KyLamViec(), PhuongThucNhapXuat = PTNX.XuatHang }.Create();

            // The message names the voucher's kind and status, its number, date and customer,
            // between two warning lines, joined by newlines.
            Assert.True(Controller_PhieuThuChi.ChechExits_InPhieuThuChi(id, "HỦY", out string thongBao));
            Assert.Equal("CHÚ Ý\nPhiếu hủy này có liên quan đến phiếu THU CÔNG NỢ - Đã ghi sổ\nSỐ PHIẾU: TCN-T05-001\nNGÀY: 10/05/2026"
                + "\nĐỐI TƯỢNG: Cô Ba\nXIN HÃY KIỂM TRA TRƯỚC KHI HỦY", thongBao);
        }

        [Fact]
        public void ChechExits_InPhieuThuChi_FindsVouchersByDebtLinesAndNoneElse()
        {
            int id = TaoPhieu(PTNX.XuatHang, "XH-T05-001", Ngay, 100);
            // With no linked voucher the answer is false and the message is empty rather than
            // null.
            Assert.False(Controller_PhieuThuChi.ChechExits_InPhieuThuChi(id, "HỦY", out string thongBao));
            Assert.Equal("", thongBao);

            int idPhieuThu = TaoPhieuThuChi(PTTC.ThuCongNo, "TCN-T05-002", Ngay, 30);
            // Only a debt line in tbPhieuThuChi_CongNo ties this voucher to the slip, and that is
            // enough for it to be found.
            DBcommon.ExecuteSQL("INSERT INTO tbPhieuThuChi_CongNo (ID_PhieuThuChi, ID_PhieuNhapXuatHang) VALUES (@idPhieuThu, @id)", new { idPhieuThu, id });
            Assert.True(Controller_PhieuThuChi.ChechExits_InPhieuThuChi(id, "HỦY", out thongBao));
            Assert.Contains("SỐ PHIẾU: TCN-T05-002", thongBao);
        }

        [Fact]
        public void TaoPhieuThuChiTuDong_GivesAPostedVoucherForASaleOrAPurchase()
        {
            TaoKy(NgayBatDau, new DateTime(2026, 5, 31), true);
            int ban = TaoPhieu(PTNX.XuatHang, "XH-T05-001", Ngay, 100, thanhToan: 60);
            int mua = TaoPhieu(PTNX.NhapHang, "PN-T05-001", Ngay, 80, thanhToan: 80);
            // Id 999 matches no slip and must create nothing, so only two vouchers result.
            foreach (var (id, ptnx) in new[] { (ban, PTNX.XuatHang), (mua, PTNX.NhapHang), (999, PTNX.XuatHang) })
                new TaoPhieuThuChiTuDong { ID_PhieuNhapXuatHang = id, UserName = "lan", KyLamViec = Controller_KyLamViec.Get_KyLamViec(), PhuongThucNhapXuat = ptnx }.Create();

            DataTable dt = Doc("SELECT * FROM tbPhieuThuChi ORDER BY ID_PhieuThuChi");
            Assert.Equal("TCN-T05-001|CCN-T05-001", Cot(dt, "SoPhieu"));
            // The sale gives a kind-1 receipt (TCN) and the purchase a kind-2 payment (CCN), both
            // posted as status 1, each for the paid amount and under the given user name.
            Assert.Equal("1|2 1|1 60|80 lan|lan", Cot(dt, "PhuongThucThuChi") + " " + Cot(dt, "TinhTrangPhieu") + " " + Cot(dt, "SoTien") + " " + Cot(dt, "UserName"));
            Assert.Equal(ban + "|" + mua, Cot(dt, "ID_PhieuNhapXuatHang"));
            // The voucher time is the slip time plus one second, so a listing by time shows it
            // after its slip.
            Assert.Equal(Ngay.AddSeconds(1), dt.Rows[0]["NgayLapPhieu"]);
            Assert.Equal("Thu ngay sau khi bán, từ phiếu xuất hàng: XH-T05-001|Chi ngay sau khi nhập, từ phiếu nhập hàng: PN-T05-001", Cot(dt, "GhiChu"));
        }

        [Fact]
        public void TaoPhieuThuChiTuDong_GivesAReturnItsVoucherOnlyWithAPayment()
        {
            TaoKy(NgayBatDau, new DateTime(2026, 5, 31), true);
            // A return with no payment gets no voucher; a paid return to the supplier gets a
            // receipt (TCN), since money comes back.
            int khongTra = TaoPhieu(PTNX.NhapHangTraLai, "NHTL-T05-001", Ngay, 30);
            int coTra = TaoPhieu(PTNX.XuatHangTraLai, "XHTL-T05-001", Ngay, 20, thanhToan: 20);
            foreach (var (id, ptnx) in new[] { (khongTra, PTNX.NhapHangTraLai), (coTra, PTNX.XuatHangTraLai) })
                new TaoPhieuThuChiTuDong { ID_PhieuNhapXuatHang = id, KyLamViec = Controller_KyLamViec.Get_KyLamViec(), PhuongThucNhapXuat = ptnx }.Create();

            DataTable dt = Doc("SELECT * FROM tbPhieuThuChi");
            Assert.Equal("TCN-T05-001 " + coTra + " Thu ngay sau khi xuất trả hàng, từ phiếu xuất hàng trả lại: XHTL-T05-001",
                Cot(dt, "SoPhieu") + " " + Cot(dt, "ID_PhieuNhapXuatHang") + " " + Cot(dt, "GhiChu"));
        }

        [Fact]
        public void PhieuThuChi_CongNo_SavesTheDebtLinesOfAVoucher()
        {
            DataTable dt = Doc("SELECT * FROM tbPhieuThuChi_CongNo");
            // A line of voucher 3, which later saves for voucher 7 must leave alone.
            Them(dt, new { ID_PhieuThuChi = 3, ID_PhieuNhapXuatHang = 5, TienPhaiThu = 100.0, TienThanhToan = 10.0 });
            Assert.True(Controller_PhieuThuChi_CongNo.doSAVE(dt));
            // A null table for voucher 7 is accepted and gives true.
            Assert.True(Controller_PhieuThuChi_CongNo.doSAVE_PhieuThuChi_CongNo(null, 7, true));

            dt = Doc("SELECT * FROM tbPhieuThuChi_CongNo WHERE FALSE");
            Them(dt, new { ID_PhieuNhapXuatHang = 1, TienPhaiThu = 100.0 });
            Them(dt, new { ID_PhieuNhapXuatHang = 2, TienPhaiThu = 50.0 });
            // AcceptChanges makes the rows Unchanged, so the edits below leave them Modified with
            // no ID_PhieuThuChi; with the flag true they are still stored as new lines of voucher
            // 7, as the read-back shows.
            dt.AcceptChanges();
            dt.Rows[0]["TienThanhToan"] = 100.0;
            dt.Rows[1]["TienThanhToan"] = 20.0;
            Assert.True(Controller_PhieuThuChi_CongNo.doSAVE_PhieuThuChi_CongNo(dt, 7, true));

            dt = Doc("SELECT * FROM tbPhieuThuChi_CongNo WHERE ID_PhieuThuChi = 7 ORDER BY ID_PhieuThuChi_CongNo");
            Assert.Equal("1|2 100|20", Cot(dt, "ID_PhieuNhapXuatHang") + " " + Cot(dt, "TienThanhToan"));
            dt.Rows[0].Delete();
            dt.Rows[1]["TienThanhToan"] = 50.0;
            Assert.True(Controller_PhieuThuChi_CongNo.doSAVE_PhieuThuChi_CongNo(dt, 7, false));
            dt = Doc("SELECT * FROM tbPhieuThuChi_CongNo ORDER BY ID_PhieuThuChi_CongNo");
            Assert.Equal("5|2 3|7 10|50", Cot(dt, "ID_PhieuNhapXuatHang") + " " + Cot(dt, "ID_PhieuThuChi") + " " + Cot(dt, "TienThanhToan"));
        }
    }
}
