/*
 * Report tests over a fixture of two periods, two items, two warehouses and two customers, built
 * in the constructor through the same controller grids users save. PhatSinh posts one month of
 * slips and vouchers whose totals the stock and debt tests assert, while SoDuKho and SoDuKhach
 * write opening balances by editing the grid a controller returns and saving it. Checks turn
 * report columns into strings with Cot, which joins a column's values with '|', so a whole report
 * compares in one assertion. The last tests feed these summaries into the carry-forward
 * controllers and read the next period's opening balances.
 */
using System;
using System.Data;
using Library.Controller;
using Xunit;
using PTNX = Library.Controller.Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT;
using PTTC = Library.Controller.Controller_PhieuThuChi.PHUONG_THUC_THU_CHI;

namespace Library.Tests
{
    public class BaoCaoTests : CoSoDuLieu
    {
        /// <summary>
        /// End of the ky5 period; the summaries below report as of this day.
        /// </summary>
        static readonly DateTime CuoiThang5 = new DateTime(2026, 5, 31);
        /// <summary>
        /// Period ids from TaoKy: ky5 is the open period and ky6 the one that follows, which
        /// receives carried-forward balances.
        /// </summary>
        readonly int ky5, ky6;

        /// <summary>
        /// May (open) and June; goods BUT and VO, warehouses K1 and K2, customers KH1 (debt limit
        /// 50) and KH2.
        /// </summary>
        public BaoCaoTests()
        {
            ky5 = TaoKy(NgayBatDau, CuoiThang5, true);
            ky6 = TaoKy(new DateTime(2026, 6, 1), new DateTime(2026, 6, 30), false);
            // Each catalog is filled by adding rows to the table read from it and saving through
            // its controller, as a grid screen would.
            DataTable dt = Doc("SELECT * FROM tbHangHoa");
            Them(dt, new { ID_HangHoa = "BUT", TenHang = "Bút" });
            Them(dt, new { ID_HangHoa = "VO", TenHang = "Vở" });
            Controller_HangHoa.doSAVE(dt);
            dt = Doc("SELECT * FROM tbDanhMucKho");
            Them(dt, new { ID_Kho = "K1" });
            Them(dt, new { ID_Kho = "K2" });
            Controller_DanhMucKho.doSAVE(dt);
            dt = Doc("SELECT * FROM tbKhachHang");
            Them(dt, new { ID_KhachHang = "KH1", TenKhachHang = "Cô Ba", GioiHanCongNo = 50.0 });
            Them(dt, new { ID_KhachHang = "KH2", TenKhachHang = "Chú Tư" });
            Controller_KhachHang.doSAVE(dt);
        }

        static void SoDuKho(int ky, string kho, string hang, double soLuong)
        {
            // The grid lists every item for the period and warehouse, so only the matching row is
            // edited and the rest are saved unchanged.
            DataTable dt = Controller_HangHoa_SoDuDauKy.GetData_SoDuDauKy(ky, kho);
            foreach (DataRow dr in dt.Select("ID_HangHoa = '" + hang + "'"))
            {
                dr["SoDuDauKy_TonKho"] = soLuong;
                // The converted quantity is set to twice the stock, matching the doubled
                // SoLuongTon_QuyDoi figures asserted in the stock reports.
                dr["SoDuDauKy_QuyDoi"] = 2 * soLuong;
            }
            // doSAVE gives false when nothing changed, so this also catches an item code that
            // matched no row.
            Assert.True(Controller_HangHoa_SoDuDauKy.doSAVE(dt));
        }

        static void SoDuKhach(int ky, string kh, double phaiThu, double phaiTra)
        {
            DataTable dt = Controller_KhachHang_SoDuDauKy.GetData_SoDuDauKy(ky);
            foreach (DataRow dr in dt.Select("ID_KhachHang = '" + kh + "'"))
            {
                dr["SoDuDauKy_PhaiThu"] = phaiThu;
                dr["SoDuDauKy_PhaiTra"] = phaiTra;
            }
            // As in SoDuKho, false here would mean the customer code matched no row.
            Assert.True(Controller_KhachHang_SoDuDauKy.doSAVE(dt));
        }

