using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Library;
using Library.Controller;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Library.Tests
{
    /// <summary>
    /// Each test starts on a fresh copy of the schema in the test database (BANHANG_TEST_DB, by
    /// default banhang_test on this machine, made by db/start) and edits grids as a caller does.
    /// </summary>
    public abstract class CoSoDuLieu
    {
        protected static readonly DateTime NgayBatDau = new DateTime(2026, 5, 1);

        protected CoSoDuLieu()
        {
            Environment.SetEnvironmentVariable(DBcommon.str_TenThietLap, Environment.GetEnvironmentVariable("BANHANG_TEST_DB")
                ?? "Host=localhost;Username=banhang;Password=banhang;Database=banhang_test");
            DBcommon.ExecuteSQL("SET client_min_messages = warning; DROP SCHEMA public CASCADE; CREATE SCHEMA public;"
                + File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "src", "schema.sql")), null);
        }

        protected static DataTable Doc(string sql)
        {
            return DBcommon.GetDataTable_SQL(sql);
        }

        /// <summary>
        /// The values of one column, joined by '|'.
        /// </summary>
        protected static string Cot(DataTable dt, string cot)
        {
            return string.Join("|", dt.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[cot])));
        }

        /// <summary>
        /// Adds a grid row: the values given, and empty ones (0, "", false, NgayBatDau) elsewhere.
        /// </summary>
        protected static DataRow Them(DataTable dt, object giaTri)
        {
            DataRow dr = dt.NewRow();
            foreach (DataColumn c in dt.Columns)
                dr[c] = c.DataType == typeof(string) ? "" : c.DataType == typeof(DateTime) ? NgayBatDau : Activator.CreateInstance(c.DataType);
            foreach (PropertyInfo p in giaTri.GetType().GetProperties())
                dr[p.Name] = p.GetValue(giaTri);
            dt.Rows.Add(dr);
            return dr;
        }

        protected static int MaMoiNhat(string bang, string khoa)
        {
            return Convert.ToInt32(DBcommon.ExecuteSQL("SELECT MAX(" + khoa + ") FROM " + bang, null));
        }

        protected static int TaoKy(DateTime ngayBatDau, DateTime ngayKetThuc, bool dangLamViec)
        {
            DataTable dt = Doc("SELECT * FROM tbKyLamViec");
            Them(dt, new { TenKyLamViec = "Kỳ " + ngayBatDau.Month, NgayBatDau = ngayBatDau, NgayKetThuc = ngayKetThuc, DangLamViec = dangLamViec });
            Assert.True(Controller_KyLamViec.doSAVE(dt));
            return MaMoiNhat("tbKyLamViec", "ID_KyLamViec");
        }

        /// <summary>
        /// Saves a slip of customer `kh` (a debt slip, posted unless told) through the slip grid,
        /// then its lines (goods, warehouse, quantity; the converted quantity twice that) through
        /// the line grid. Gives the slip's key.
        /// </summary>
        protected static int TaoPhieu(Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT ptnx, string soPhieu, DateTime ngay, double tongCong,
            double thanhToan = 0, int tinhTrang = 1, string kh = "KH1", (string hang, string kho, double soLuong)[] dong = null)
        {
            DataTable dt = Doc("SELECT * FROM tbPhieuNhapXuatHang WHERE FALSE");
            Them(dt, new { SoPhieu = soPhieu, ID_KhachHang = kh, TenKhachHang = "Cô Ba", DienThoai = "0912", NgayLapPhieu = ngay, TongCong = tongCong,
                SoTienThanhToan = thanhToan, KieuCongNo = (int)Controller_PhieuNhapXuatHang.KIEU_CONG_NO.CongNo, PhuongThucNhapXuat = (int)ptnx,
                TinhTrangPhieu = tinhTrang });
            Assert.True(Controller_PhieuNhapXuatHang.doSAVE(dt));
            int id = MaMoiNhat("tbPhieuNhapXuatHang", "ID_PhieuNhapXuatHang");
            DataTable ct = Controller_PhieuNhapXuatHangChiTiet.Get_Data_Grd(-1);
            foreach (var d in dong ?? new (string, string, double)[0])
                Them(ct, new { ID_PhieuNhapXuatHangChiTiet = DBNull.Value, ID_HangHoa = d.hang, ID_Kho = d.kho, SoLuong = d.soLuong, SoLuong_QuyDoi = 2 * d.soLuong });
            Controller_PhieuNhapXuatHangChiTiet.doSAVE_PhieuNhapXuatHangChiTiet(ct, id);
            return id;
        }

        /// <summary>
        /// Saves a voucher of customer `kh` through the voucher grid and posts it. Gives its key.
        /// </summary>
        protected static int TaoPhieuThuChi(Controller_PhieuThuChi.PHUONG_THUC_THU_CHI pttc, string soPhieu, DateTime ngay, double soTien, string kh = "KH1")
        {
            DataTable dt = Doc("SELECT * FROM tbPhieuThuChi WHERE FALSE");
            Them(dt, new { SoPhieu = soPhieu, NgayLapPhieu = ngay, PhuongThucThuChi = (int)pttc, ID_KhachHang = kh, TenKhachHang = "Cô Ba", SoTien = soTien });
            Assert.True(Controller_PhieuThuChi.doSAVE(dt));
            int id = MaMoiNhat("tbPhieuThuChi", "ID_PhieuThuChi");
            Controller_PhieuThuChi.Update_TinhTrangPhieu(id, Controller_TinhTrangPhieu.STATE_TinhTrangPhieu.DaGhiSo);
            return id;
        }
    }
}
