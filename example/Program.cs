/*
 * Drives the library as a caller would, against its database. Each catalogue gets one row through
 * its controller's check and save, and a working period is added if none exists. Then the period's
 * opening stock is entered, and a sale slip with two lines is saved, posted and given a receipt
 * voucher. Last, stock and debt reports are printed. DongMoi builds every new grid row and Luu
 * runs check-then-save for one catalogue. The steps must stay in order, since later rows use codes
 * and keys stored by earlier ones.
 */
using System;
using System.Data;
using System.Reflection;
using Library;
using Library.Controller;
using PTNX = Library.Controller.Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT;

namespace Example
{
    /// <summary>
    /// Uses the library as its callers do: a catalogue is a grid (a DataTable read from the
    /// database) that the user edits; the controller checks it (doCHECK), then saves its changes
    /// (doSAVE). A second run finds the codes taken and says so.
    /// </summary>
    class Program
    {
        /// <summary>
        /// Fills every column with a filler first: an empty string, DBNull for DateTime, and the
        /// zero default of any other type, so a bool Hidden gets false. Then each property of
        /// giaTri goes to the column of the same name; a property with no such column makes the
        /// indexer throw. The row is added to dt before it is returned.
        /// </summary>
        static DataRow DongMoi(DataTable dt, object giaTri)
        {
            DataRow dr = dt.NewRow();
            foreach (DataColumn c in dt.Columns)
                dr[c] = c.DataType == typeof(string) ? "" : c.DataType == typeof(DateTime) ? DBNull.Value : Activator.CreateInstance(c.DataType);
            foreach (PropertyInfo p in giaTri.GetType().GetProperties())
                dr[p.Name] = p.GetValue(giaTri);
            dt.Rows.Add(dr);
            return dr;
        }

        /// <summary>
        /// doCHECK reports a failed check by throwing, so doSAVE runs only after it returns, and
        /// its result picks the printed word. An exception from either is printed with the table
        /// name, and Main goes on to the next table.
        /// </summary>
        static void Luu(string bang, Action<DataTable> doCHECK, Func<DataTable, bool> doSAVE, object giaTri)
        {
            DataTable dt = DBcommon.GetDataTable_SQL("SELECT * FROM " + bang);
            DongMoi(dt, giaTri);
            try
            {
                doCHECK(dt);
                Console.WriteLine(bang + ": " + (doSAVE(dt) ? "đã lưu" : "không có thay đổi"));
            }
            catch (Exception ex)
            {
                Console.WriteLine(bang + ": " + ex.Message);
            }
        }