        /// <summary>
        /// May of KH1: opening stock 10 BUT in K1, opening debts 100 receivable and 30 payable; a
        /// purchase (5 BUT to K1, 4 VO to K2) for 50, a sale of 3 BUT for 200, 1 BUT returned by
        /// the customer for 20, 2 VO returned to them for 5, a receipt of 60 and a payment of 10.
        /// Closing: BUT 13 and VO -2 in K1, VO 4 in K2; KH1 owes 70 + 150 - 15 - 50 = 155.
        /// </summary>
        void PhatSinh()
        {
            SoDuKho(ky5, "K1", "BUT", 10);
            SoDuKhach(ky5, "KH1", 100, 30);
            // A purchase of 50 raises what is owed to KH1 and so lowers the net debt: PhatSinhTang
            // 200 - 50 = 150.
            TaoPhieu(PTNX.NhapHang, "PN1", new DateTime(2026, 5, 3), 50, dong: new[] { ("BUT", "K1", 5.0), ("VO", "K2", 4.0) });
            TaoPhieu(PTNX.XuatHang, "XH1", new DateTime(2026, 5, 10, 9, 30, 0), 200, dong: new[] { ("BUT", "K1", 3.0) });
            // The customer's return of 1 BUT adds to K1's stock and takes 20 off the debt; the
            // return below sends 2 VO out of K1, driving its stock to -2 and counting 5, so
            // TraHang is 20 - 5 = 15.
            TaoPhieu(PTNX.NhapHangTraLai, "NHTL1", new DateTime(2026, 5, 12, 10, 0, 0), 20, dong: new[] { ("BUT", "K1", 1.0) });
            TaoPhieu(PTNX.XuatHangTraLai, "XHTL1", new DateTime(2026, 5, 13), 5, dong: new[] { ("VO", "K1", 2.0) });
            // The receipt of 60 less the payment of 10 gives TraCongNo 50.
            TaoPhieuThuChi(PTTC.ThuCongNo, "TCN1", new DateTime(2026, 5, 14), 60);
            TaoPhieuThuChi(PTTC.ChiCongNo, "CCN1", new DateTime(2026, 5, 15), 10);
        }

        static string TonKho(DataTable dt)
        {
            return Cot(dt, "ID_HangHoa") + " " + Cot(dt, "TenHang") + " " + Cot(dt, "ID_Kho") + " " + Cot(dt, "SoDuDauKy") + " " + Cot(dt, "SoLuongNhap")
                + " " + Cot(dt, "SoLuongXuat") + " " + Cot(dt, "SoLuongTon") + " " + Cot(dt, "SoLuongTon_QuyDoi");
        }

        static string CongNo(DataTable dt)
        {
            return Cot(dt, "ID_KhachHang") + " " + Cot(dt, "TenKhachHang") + " " + Cot(dt, "SoDuDauKy") + " " + Cot(dt, "PhatSinhTang") + " "
                + Cot(dt, "TraHang") + " " + Cot(dt, "TraCongNo") + " " + Cot(dt, "SoDuCuoiKy") + " " + Cot(dt, "TienVuotHanMuc");
        }

        [Fact]
        public void HangHoa_SoDuDauKy_ListsEveryItemAndStoresAnEditedRow()
        {
            DataTable dt = Controller_HangHoa_SoDuDauKy.GetData_SoDuDauKy(ky5, "K1");
            // Both items are listed with zero before any opening stock is entered.
            Assert.Equal("BUT|VO Bút|Vở 0|0", Cot(dt, "ID_HangHoa") + " " + Cot(dt, "TenHang") + " " + Cot(dt, "SoDuDauKy_TonKho"));
            dt.Rows[1]["SoDuDauKy_TonKho"] = 12.0;
            Controller_HangHoa_SoDuDauKy.doCHECK(dt);
            Assert.True(Controller_HangHoa_SoDuDauKy.doSAVE(dt));
            // Only VO changed in K1 and K2 still reads zeros, so opening balances are kept per
            // warehouse.
            Assert.Equal("0|12", Cot(Controller_HangHoa_SoDuDauKy.GetData_SoDuDauKy(ky5, "K1"), "SoDuDauKy_TonKho"));
            Assert.Equal("0|0", Cot(Controller_HangHoa_SoDuDauKy.GetData_SoDuDauKy(ky5, "K2"), "SoDuDauKy_TonKho"));
        }

