/*
 * Tests for the catalog controllers, the working year and the working periods. Most go through
 * LuuDanhMuc, which drives a controller's doCHECK and doSAVE the way a grid screen does. The
 * table-driven tests at the end check rules every catalog shares: a duplicate code is refused
 * before anything is written, an edited code moves the stored row, a save with no changes gives
 * false, and a deleted row is found by the key it was read with.
 */
using System;
using System.Data;
using Library.Controller;
using Xunit;

namespace Library.Tests
{
    public class DanhMucTests : CoSoDuLieu
    {
        /// <summary>
        /// Adds two rows to the grid of a table, checks and saves them; then, in the grid read back,
        /// sets `cot` of the first of them to `giaTriMoi`, deletes the second and saves again.
        /// Gives the table read back after that.
        /// </summary>
        static DataTable LuuDanhMuc(string bang, Action<DataTable> doCHECK, Func<DataTable, bool> doSAVE,
            object dong1, object dong2, string cot, object giaTriMoi)
        {
            // Reading the whole table gives a grid with its columns, to which new rows are added
            // as a user would.
            DataTable dt = Doc("SELECT * FROM " + bang);
            Them(dt, dong1);
            Them(dt, dong2);
            doCHECK(dt);
            Assert.True(doSAVE(dt));
            // Sorting by the first column puts the two new rows last, even in tbTinhTrangPhieu,
            // whose seeded codes 0 to 2 sort ahead of 3 and 4.
            dt = Doc("SELECT * FROM " + bang + " ORDER BY 1");
            // The second-to-last row, the first one added, is edited; the last, the second one
            // added, is deleted.
            dt.Rows[dt.Rows.Count - 2][cot] = giaTriMoi;
            dt.Rows[dt.Rows.Count - 1].Delete();
            // doCHECK runs again before the second save, as it would for an edited grid.
            doCHECK(dt);
            Assert.True(doSAVE(dt));
            return Doc("SELECT * FROM " + bang + " ORDER BY 1");
        }

        [Fact]
        public void DVT_SavesTheGrid()
        {
            DataTable dt = LuuDanhMuc("tbDVT", Controller_DVT.doCHECK, Controller_DVT.doSAVE,
                new { ID_DVT = "CAI", TenDVT = "Cái" }, new { ID_DVT = "HOP", TenDVT = "Hộp" }, "TenDVT", "Chiếc");
            // HOP was deleted, so only CAI remains, under its new name.
            Assert.Equal("CAI Chiếc", Cot(dt, "ID_DVT") + " " + Cot(dt, "TenDVT"));
        }

        [Fact]
        public void ChiPhi_SavesTheGrid()
        {
            DataTable dt = LuuDanhMuc("tbChiPhi", Controller_ChiPhi.doCHECK, Controller_ChiPhi.doSAVE,
                new { ID_ChiPhi = "BX", TenChiPhi = "Bốc xếp" }, new { ID_ChiPhi = "VC", TenChiPhi = "Vận chuyển" }, "LoaiTangGiamChiPhi", true);
            // The flag edited on the kept row reads back as True.
            Assert.Equal("BX Bốc xếp True", Cot(dt, "ID_ChiPhi") + " " + Cot(dt, "TenChiPhi") + " " + Cot(dt, "LoaiTangGiamChiPhi"));
        }

        [Fact]
        public void DanhMucKho_SavesTheGrid()
        {
            DataTable dt = LuuDanhMuc("tbDanhMucKho", Controller_DanhMucKho.doCHECK, Controller_DanhMucKho.doSAVE,
                new { STT = 1, ID_Kho = "K1", TenKho = "Kho chính" }, new { STT = 2, ID_Kho = "K2", TenKho = "Kho phụ" }, "HoTenThuKho", "Lan");
            Assert.Equal("K1 Kho chính Lan", Cot(dt, "ID_Kho") + " " + Cot(dt, "TenKho") + " " + Cot(dt, "HoTenThuKho"));
        }

