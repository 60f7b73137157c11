using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
    /// <summary>
    /// Customer debt reports, including a detail ledger that recomputes the running balance.
    /// </summary>
    public class Controller_CongNo
    {
        #region Enum

        public enum KieuCongNo
        {
            CaHai,
            PhaiThu,
            PhaiTra            
        }

        public enum TinhTrang
        {
            PhaiThu,
            PhaiTra
        }

        public const string fn_ConLai = "ConLai";
        public const string fn_TienHang = "TienHang";
        public const string fn_TienTra = "TienTra";
        public const string fn_DienGiai = "DienGiai";
        public const string fn_PhatSinhTang = "PhatSinhTang";
        public const string fn_TraCongNo = "TraCongNo";
        public const string fn_TraHang = "TraHang";
        public const string fn_SoDuCuoiKy = "SoDuCuoiKy";
        public const string fn_TienVuotHanMuc = "TienVuotHanMuc";
        #endregion

        /// <summary>
        /// Row 0 holds the starting balance; later rows get ConLai = previous ConLai + TienHang -
        /// TienTra. Example: start 100, goods 50, paid 30 gives 120. A switch in the PhaiThu flag
        /// skips that row, whose ConLai becomes the running balance; leaving flag 0 records the
        /// prior balance as the opening amount. conNo is the last running balance minus that
        /// opening amount. An empty result throws at Rows[0].
        /// </summary>
        public static DataTable GetCongNo_ChiTiet(string idKhachHang, int idKyLamViec, KieuCongNo kieuCongNo, out decimal conNo)
        {
            int phaiThu, phaiThuCu;
            DataTable dt = Get_Proceuere.st_UC_CongNoKhachHang_ChiTiet(idKyLamViec, idKhachHang, Convert.ToInt16(kieuCongNo));
            decimal conLai = Convert.ToDecimal(dt.Rows[0][fn_ConLai]);
            decimal tienHang = 0, tienTra = 0;
            decimal conLaiDauKy = 0;
            decimal conLaiCuoi = conLai;

            for(int i = 1; i < dt.Rows.Count; i++)
            {
                phaiThuCu = Convert.ToInt16(dt.Rows[i - 1]["PhaiThu"]);
                phaiThu = Convert.ToInt16(dt.Rows[i]["PhaiThu"]);
                if (phaiThuCu != phaiThu)
                {
                    if (phaiThuCu == 0)
                    {
                        conLaiDauKy = Convert.ToDecimal(dt.Rows[i - 1][fn_ConLai]);
                    }                        
                    conLaiCuoi = Convert.ToDecimal(dt.Rows[i][fn_ConLai]);
                    continue;
                }
                else conLai = Convert.ToDecimal(dt.Rows[i - 1][fn_ConLai]);
                tienHang = Convert.ToDecimal(dt.Rows[i][fn_TienHang]);
                tienTra = Convert.ToDecimal(dt.Rows[i][fn_TienTra]);
                conLai = conLai + tienHang - tienTra;                
                dt.Rows[i][fn_ConLai] = conLai;
                conLaiCuoi = conLai;
            }
            conNo = conLaiCuoi - conLaiDauKy;
            return dt;
        }        

        /// <summary>
        /// Debt summary up to a single date.
        /// </summary>
        public static DataTable GetCongNoChung(int idKyLamViec, DateTime ngay)
        {
            return Get_Function.CongNoKhachHang(idKyLamViec, ngay);
        }

        public static DataTable GetCongNoChung_Ngay(int idKyLamViec, DateTime tuNgay, DateTime denNgay)
        {
            return Get_Function.CongNoKhachHang_Ngay(idKyLamViec, tuNgay, denNgay);
        }
    }
}