        [Fact]
        public void KhachHang_SoDuDauKy_ListsEveryCustomerAndStoresEditedRows()
        {
            DataTable dt = Controller_KhachHang_SoDuDauKy.GetData_SoDuDauKy(ky5);
            Assert.Equal("KH1|KH2 Cô Ba|Chú Tư 0|0", Cot(dt, "ID_KhachHang") + " " + Cot(dt, "TenKhachHang") + " " + Cot(dt, "SoDuDauKy_PhaiThu"));
            dt.Rows[0]["SoDuDauKy_PhaiThu"] = 100.0;
            // The null payable is stored as 0, as the final read-back shows.
            dt.Rows[0]["SoDuDauKy_PhaiTra"] = DBNull.Value;
            Controller_KhachHang_SoDuDauKy.doCHECK(dt);
            Assert.True(Controller_KhachHang_SoDuDauKy.doSAVE(dt));
            dt = Controller_KhachHang_SoDuDauKy.GetData_SoDuDauKy(ky5);
            dt.Rows[1]["SoDuDauKy_PhaiTra"] = 30.0;
            // doSAVE_State also stores an edited row; here only KH2's payable changes.
            Assert.True(Controller_KhachHang_SoDuDauKy.doSAVE_State(dt));
            dt = Controller_KhachHang_SoDuDauKy.GetData_SoDuDauKy(ky5);
            Assert.Equal("100|0 0|30", Cot(dt, "SoDuDauKy_PhaiThu") + " " + Cot(dt, "SoDuDauKy_PhaiTra"));
            // Balances entered for ky5 do not appear in ky6.
            Assert.Empty(Controller_KhachHang_SoDuDauKy.GetData_SoDuDauKy(ky6).Select("SoDuDauKy_PhaiThu <> 0"));
        }

        [Fact]
        public void TonKho_GivesEachItemsStockInTheWarehouse()
        {
            PhatSinh();
            // BUT: opening 10, in 6 (PN1 5 and NHTL1 1), out 3 (XH1), stock 13; VO has no opening
            // but 2 out through XHTL1, so -2; PN1's VO went to K2 and is not counted here.
            Assert.Equal("BUT|VO Bút|Vở K1|K1 10|0 6|0 3|2 13|-2 26|-4", TonKho(Controller_TonKho.GetTonKhoChung(ky5, CuoiThang5, "K1")));
            // Only VO moved in K2, so BUT, with no opening or movement there, is left out of this
            // report.
            Assert.Equal("VO Vở K2 0 4 0 4 8", TonKho(Controller_TonKho.GetTonKhoChung(ky5, CuoiThang5, "K2")));
        }

        [Fact]
        public void CongNo_GivesEachCustomersNetDebt()
        {
            PhatSinh();
            // KH1: opening 100 - 30 = 70, sales less purchases 200 - 50 = 150, returns 20 - 5 =
            // 15, payments 60 - 10 = 50, closing 155, which is 105 over the limit of 50; KH2 has
            // no activity but still gets a row of zeros.
            Assert.Equal("KH1|KH2 Cô Ba|Chú Tư 70|0 150|0 15|0 50|0 155|0 105|0", CongNo(Controller_CongNo.GetCongNoChung(ky5, CuoiThang5)));
        }

        [Fact]
        public void Ngay_ReportsOpenAtTuNgayAndCountWholeDaysToDenNgay()
        {
            PhatSinh();
            // tuNgay falls at noon, yet XH1 earlier that day counts as movement, so the range
            // opens at the start of tuNgay's day; denNgay at midnight still takes NHTL1 from later
            // that day.
            DateTime tuNgay = new DateTime(2026, 5, 10, 12, 0, 0), denNgay = new DateTime(2026, 5, 12);
            // Opening 15 = 10 + 5 from PN1, in 1 (NHTL1), out 3 (XH1), stock 13; VO's return falls
            // on a later day, so VO drops out.
            Assert.Equal("BUT Bút K1 15 1 3 13 26", TonKho(Controller_TonKho.GetTonKhoChung_Ngay(ky5, tuNgay, denNgay, "K1")));
            // KH1 opens at 70 - 50 = 20, adds the sale of 200 and takes the return of 20; both
            // vouchers fall after denNgay, so the closing is 200, which is 150 above the limit.
            Assert.Equal("KH1|KH2 Cô Ba|Chú Tư 20|0 200|0 20|0 0|0 200|0 150|0", CongNo(Controller_CongNo.GetCongNoChung_Ngay(ky5, tuNgay, denNgay)));
        }