        [Fact]
        public void DoiTuong_SavesTheGrid()
        {
            DataTable dt = LuuDanhMuc("tbDoiTuong", Controller_DoiTuong.doCHECK, Controller_DoiTuong.doSAVE,
                new { ID_DoiTuong = "KH", TenDoiTuong = "Khách hàng" }, new { ID_DoiTuong = "NCC", TenDoiTuong = "Nhà cung cấp" }, "GhiChu", "bán lẻ");
            Assert.Equal("KH Khách hàng bán lẻ", Cot(dt, "ID_DoiTuong") + " " + Cot(dt, "TenDoiTuong") + " " + Cot(dt, "GhiChu"));
        }

        [Fact]
        public void HangHoa_SavesTheGridAndDeletesById()
        {
            DataTable dt = LuuDanhMuc("tbHangHoa", Controller_HangHoa.doCHECK, Controller_HangHoa.doSAVE,
                new { ID_HangHoa = "7", TenHang = "Bút", ID_DVT = "CAI", DonGiaBan = 5000.0, ThueVAT = 10 },
                new { ID_HangHoa = "8", TenHang = "Vở" }, "DonGiaBan", 6000.0);
            Assert.Equal("7 Bút CAI 6000 10", Cot(dt, "ID_HangHoa") + " " + Cot(dt, "TenHang") + " " + Cot(dt, "ID_DVT") + " "
                + Cot(dt, "DonGiaBan") + " " + Cot(dt, "ThueVAT"));
            // Delete takes the code as an int; 7 removes the row whose text code is "7", the only
            // one left.
            Assert.True(Controller_HangHoa.Delete(7));
            Assert.Empty(Doc("SELECT * FROM tbHangHoa").Rows);
        }

        [Fact]
        public void KhachHang_SavesTheGrid()
        {
            DataTable dt = LuuDanhMuc("tbKhachHang", Controller_KhachHang.doCHECK, Controller_KhachHang.doSAVE,
                new { ID_KhachHang = "KH1", TenKhachHang = "Cô Ba", ID_DoiTuong = "KH" }, new { ID_KhachHang = "KH2", TenKhachHang = "Chú Tư" },
                "GioiHanCongNo", 1000000.0);
            Assert.Equal("KH1 Cô Ba KH 1000000", Cot(dt, "ID_KhachHang") + " " + Cot(dt, "TenKhachHang") + " " + Cot(dt, "ID_DoiTuong") + " "
                + Cot(dt, "GioiHanCongNo"));
        }

        [Fact]
        public void KyHanThanhToan_SavesTheGrid()
        {
            DataTable dt = LuuDanhMuc("tbKyHanThanhToan", Controller_KyHanThanhToan.doCHECK, Controller_KyHanThanhToan.doSAVE,
                new { ID_KyHanThanhToan = "N30", MoTaKyHanThanhToan = "30 ngày", SoNgayKyHanThanhToan = 30 },
                new { ID_KyHanThanhToan = "N60", MoTaKyHanThanhToan = "60 ngày", SoNgayKyHanThanhToan = 60 }, "SoNgayKyHanThanhToan", 45);
            Assert.Equal("N30 45", Cot(dt, "ID_KyHanThanhToan") + " " + Cot(dt, "SoNgayKyHanThanhToan"));
        }

        [Fact]
        public void NhomHang_SavesTheGridAndAFailedSaveCarriesTheCause()
        {
            DataTable dt = LuuDanhMuc("tbNhomHang", Controller_NhomHang.doCHECK, Controller_NhomHang.doSAVE,
                new { ID_NhomHang = "TP", TenNhomHang = "Thực phẩm" }, new { ID_NhomHang = "VPP", TenNhomHang = "Văn phòng phẩm" }, "Hidden", true);
            Assert.Equal("TP True", Cot(dt, "ID_NhomHang") + " " + Cot(dt, "Hidden"));

            // Re-adding TP to the read-back grid breaks the primary key, and doSAVE throws a plain
            // Exception carrying the database's constraint name instead of returning false.
            Them(dt, new { ID_NhomHang = "TP", TenNhomHang = "Trùng" });
            Exception ex = Assert.Throws<Exception>(() => Controller_NhomHang.doSAVE(dt));
            Assert.Contains("tbnhomhang_pkey", ex.Message);
        }

