/*
 * Builds and stores receipt and payment vouchers (Cls_PhieuThuChi) for goods notes and for edited
 * grids. TaoPhieuThuChiTuDong is filled through its properties, then Create loads a
 * Cls_PhieuNhapXuatHang by ID_PhieuNhapXuatHang, picks the voucher kind from that note's
 * PhuongThucNhapXuat, numbers the voucher with GetSoPhieuNew for KyLamViec and inserts it as
 * already posted. Controller_PhieuThuChi saves grid changes row by row, reads and sets voucher
 * status, builds voucher numbers and titles, deletes one voucher by ID, and builds a warning when
 * a goods note already has vouchers linked to it.
 */
using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
    /// <summary>
    /// Create reads ID_PhieuNhapXuatHang to load the goods note, KyLamViec for the voucher number
    /// (a null period throws in the four handled kinds), PhuongThucNhapXuat only for the title in
    /// the note text, and UserName for the voucher's author.
    /// </summary>
    public class TaoPhieuThuChiTuDong
    {
        int _ID_PhieuNhapXuatHang;
        string _UserName;
        Cls_KyLamViec _KyLamViec;
        Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT _PhuongThucNhapXuat;
        
        public int ID_PhieuNhapXuatHang
        {
            get { return _ID_PhieuNhapXuatHang; }
            set { _ID_PhieuNhapXuatHang = value; }
        }
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }
        public Cls_KyLamViec KyLamViec
        {
            get { return _KyLamViec; }
            set { _KyLamViec = value; }
        }
        public Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT PhuongThucNhapXuat
        {
            get { return _PhuongThucNhapXuat; }
            set { _PhuongThucNhapXuat = value; }
        }

        /// <summary>
        /// Does nothing when no goods note has that ID; otherwise it inserts at most one voucher
        /// per call.
        /// </summary>
        public void Create()
        {
            Cls_PhieuNhapXuatHang _ObjectPhieuNXH = Cls_PhieuNhapXuatHang.getOject_Key(ID_PhieuNhapXuatHang);
            if (_ObjectPhieuNXH == null) 
                return;

            double _Sotien = 0;
            if (_ObjectPhieuNXH.KieuCongNo == (int)Controller_PhieuThuChi.KIEU_THEO_DOI_CONG_NO.BanHang_ThuNgay)
            {
                _Sotien = _ObjectPhieuNXH.SoTienThanhToan;
            }
            if (_ObjectPhieuNXH.KieuCongNo == (int)Controller_PhieuThuChi.KIEU_THEO_DOI_CONG_NO.BanHang_ThuSau)
            {
                _Sotien = _ObjectPhieuNXH.TongCong - _ObjectPhieuNXH.SoTienThanhToan;
            }

            string _GhiChu = string.Empty;
            Controller_PhieuThuChi _PhieuThuChi = new Controller_PhieuThuChi();
            // XuatHang and NhapHang go on to insert a voucher, while NhapHangTraLai and
            // XuatHangTraLai return early unless CoPhatSinhThanhToanTruCongNo is set. XuatHang and
            // XuatHangTraLai get a ThuCongNo number and kind, and the other two get ChiCongNo.
            if (_ObjectPhieuNXH.PhuongThucNhapXuat == (int)Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT.XuatHang)
            {
                // The note text takes its title from this.PhuongThucNhapXuat, the property set by
                // the caller, but takes its SoPhieu from the loaded goods note.
                _GhiChu = "Thu ngay sau khi bán, từ " + Controller_PhieuNhapXuatHang.GetTitle_PHIEU(this.PhuongThucNhapXuat).ToLower() + ": " + _ObjectPhieuNXH.SoPhieu;
                _PhieuThuChi.SoPhieu = Controller_PhieuThuChi.GetSoPhieuNew(Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuCongNo ,this.KyLamViec);
                _PhieuThuChi.PhuongThucThuChi = (int)Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuCongNo;
            }
            else if (_ObjectPhieuNXH.PhuongThucNhapXuat == (int)Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT.NhapHangTraLai)
            {
                if (!_ObjectPhieuNXH.CoPhatSinhThanhToanTruCongNo)
                    return;

                _GhiChu = "Chi ngay sau khi trả lại hàng, từ " + Controller_PhieuNhapXuatHang.GetTitle_PHIEU(this.PhuongThucNhapXuat).ToLower() + ": " + _ObjectPhieuNXH.SoPhieu;
                _PhieuThuChi.SoPhieu = Controller_PhieuThuChi.GetSoPhieuNew(Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiCongNo, this.KyLamViec);
                _PhieuThuChi.PhuongThucThuChi = (int)Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiCongNo;
            }
            else if (_ObjectPhieuNXH.PhuongThucNhapXuat == (int)Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT.NhapHang)
            {
                _GhiChu = "Chi ngay sau khi nhập, từ " + Controller_PhieuNhapXuatHang.GetTitle_PHIEU(this.PhuongThucNhapXuat).ToLower() + ": " + _ObjectPhieuNXH.SoPhieu;
                _PhieuThuChi.SoPhieu = Controller_PhieuThuChi.GetSoPhieuNew(Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiCongNo, this.KyLamViec);
                _PhieuThuChi.PhuongThucThuChi = (int)Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiCongNo;
            }
            else if (_ObjectPhieuNXH.PhuongThucNhapXuat == (int)Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT.XuatHangTraLai)
            {
                if (!_ObjectPhieuNXH.CoPhatSinhThanhToanTruCongNo)
                    return;

                _GhiChu = "Thu ngay sau khi xuất trả hàng, từ " + Controller_PhieuNhapXuatHang.GetTitle_PHIEU(this.PhuongThucNhapXuat).ToLower() + ": " + _ObjectPhieuNXH.SoPhieu;
                _PhieuThuChi.SoPhieu = Controller_PhieuThuChi.GetSoPhieuNew(Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuCongNo, this.KyLamViec);
                _PhieuThuChi.PhuongThucThuChi = (int)Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuCongNo;
            }

            // Dated one second after the goods note, so sorting by date places the voucher after
            // its source note.
            _PhieuThuChi.NgayLapPhieu = _ObjectPhieuNXH.NgayLapPhieu.AddSeconds(1);
            _PhieuThuChi.ID_KhachHang = _ObjectPhieuNXH.ID_KhachHang;
            _PhieuThuChi.TenKhachHang = _ObjectPhieuNXH.TenKhachHang;
            _PhieuThuChi.SoDienThoai = _ObjectPhieuNXH.DienThoai;
            _PhieuThuChi.DiaChi = _ObjectPhieuNXH.DiaChi;
            // The voucher amount is the paid amount recorded on the goods note.
            _PhieuThuChi.SoTien = _ObjectPhieuNXH.SoTienThanhToan;
            _PhieuThuChi.UserName = this.UserName;
            _PhieuThuChi.ID_PhieuNhapXuatHang = _ObjectPhieuNXH.ID_PhieuNhapXuatHang;
            _PhieuThuChi.GhiChu = _GhiChu;
            // Inserted with the DaGhiSo status and not hidden, and linked to its goods note
            // through ID_PhieuNhapXuatHang.
            _PhieuThuChi.TinhTrangPhieu = (int)Controller_TinhTrangPhieu.STATE_TinhTrangPhieu.DaGhiSo;
            _PhieuThuChi.Hidden = false;
            _PhieuThuChi.doInsert();
        }
    }



    public class Controller_PhieuThuChi : Cls_PhieuThuChi
    {
        public const string str_NameTable_Description = "PhieuThuChi";
        public const string str_Key_Description = "ID_PhieuThuChi";
        /// <summary>
        /// str_10 to str_13 are confirmation and result texts; str_11 and str_12 each take one
        /// value as {0} for string.Format.
        /// </summary>
        public const string str_10 = "Bạn có chắc chắn ghi sổ phiếu: ";
        public const string str_11 = "Phiếu {0} đã được ghi sổ.";
        public const string str_12 = "Phiếu {0} đã được hủy.";
        public const string str_13 = "Bạn có chắc chắn hủy phiếu: ";

        /// <summary>
        /// Copies every editable column; the ID, kind and amount go through Convert, so a DBNull
        /// there throws and doSAVE reports its generic error.
        /// </summary>
        private static void setPhieuThuChi(ref Cls_PhieuThuChi PhieuThuChi, DataRow dr)
        {
            PhieuThuChi.ID_PhieuThuChi = Convert.ToInt32(dr[str_Key_Description]);
            PhieuThuChi.SoPhieu = dr["SoPhieu"].ToString();
            PhieuThuChi.NgayLapPhieu = Convert.ToDateTime(dr["NgayLapPhieu"]);
            PhieuThuChi.PhuongThucThuChi = Convert.ToInt32(dr["PhuongThucThuChi"]);
            PhieuThuChi.ID_KhachHang = dr["ID_KhachHang"].ToString();
            PhieuThuChi.TenKhachHang = dr["TenKhachHang"].ToString();
            PhieuThuChi.DiaChi = dr["DiaChi"].ToString();
            PhieuThuChi.SoDienThoai = dr["SoDienThoai"].ToString();
            PhieuThuChi.SoTien = Convert.ToDouble(dr["SoTien"]);
            PhieuThuChi.UserName = dr["UserName"].ToString();
            PhieuThuChi.GhiChu = dr["GhiChu"].ToString();
            PhieuThuChi.Hidden = Convert.ToBoolean(dr["Hidden"]);
        }

        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // False means there were no pending changes; true means the call for every changed
                // row returned without an exception.
                if (dtData.GetChanges() == null)
                    return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_PhieuThuChi _pt = new Cls_PhieuThuChi();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setPhieuThuChi(ref _pt, dr);
                            // Modified rows are located by the current ID value, the same one just
                            // copied from the row.
                            _pt.ID_PhieuThuChi_find = Convert.ToInt32(dr[str_Key_Description]);
                            _pt.doUpdate();
                            break;
                        case DataRowState.Added:
                            setPhieuThuChi(ref _pt, dr);
                            _pt.doInsert();
                            break;
                        case DataRowState.Deleted:
                            // A deleted row throws when its current values are read, so the ID
                            // comes from the Original version.
                            _pt.ID_PhieuThuChi_find = Convert.ToInt32(dr[str_Key_Description, DataRowVersion.Original]);
                            _pt.doDelete();
                            break;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // A failure on any row reaches the caller only as this message; rows handled
                // before it are not rolled back here.
                throw new Exception("Quá trình lưu dữ liệu bị lỗi, xin vui lòng kiểm tra lại. \r" +
                    " -> Click nút [nạp lại dữ liệu] để nhập lại !");
            }
        }

        public static void doCHECK(DataTable dtData)
        {
            if (dtData.GetChanges() == null)
                return;
            DataRowCollection drs = dtData.GetChanges().Rows;

            foreach (DataRow dr in drs)
            {
                if (dr.RowState == DataRowState.Deleted)
                    break;

                string _ID_PhieuThuChi = dr[str_Key_Description].ToString();
                if (dr.RowState == DataRowState.Added)
                {
                }
            }
        }

        /// <summary>
        /// Passes the call to the data layer with the enum cast to its int value; exceptions
        /// propagate to the caller.
        /// </summary>
        public static void Update_TinhTrangPhieu(int idPhieuNX, Controller_TinhTrangPhieu.STATE_TinhTrangPhieu tinhTrang)
        {
            try
            {
                Cls_PhieuThuChi.Update_TinhTrangPhieu(idPhieuNX, (int)tinhTrang);
            }
            catch (Exception ep)
            {
                throw ep;
            }
        }
        /// <summary>
        /// The stored int is cast straight to the enum, so a value with no matching member comes
        /// back as an unnamed enum value rather than failing.
        /// </summary>
        public static Controller_TinhTrangPhieu.STATE_TinhTrangPhieu Get_TinhTrangPhieu(int idPTC)
        {
            return (Controller_TinhTrangPhieu.STATE_TinhTrangPhieu)Cls_PhieuThuChi.Get_int_TinhTrangPhieu(idPTC);
        }

        /// <summary>
        /// Builds prefix-period-sequence, where the sequence is one more than the result of
        /// Get_SoPhieuMax_ThuChi for the kind between the period's start and end dates, padded to
        /// at least three digits. For example, ThuCongNo with a maximum of 41 gives
        /// TCN-{KyHieuPhieu}-042. frmThu and frmChi share the prefixes and counts of ThuCongNo and
        /// ChiCongNo, and values of 1000 or more print all their digits.
        /// </summary>
        public static string GetSoPhieuNew(Controller_PhieuThuChi.PHUONG_THUC_THU_CHI pttc, Cls_KyLamViec kyLamViec)
        {
            string _SoPhieu = string.Empty;
            switch (pttc)
            {
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuCongNo:
                    _SoPhieu = "TCN";
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiCongNo:
                    _SoPhieu = "CCN";
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuKhac:
                    _SoPhieu = "TK";
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiKhac:
                    _SoPhieu = "CK";
                    // A kind not listed here leaves the prefix empty, giving a number that starts
                    // with a hyphen.
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.frmThu:
                    _SoPhieu = "TCN";
                    pttc = Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuCongNo;
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.frmChi:
                    _SoPhieu = "CCN";
                    pttc = Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiCongNo;
                    break;
            }

            // kyLamViec must not be null: its dates bound the count and its KyHieuPhieu forms the
            // middle part.
            int _tiep = Get_Function.Get_SoPhieuMax_ThuChi((int)pttc, kyLamViec.NgayBatDau, kyLamViec.NgayKetThuc) + 1;
            return _SoPhieu + "-" + kyLamViec.KyHieuPhieu + "-" + _tiep.ToString("000");
        }

        /// <summary>
        /// Maps each kind to a display title; any other value gives the default text.
        /// </summary>
        public static string GetTitle_PHIEU(Controller_PhieuThuChi.PHUONG_THUC_THU_CHI ptnx)
        {
            string _Title = string.Empty;
            switch (ptnx)
            {
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuCongNo:
                    _Title =  "Thu công nợ";
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiCongNo:
                    _Title = "Chi công nợ";
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ThuKhac:
                    _Title = "Thu khác";
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.ChiKhac:
                    _Title = "Chi khác";
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.frmThu:
                    _Title = "Danh sách phiếu thu";
                    break;
                case Controller_PhieuThuChi.PHUONG_THUC_THU_CHI.frmChi:
                    _Title = "Danh sách phiếu chi";
                    break;
                default:
                    _Title = "Chưa có";
                    break;
            }

            return _Title;
        }


        /// <summary>
        /// Deletes one voucher by its ID; any exception is swallowed and reported only as false, so
        /// the cause is lost.
        /// </summary>
        public static bool XoaPhieu(int id)
        {
            try
            {
                Cls_PhieuThuChi PT = new Cls_PhieuThuChi();
                PT.ID_PhieuThuChi_find = id;
                PT.doDelete();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Compared, after an int cast, with the goods note's KieuCongNo in Create.
        /// </summary>
        public enum KIEU_THEO_DOI_CONG_NO
        {
            BanHang_ThuSau = 11,
            BanHang_ThuNgay = 12,
            MuaHang_ThuSau = 21,
            MuaHang_ThuNgay = 22,
        }
        /// <summary>
        /// Values 1 to 4 are the kinds written to PhuongThucThuChi; GetSoPhieuNew folds frmThu and
        /// frmChi into ThuCongNo and ChiCongNo, and GetTitle_PHIEU turns them into list titles.
        /// </summary>
        public enum PHUONG_THUC_THU_CHI
        {
            ThuCongNo = 1,
            ChiCongNo = 2,
            ThuKhac = 3,
            ChiKhac = 4,                  
            frmThu = 5,
            frmChi = 6,           
        }


        /// <summary>
        /// Kiểm tra phiếu thu chi có tồn tại 
        /// </summary>
        public static bool ChechExits_InPhieuThuChi(int idPhieuNXH, string hanhDong, out string thongBao)
        {
            // Returns false with an empty message when the procedure returns no rows; otherwise
            // returns true with a warning built from the first row, dated as dd/MM/yyyy and ending
            // with hanhDong as the action to check before.
            DataTable dt = Get_Proceuere.st_UC_PhieuThuChi_From_ID_PhieuNhapXuatHang(idPhieuNXH);

            if (dt.Rows.Count == 0)
            {
                thongBao = string.Empty;
                return false;
            }
            else
            {
                // Rows after the first are not mentioned, and a DBNull NgayLapPhieu makes
                // Convert.ToDateTime throw.
                thongBao = "CHÚ Ý" + "\nPhiếu hủy này có liên quan đến phiếu " + dt.Rows[0]["PhuongThucThuChi"].ToString().ToUpper() + " - " + dt.Rows[0]["TinhTrangPhieu"].ToString()
                    + "\nSỐ PHIẾU: " + dt.Rows[0]["SoPhieu"].ToString()
                    + "\nNGÀY: " + Convert.ToDateTime( dt.Rows[0]["NgayLapPhieu"] ).ToString("dd/MM/yyyy")
                    + "\nĐỐI TƯỢNG: " + dt.Rows[0]["TenKhachHang"].ToString()
                    + "\nXIN HÃY KIỂM TRA TRƯỚC KHI " + hanhDong;
                return true;
            }
        }
    }
}