        [Fact]
        public void UnpostedAndCancelledDocumentsAreNotCounted()
        {
            PhatSinh();
            // A slip in status 0 and one in status 2, each far larger than the month's activity,
            // must leave the totals of PhatSinh unchanged, as must the voucher cancelled below.
            TaoPhieu(PTNX.XuatHang, "XH2", new DateTime(2026, 5, 20), 1000, tinhTrang: 0, dong: new[] { ("BUT", "K1", 100.0) });
            TaoPhieu(PTNX.NhapHang, "PN2", new DateTime(2026, 5, 20), 1000, tinhTrang: 2, dong: new[] { ("BUT", "K1", 100.0) });
            int id = TaoPhieuThuChi(PTTC.ThuCongNo, "TCN2", new DateTime(2026, 5, 20), 1000);
            Controller_PhieuThuChi.Update_TinhTrangPhieu(id, Controller_TinhTrangPhieu.STATE_TinhTrangPhieu.Huy);

            Assert.Equal("13|-2", Cot(Controller_TonKho.GetTonKhoChung(ky5, CuoiThang5, "K1"), "SoLuongTon"));
            Assert.Equal("155|0", Cot(Controller_CongNo.GetCongNoChung(ky5, CuoiThang5), "SoDuCuoiKy"));
            // The CaHai ledger applies the same status filter as the summary.
            Controller_CongNo.GetCongNo_ChiTiet("KH1", ky5, Controller_CongNo.KieuCongNo.CaHai, out decimal conNo);
            Assert.Equal(155m, conNo);
        }

        [Fact]
        public void GetCongNo_ChiTiet_RunsTheLedgerOfEachSection()
        {
            PhatSinh();
            DataTable dt = Controller_CongNo.GetCongNo_ChiTiet("KH1", ky5, Controller_CongNo.KieuCongNo.PhaiThu, out decimal conNo);
            // The receivable ledger runs from the opening 100: +200 sale = 300, -20 customer
            // return = 280, -60 receipt = 220; the opening row has no slip number.
            Assert.Equal("|XH1|NHTL1|TCN1 0|200|0|0 0|0|20|60 100|300|280|220 1|1|1|1", Cot(dt, "SoPhieu") + " " + Cot(dt, "TienHang") + " "
                + Cot(dt, "TienTra") + " " + Cot(dt, "ConLai") + " " + Cot(dt, "PhaiThu"));
            Assert.Equal(220m, conNo);
            dt = Controller_CongNo.GetCongNo_ChiTiet("KH1", ky5, Controller_CongNo.KieuCongNo.PhaiTra, out conNo);
            // Payable ledger: 30 opening, +50 purchase = 80, -5 return to them = 75, -10 payment =
            // 65; CaHai nets the two to 220 - 65 = 155.
            Assert.Equal("|PN1|XHTL1|CCN1 30|80|75|65", Cot(dt, "SoPhieu") + " " + Cot(dt, "ConLai"));
            Assert.Equal(65m, conNo);
        }

        [Fact]
        public void GetCongNo_ChiTiet_CaHaiGivesTheSummarysClosingDebt()
        {
            PhatSinh();
            // KH2 gets an opening of 100 and a sale of 50, so both customers have nonzero closings
            // to compare.
            SoDuKhach(ky5, "KH2", 100, 0);
            TaoPhieu(PTNX.XuatHang, "XH2", new DateTime(2026, 5, 20), 50, kh: "KH2");
            DataTable tong = Controller_CongNo.GetCongNoChung(ky5, CuoiThang5);
            Assert.Equal("155|150", Cot(tong, "SoDuCuoiKy"));
            foreach (DataRow dr in tong.Rows)
            {
                // For each customer the CaHai ledger must end at the summary's SoDuCuoiKy.
                Controller_CongNo.GetCongNo_ChiTiet(dr["ID_KhachHang"].ToString(), ky5, Controller_CongNo.KieuCongNo.CaHai, out decimal conNo);
                Assert.Equal(Convert.ToDecimal(dr["SoDuCuoiKy"]), conNo);
            }
        }

        [Fact]
        public void GetCongNo_ChiTiet_CaHaiTakesALastSectionWithoutMovementAtItsOpening()
        {
            SoDuKhach(ky5, "KH2", 100, 20);
            // KH1 has no opening balance and only a purchase, so CaHai gives -30; KH2 has openings
            // but no movement, and CaHai still nets its opening row to 100 - 20 = 80.
            TaoPhieu(PTNX.NhapHang, "PN1", new DateTime(2026, 5, 3), 30);
            Controller_CongNo.GetCongNo_ChiTiet("KH1", ky5, Controller_CongNo.KieuCongNo.CaHai, out decimal conNo);
            Assert.Equal(-30m, conNo);
            Controller_CongNo.GetCongNo_ChiTiet("KH2", ky5, Controller_CongNo.KieuCongNo.CaHai, out conNo);
            Assert.Equal(80m, conNo);
        }