        [Fact]
        public void PhuongThucThanhToan_SavesTheGrid()
        {
            DataTable dt = LuuDanhMuc("tbPhuongThucThanhToan", Controller_PhuongThucThanhToan.doCHECK, Controller_PhuongThucThanhToan.doSAVE,
                new { ID_PhuongThucThanhToan = "CK", TenPhuongThucThanhToan = "Chuyển khoản" },
                new { ID_PhuongThucThanhToan = "TM", TenPhuongThucThanhToan = "Tiền mặt" }, "TenPhuongThucThanhToan", "Chuyển khoản NH");
            Assert.Equal("CK", Cot(dt, "ID_PhuongThucThanhToan"));
            Assert.Equal("Chuyển khoản NH", Cot(dt, "TenPhuongThucThanhToan"));
        }

        [Fact]
        public void TinhTrangPhieu_SavesTheGridBesideTheSeededStatuses()
        {
            DataTable dt = LuuDanhMuc("tbTinhTrangPhieu", Controller_TinhTrangPhieu.doCHECK, Controller_TinhTrangPhieu.doSAVE,
                new { TinhTrangPhieu = 3, MoTaTinhTrangPhieu = "Chờ" }, new { TinhTrangPhieu = 4, MoTaTinhTrangPhieu = "Khóa" }, "MoTaTinhTrangPhieu", "Chờ duyệt");
            // The seeded statuses 0 to 2 must survive beside the grid's rows; 3 is renamed and 4
            // deleted.
            Assert.Equal("0|1|2|3", Cot(dt, "TinhTrangPhieu"));
            Assert.Equal("Đang duyệt|Đã ghi sổ|Hủy|Chờ duyệt", Cot(dt, "MoTaTinhTrangPhieu"));
        }

        [Fact]
        public void LyDoThuChi_SavesTheGridAndListsReasonsByFlag()
        {
            DataTable dt = LuuDanhMuc("tbLyDoThuChi", Controller_LyDoThuChi.doCHECK, Controller_LyDoThuChi.doSAVE,
                new { MoTaPhieuThuChi = "Thu tiền hàng", PhieuThu = true }, new { MoTaPhieuThuChi = "Tạm ứng", PhieuThu = true }, "MoTaPhieuThuChi", "Thu nợ");
            // Adds a payment reason to the read-back grid, so each list below has exactly one
            // entry.
            Them(dt, new { MoTaPhieuThuChi = "Trả tiền hàng", PhieuThu = false });
            Assert.True(Controller_LyDoThuChi.doSAVE(dt));

            // GetPhieuThu lists only reasons with PhieuThu true, and GetPhieuChi only those with
            // false.
            Assert.Equal("Thu nợ", Cot(Controller_LyDoThuChi.GetPhieuThu(), "MoTaPhieuThuChi"));
            Assert.Equal("Trả tiền hàng", Cot(Controller_LyDoThuChi.GetPhieuChi(), "MoTaPhieuThuChi"));
        }

        [Fact]
        public void LyDoThuChi_CongNo_SavesTheGrid()
        {
            DataTable dt = LuuDanhMuc("tbLyDoThuChi_CongNo", Controller_LyDoThuChi_CongNo.doCHECK, Controller_LyDoThuChi_CongNo.doSAVE,
                new { MoTaLyDoThuChi_CongNo = "Thu nợ cũ", ID_LyDoThuChi = 1 }, new { MoTaLyDoThuChi_CongNo = "Trả trước", ID_LyDoThuChi = 1 },
                "ID_LyDoThuChi", 2);
            Assert.Equal("Thu nợ cũ 2", Cot(dt, "MoTaLyDoThuChi_CongNo") + " " + Cot(dt, "ID_LyDoThuChi"));
        }

        [Fact]
        public void CauHinh_WorkingYearIsCreatedReadAndChanged()
        {
            // Reading the working year first creates row ID 1 holding the current year.
            Assert.Equal(DateTime.Now.Year, Controller_CauHinh.GetNamLamViec());
            Assert.Equal("Năm làm việc " + DateTime.Now.Year, Cot(Doc("SELECT * FROM tbCauHinh WHERE ID = 1"), "ThamSo") + " "
                + Cot(Doc("SELECT * FROM tbCauHinh"), "GiaTri"));

            Assert.True(Controller_CauHinh.CapNhatGiaTri(1, "2030"));
            Assert.Equal(2030, Controller_CauHinh.GetNamLamViec());
            // Updating an ID that does not exist gives false and adds no row.
            Assert.False(Controller_CauHinh.CapNhatGiaTri(2, "2031"));
            Assert.Single(Doc("SELECT * FROM tbCauHinh").Rows);
        }