        static void Main()
        {
            DateTime homNay = DateTime.Today;
            // The period ends one month after this day less a day, so in a 30-day month it runs
            // from day 1 to day 30.
            DateTime dauThang = new DateTime(homNay.Year, homNay.Month, 1);

            // Units and groups go first because the item below names them by CAI and VPP.
            Luu("tbDVT", Controller_DVT.doCHECK, Controller_DVT.doSAVE, new { ID_DVT = "CAI", TenDVT = "Cái" });
            Luu("tbNhomHang", Controller_NhomHang.doCHECK, Controller_NhomHang.doSAVE, new { ID_NhomHang = "VPP", TenNhomHang = "Văn phòng phẩm" });
            Luu("tbHangHoa", Controller_HangHoa.doCHECK, Controller_HangHoa.doSAVE, new { ID_HangHoa = "BUT", TenHang = "Bút bi", ID_DVT = "CAI",
                ID_DVT_QuyDoi = "CAI", QuyCach = "Hộp 20 cái", ID_NhomHang = "VPP", DonGiaBan = 5000.0, DonGiaMua = 4000.0, ThueVAT = 10 });
            Luu("tbDanhMucKho", Controller_DanhMucKho.doCHECK, Controller_DanhMucKho.doSAVE, new { STT = 1, ID_Kho = "K1", TenKho = "Kho chính",
                HoTenThuKho = "Nguyễn Thị Lan" });
            Luu("tbKhachHang", Controller_KhachHang.doCHECK, Controller_KhachHang.doSAVE, new { ID_KhachHang = "KH1", TenKhachHang = "Cửa hàng Minh An",
                DiaChi = "12 Hàng Bài, Hà Nội", DienThoai = "0912 345 678", GioiHanCongNo = 1000000.0 });
            // An ID of 0 is taken as no period yet, so the period is added only on a run that
            // finds none.
            if (Controller_KyLamViec.Get_KyLamViec().ID_KyLamViec == 0)
                Luu("tbKyLamViec", Controller_KyLamViec.doCHECK, Controller_KyLamViec.doSAVE, new { TenKyLamViec = "Tháng " + homNay.Month,
                    NgayBatDau = dauThang, NgayKetThuc = dauThang.AddMonths(1).AddDays(-1), DangLamViec = true });

            Library.Business.Cls_KyLamViec ky = Controller_KyLamViec.Get_KyLamViec();
            Console.WriteLine("Kỳ làm việc: " + ky.TenKyLamViec + ", ký hiệu phiếu " + ky.KyHieuPhieu);
            foreach (DataRow dr in DBcommon.GetDataTable_SQL("SELECT ID_HangHoa, TenHang, DonGiaBan FROM tbHangHoa ORDER BY ID_HangHoa").Rows)
                Console.WriteLine("Hàng hóa: " + dr["ID_HangHoa"] + " - " + dr["TenHang"] + " - giá bán " + dr["DonGiaBan"]);

            // The opening stock of the period: 100 BUT in K1, entered once in its balance grid.
            DataTable dtSoDu = Controller_HangHoa_SoDuDauKy.GetData_SoDuDauKy(ky.ID_KyLamViec, "K1");
            // Only BUT rows still at zero are set, so a later run keeps an entered balance. Both
            // columns get 100 because the item's unit and converted unit are both CAI.
            foreach (DataRow dr in dtSoDu.Select("ID_HangHoa = 'BUT' AND SoDuDauKy_TonKho = 0"))
            {
                dr["SoDuDauKy_TonKho"] = 100.0;
                dr["SoDuDauKy_QuyDoi"] = 100.0;
            }
            Controller_HangHoa_SoDuDauKy.doSAVE(dtSoDu);

            // A sale to KH1: the slip grid, then the grid of its two lines; the slip is posted and
            // its receipt voucher made.
            string soPhieu = Controller_PhieuNhapXuatHang.GetSoPhieuNew(PTNX.XuatHang, ky.KyHieuPhieu, ky.NgayBatDau, ky.NgayKetThuc);
            DataTable dtPhieu = DBcommon.GetDataTable_SQL("SELECT * FROM tbPhieuNhapXuatHang WHERE FALSE");
            // ThanhTien 145000 is 20 × 5000 plus 10 × 4500 from the lines below. TongCong adds 10%
            // VAT, 14500, for 159500. Paying 100000 leaves 59500 owed under KieuCongNo CongNo.
            DongMoi(dtPhieu, new { SoPhieu = soPhieu, ID_KhachHang = "KH1", TenKhachHang = "Cửa hàng Minh An", UserName = "lan", NgayLapPhieu = DateTime.Now,
                ThueVAT = 10.0, ThanhTien = 145000.0, TongCong = 159500.0, SoTienThanhToan = 100000.0,
                KieuCongNo = (int)Controller_PhieuNhapXuatHang.KIEU_CONG_NO.CongNo, PhuongThucNhapXuat = (int)PTNX.XuatHang });
            Controller_PhieuNhapXuatHang.doCHECK(dtPhieu);
            Controller_PhieuNhapXuatHang.doSAVE(dtPhieu);
            // The database gives the slip's key, so it is read back by the slip number; the lines
            // below are saved under it.
            int idPhieu = Convert.ToInt32(DBcommon.GetDataTable_SQL("SELECT ID_PhieuNhapXuatHang FROM tbPhieuNhapXuatHang WHERE SoPhieu = @soPhieu",
                new { soPhieu }).Rows[0][0]);
            DataTable dtDong = Controller_PhieuNhapXuatHangChiTiet.Get_Data_Grd(-1);
            // DBNull leaves the line key to the database.
            DongMoi(dtDong, new { ID_PhieuNhapXuatHangChiTiet = DBNull.Value, ID_HangHoa = "BUT", ID_Kho = "K1", SoLuong = 20.0, ID_DVT = "CAI",
                SoLuong_QuyDoi = 20.0, ID_DVT_QuyDoi = "CAI", DonGia = 5000.0, ThanhTien = 100000.0 });
            DongMoi(dtDong, new { ID_PhieuNhapXuatHangChiTiet = DBNull.Value, ID_HangHoa = "BUT", ID_Kho = "K1", SoLuong = 10.0, ID_DVT = "CAI",
                SoLuong_QuyDoi = 10.0, ID_DVT_QuyDoi = "CAI", DonGia = 4500.0, ThanhTien = 45000.0, GhiChu = "giá sỉ" });
            Controller_PhieuNhapXuatHangChiTiet.doSAVE_PhieuNhapXuatHangChiTiet(dtDong, idPhieu);
            Controller_PhieuNhapXuatHang.Update_TinhTrangPhieu(idPhieu, Controller_TinhTrangPhieu.STATE_TinhTrangPhieu.DaGhiSo);
            new TaoPhieuThuChiTuDong { ID_PhieuNhapXuatHang = idPhieu, UserName = "lan", KyLamViec = ky, PhuongThucNhapXuat = PTNX.XuatHang }.Create();
            DataRow drPhieuThu = DBcommon.GetDataTable_SQL("SELECT SoPhieu, SoTien FROM tbPhieuThuChi WHERE ID_PhieuNhapXuatHang = @idPhieu", new { idPhieu }).Rows[0];
            Console.WriteLine(Controller_PhieuNhapXuatHang.GetTitle_PHIEU(PTNX.XuatHang) + " " + soPhieu + ": "
                + Controller_PhieuNhapXuatHangChiTiet.Get_Data_Grd(idPhieu).Rows.Count + " dòng, "
                + Controller_PhieuNhapXuatHang.Get_TinhTrangPhieu(idPhieu) + "; phiếu thu " + drPhieuThu["SoPhieu"] + ": " + drPhieuThu["SoTien"]);

            foreach (DataRow dr in Controller_TonKho.GetTonKhoChung(ky.ID_KyLamViec, DateTime.Today, "K1").Rows)
                Console.WriteLine("Tồn kho K1: " + dr["TenHang"] + ": đầu kỳ " + dr["SoDuDauKy"] + ", nhập " + dr["SoLuongNhap"] + ", xuất "
                    + dr["SoLuongXuat"] + ", tồn " + dr["SoLuongTon"]);
            foreach (DataRow dr in Controller_CongNo.GetCongNoChung(ky.ID_KyLamViec, DateTime.Today).Rows)
                Console.WriteLine("Công nợ: " + dr["TenKhachHang"] + ": đầu kỳ " + dr["SoDuDauKy"] + ", phát sinh " + dr["PhatSinhTang"] + ", trả hàng "
                    + dr["TraHang"] + ", trả nợ " + dr["TraCongNo"] + ", cuối kỳ " + dr["SoDuCuoiKy"] + ", vượt hạn mức " + dr["TienVuotHanMuc"]);
        }
    }
}