        [Fact]
        public void Update_SoDuDauKy_WritesTheClosingFiguresAsTheNextPeriodsOpening()
        {
            PhatSinh();
            TaoPhieu(PTNX.NhapHang, "PN2", new DateTime(2026, 5, 20), 40, kh: "KH2");
            // A value already stored for ky6 must be replaced, not added to.
            SoDuKho(ky6, "K1", "BUT", 99);
            // Running the carry-forward twice must give the same balances, so each run overwrites
            // rather than accumulates.
            for (int lan = 0; lan < 2; lan++)
            {
                Controller_HangHoa_SoDuDauKy.Update_SoDuDauKy_Tu_TonKho(Controller_TonKho.GetTonKhoChung(ky5, CuoiThang5, "K1"), ky6);
                Controller_KhachHang_SoDuDauKy.Update_SoDuDauKy_Tu_CongNoChung(Controller_CongNo.GetCongNoChung(ky5, CuoiThang5), ky6);
            }

            DataTable dt = Controller_HangHoa_SoDuDauKy.GetData_SoDuDauKy(ky6, "K1");
            Assert.Equal("BUT|VO 13|-2 26|-4", Cot(dt, "ID_HangHoa") + " " + Cot(dt, "SoDuDauKy_TonKho") + " " + Cot(dt, "SoDuDauKy_QuyDoi"));
            dt = Controller_KhachHang_SoDuDauKy.GetData_SoDuDauKy(ky6);
            // A negative closing lands in the payable column: KH2's purchase of 40 gives a closing
            // of -40, stored as PhaiTra 40, while KH1's 155 goes to PhaiThu.
            Assert.Equal("KH1|KH2 155|0 0|40", Cot(dt, "ID_KhachHang") + " " + Cot(dt, "SoDuDauKy_PhaiThu") + " " + Cot(dt, "SoDuDauKy_PhaiTra"));
        }

        [Fact]
        public void KetChuyenKyLamViec_ReplacesTheNextPeriodsOpeningBalances()
        {
            PhatSinh();
            // BUT has no stock in K2, so this stray ky6 row must be gone after the carry-forward.
            SoDuKho(ky6, "K2", "BUT", 99);
            Controller_KyLamViec.KetChuyenKyLamViec();
            TaoPhieu(PTNX.XuatHang, "XH2", new DateTime(2026, 5, 20), 10, dong: new[] { ("BUT", "K1", 1.0) });
            // The second run sees XH2 and must replace the first run's figures: BUT drops from 13
            // to 12 and KH1 rises from 155 to 165.
            Controller_KyLamViec.KetChuyenKyLamViec();

            DataTable dt = DBcommon.GetDataTable_SQL("SELECT * FROM tbHangHoa_SoDuDauKy WHERE ID_KyLamViec = @ky6 ORDER BY ID_Kho, ID_HangHoa", new { ky6 });
            // Sorted by warehouse, then item: K1 BUT 12, K1 VO -2, K2 VO 4, each converted figure
            // twice the quantity; the 99 entered for BUT in K2 is gone.
            Assert.Equal("K1|K1|K2 BUT|VO|VO 12|-2|4 24|-4|8", Cot(dt, "ID_Kho") + " " + Cot(dt, "ID_HangHoa") + " " + Cot(dt, "SoDuDauKy_TonKho") + " "
                + Cot(dt, "SoDuDauKy_QuyDoi"));
            dt = DBcommon.GetDataTable_SQL("SELECT * FROM tbKhachHang_SoDuDauKy WHERE ID_KyLamViec = @ky6 ORDER BY ID_KhachHang", new { ky6 });
            Assert.Equal("KH1|KH2 165|0 0|0", Cot(dt, "ID_KhachHang") + " " + Cot(dt, "SoDuDauKy_PhaiThu") + " " + Cot(dt, "SoDuDauKy_PhaiTra"));

            // Moves the open flag from ky5 to ky6; with no period after ky6, the carry-forward
            // must leave every stored opening balance as it was.
            DataTable ky = Doc("SELECT * FROM tbKyLamViec ORDER BY ID_KyLamViec");
            ky.Rows[0]["DangLamViec"] = false;
            ky.Rows[1]["DangLamViec"] = true;
            Controller_KyLamViec.doSAVE(ky);
            string truoc = Cot(Doc("SELECT * FROM tbHangHoa_SoDuDauKy ORDER BY 1"), "SoDuDauKy_TonKho");
            Controller_KyLamViec.KetChuyenKyLamViec();
            Assert.Equal(truoc, Cot(Doc("SELECT * FROM tbHangHoa_SoDuDauKy ORDER BY 1"), "SoDuDauKy_TonKho"));
        }
    }
}