        [Fact]
        public void KyLamViec_SavesPeriodsAndGivesTheOpenOne()
        {
            DataTable dt = Doc("SELECT * FROM tbKyLamViec");
            Them(dt, new { TenKyLamViec = "Kỳ 4", NgayBatDau = new DateTime(2026, 4, 1), NgayKetThuc = new DateTime(2026, 4, 30) });
            Them(dt, new { TenKyLamViec = "Kỳ 5", NgayBatDau = NgayBatDau, NgayKetThuc = new DateTime(2026, 5, 31) });
            Controller_KyLamViec.doCHECK(dt);
            Assert.True(Controller_KyLamViec.doSAVE(dt));
            dt = Doc("SELECT * FROM tbKyLamViec ORDER BY ID_KyLamViec");
            // Only the second period is marked open, and Get_KyLamViec gives that one.
            dt.Rows[1]["DangLamViec"] = true;
            Assert.True(Controller_KyLamViec.doSAVE(dt));

            Library.Business.Cls_KyLamViec ky = Controller_KyLamViec.Get_KyLamViec();
            Assert.Equal(Convert.ToInt32(dt.Rows[1]["ID_KyLamViec"]), ky.ID_KyLamViec);
            // The name gains the start and end dates in day/month/year form, and KyHieuPhieu is T
            // followed by the two-digit month.
            Assert.Equal("Kỳ 5 (từ 01/05/2026 đến 31/05/2026)", ky.TenKyLamViec);
            Assert.Equal("T05", ky.KyHieuPhieu);
        }

        [Fact]
        public void DuplicateCodeIsRefusedBeforeAnythingIsWritten()
        {
            // Each entry names a table, its key column, the key description used in the duplicate
            // message, and that controller's check.
            var luat = new (string bang, string khoa, string tenKhoa, Action<DataTable> doCHECK)[]
            {
                ("tbDVT", "ID_DVT", Controller_DVT.str_Key_Description, Controller_DVT.doCHECK),
                ("tbChiPhi", "ID_ChiPhi", Controller_ChiPhi.str_Key_Description, Controller_ChiPhi.doCHECK),
                ("tbDanhMucKho", "ID_Kho", Controller_DanhMucKho.str_Key_Description, Controller_DanhMucKho.doCHECK),
                ("tbDoiTuong", "ID_DoiTuong", Controller_DoiTuong.str_Key_Description, Controller_DoiTuong.doCHECK),
                ("tbHangHoa", "ID_HangHoa", Controller_HangHoa.str_Key_Description, Controller_HangHoa.doCHECK),
                ("tbKhachHang", "ID_KhachHang", Controller_KhachHang.str_Key_Description, Controller_KhachHang.doCHECK),
                ("tbKyHanThanhToan", "ID_KyHanThanhToan", Controller_KyHanThanhToan.str_Key_Description, Controller_KyHanThanhToan.doCHECK),
                ("tbNhomHang", "ID_NhomHang", Controller_NhomHang.str_Key_Description, Controller_NhomHang.doCHECK),
                ("tbPhuongThucThanhToan", "ID_PhuongThucThanhToan", Controller_PhuongThucThanhToan.str_Key_Description, Controller_PhuongThucThanhToan.doCHECK),
            };
            foreach (var l in luat)
            {
                // Stores codes A and C straight in the table, bypassing the controllers.
                DBcommon.ExecuteSQL("INSERT INTO " + l.bang + " (" + l.khoa + ") VALUES (@ma), (@xoa)", new { ma = "A", xoa = "C" });
                DataTable dt = Doc("SELECT * FROM " + l.bang + " ORDER BY 1");
                // C is deleted in the grid but still stored; B is new, and A repeats a stored
                // code.
                dt.Rows[1].Delete();
                Them(dt, new { })[l.khoa] = "B";
                Them(dt, new { })[l.khoa] = "A";
                // doCHECK throws on A with the message from ThongBaoNhapBiTrung, and the table
                // still holds A and C, so nothing was written.
                Exception ex = Assert.Throws<Exception>(() => l.doCHECK(dt));
                Assert.Equal(Controller_Common.ThongBaoNhapBiTrung(l.tenKhoa, "A"), ex.Message);
                Assert.Equal("A|C", Cot(Doc("SELECT * FROM " + l.bang + " ORDER BY 1"), l.khoa));
            }
        }

        [Fact]
        public void EditedCodeMovesTheStoredRow()
        {
            var luat = new (string bang, string khoa, object cu, object moi, Func<DataTable, bool> doSAVE)[]
            {
                ("tbDVT", "ID_DVT", "A", "B", Controller_DVT.doSAVE), ("tbChiPhi", "ID_ChiPhi", "A", "B", Controller_ChiPhi.doSAVE),
                ("tbDanhMucKho", "ID_Kho", "A", "B", Controller_DanhMucKho.doSAVE), ("tbDoiTuong", "ID_DoiTuong", "A", "B", Controller_DoiTuong.doSAVE),
                ("tbHangHoa", "ID_HangHoa", "A", "B", Controller_HangHoa.doSAVE), ("tbKhachHang", "ID_KhachHang", "A", "B", Controller_KhachHang.doSAVE),
                ("tbKyHanThanhToan", "ID_KyHanThanhToan", "A", "B", Controller_KyHanThanhToan.doSAVE),
                ("tbNhomHang", "ID_NhomHang", "A", "B", Controller_NhomHang.doSAVE),
                ("tbPhuongThucThanhToan", "ID_PhuongThucThanhToan", "A", "B", Controller_PhuongThucThanhToan.doSAVE),
                ("tbTinhTrangPhieu", "TinhTrangPhieu", 5, 6, Controller_TinhTrangPhieu.doSAVE),
            };
            foreach (var l in luat)
            {
                DataTable dt = Doc("SELECT * FROM " + l.bang);
                // Them returns the new row, so only the key column is set and the other columns
                // keep their defaults.
                Them(dt, new { })[l.khoa] = l.cu;
                Assert.True(l.doSAVE(dt));
                dt = Doc("SELECT * FROM " + l.bang + " ORDER BY 1");
                // Changing the key of the stored row must update it in place.
                dt.Rows[dt.Rows.Count - 1][l.khoa] = l.moi;
                Assert.True(l.doSAVE(dt));
                Assert.EndsWith(l.moi.ToString(), Cot(Doc("SELECT * FROM " + l.bang + " ORDER BY 1"), l.khoa));
                // The count matches the grid read before the save, so the edit did not insert a
                // second row.
                Assert.Equal(dt.Rows.Count, Doc("SELECT * FROM " + l.bang).Rows.Count);
            }
        }

        [Fact]
        public void SaveWithoutChangesGivesFalse()
        {
            Func<DataTable, bool>[] doSAVE =
            {
                Controller_DVT.doSAVE, Controller_ChiPhi.doSAVE, Controller_DanhMucKho.doSAVE, Controller_DoiTuong.doSAVE, Controller_HangHoa.doSAVE,
                Controller_KhachHang.doSAVE, Controller_KyHanThanhToan.doSAVE, Controller_NhomHang.doSAVE, Controller_PhuongThucThanhToan.doSAVE,
                Controller_TinhTrangPhieu.doSAVE, Controller_LyDoThuChi.doSAVE, Controller_LyDoThuChi_CongNo.doSAVE, Controller_KyLamViec.doSAVE,
            };
            foreach (Func<DataTable, bool> save in doSAVE)
                Assert.False(save(Doc("SELECT * FROM tbTinhTrangPhieu")));
        }

        [Fact]
        public void DeletedRowIsFoundByItsOriginalKey()
        {
            DataTable dt = Doc("SELECT * FROM tbDVT");
            Them(dt, new { ID_DVT = "CAI", TenDVT = "Cái" });
            Them(dt, new { ID_DVT = "HOP", TenDVT = "Hộp" });
            Controller_DVT.doSAVE(dt);
            dt = Doc("SELECT * FROM tbDVT ORDER BY ID_DVT");
            // The key is edited before the row is deleted; the save removes CAI, the key as read,
            // and leaves HOP.
            dt.Rows[0]["ID_DVT"] = "HOP";
            dt.Rows[0].Delete();
            Assert.True(Controller_DVT.doSAVE(dt));
            Assert.Equal("HOP", Cot(Doc("SELECT * FROM tbDVT"), "ID_DVT"));
        }
    }
}
