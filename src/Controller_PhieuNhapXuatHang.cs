/*
 * Handles import and export vouchers: it pushes DataTable edits to Cls_PhieuNhapXuatHang, builds
 * voucher titles and numbers from the PHUONG_THUC_NHAP_XUAT kind, and reads or sets a voucher's
 * status and debt type by id. doSAVE follows the same row-state dispatch as the other controllers
 * and maps every column through setPhieuNhapXuatHang. The enums are cast to and from the plain
 * ints that the business class stores, so their numeric values must stay in step with the stored
 * data.
 */
using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
	public class Controller_PhieuNhapXuatHang : Cls_PhieuNhapXuatHang
	{
		#region : Khai báo :

		public const string str_NameTable_Description = "PhieuNhapXuatHang";

		public const string str_Key_Description = "ID_PhieuNhapXuatHang";

		//------------- MSG ---------------//
		public const string str_10 = "Bạn có chắc chắn ghi sổ ";
		/// <summary>
		/// Holds a {0} placeholder, so it must go through string.Format before display.
		/// </summary>
		public const string str_11 = "{0} đã được ghi sổ.";
		public const string str_12 = "{0} đã được hủy.";
		public const string str_13 = "Bạn có chắc chắn hủy ";

		/// <summary>
		/// These numbers are what Get_KieuCongNo casts back from the stored int, so renumbering
		/// them changes how existing vouchers read.
		/// </summary>
		public enum KIEU_CONG_NO : int
		{
			TienMat = 0,
			ThanhToanTruoc = 1,
			CongNo = 2,
		}

		/// <summary>
		/// Values start at 1 and are passed as ints to Get_SoPhieuMax_NhapXuat, so the highest
		/// voucher number is looked up per kind.
		/// </summary>
		public enum PHUONG_THUC_NHAP_XUAT : int
		{
			NhapHang = 1,
			XuatHang = 2,
			NhapHangTraLai = 3,
			XuatHangTraLai = 4,
		}
		#endregion

		#region : Phương Thức :

		private static void setPhieuNhapXuatHang(ref Cls_PhieuNhapXuatHang PhieuNhapXuatHang, DataRow dr)
		{
			// Every numeric, date and bool column goes through Convert, which throws on DBNull, so
			// an added row needs all of them filled before saving.
			PhieuNhapXuatHang.ID_PhieuNhapXuatHang = Convert.ToInt32(dr[str_Key_Description]);

			PhieuNhapXuatHang.SoPhieu = dr["SoPhieu"].ToString();
			PhieuNhapXuatHang.SoChungTu = dr["SoChungTu"].ToString();
			PhieuNhapXuatHang.ID_KhachHang = dr["ID_KhachHang"].ToString();
			PhieuNhapXuatHang.TenKhachHang = dr["TenKhachHang"].ToString();
			PhieuNhapXuatHang.DiaChi = dr["DiaChi"].ToString();
			PhieuNhapXuatHang.DienThoai = dr["DienThoai"].ToString();
			PhieuNhapXuatHang.UserName = dr["UserName"].ToString();
			PhieuNhapXuatHang.NgayLapPhieu = Convert.ToDateTime(dr["NgayLapPhieu"]);
			PhieuNhapXuatHang.KyHanThanhToan = Convert.ToInt32(dr["KyHanThanhToan"]);
			PhieuNhapXuatHang.BienSoXe = dr["BienSoXe"].ToString();
			PhieuNhapXuatHang.ThueVAT = Convert.ToDouble(dr["ThueVAT"]);
			PhieuNhapXuatHang.GiamGia = Convert.ToDouble(dr["GiamGia"]);
			PhieuNhapXuatHang.ThanhTien = Convert.ToDouble(dr["ThanhTien"]);
			PhieuNhapXuatHang.SoTienThanhToan = Convert.ToDouble(dr["SoTienThanhToan"]);
			PhieuNhapXuatHang.KieuCongNo = Convert.ToInt16(dr["KieuCongNo"]);
			PhieuNhapXuatHang.TongCong = Convert.ToDouble(dr["TongCong"]);
			PhieuNhapXuatHang.PhuongThucNhapXuat = Convert.ToInt16(dr["PhuongThucNhapXuat"]);
			PhieuNhapXuatHang.TinhTrangPhieu = Convert.ToInt16(dr["TinhTrangPhieu"]);
			PhieuNhapXuatHang.GhiChuPhieuNhapXuat = dr["GhiChuPhieuNhapXuat"].ToString();
			PhieuNhapXuatHang.Hidden = Convert.ToBoolean(dr["Hidden"]);

		}

		public static bool doSAVE(DataTable dtData)
		{
			try
			{
				if (dtData.GetChanges() == null) return false;

				foreach (DataRow dr in dtData.GetChanges().Rows)
				{
					Cls_PhieuNhapXuatHang PhieuNhapXuatHang = new Cls_PhieuNhapXuatHang();

					switch (dr.RowState)
					{
						case DataRowState.Modified:

							setPhieuNhapXuatHang(ref PhieuNhapXuatHang, dr);

							// Here the lookup id is read from the row's current version, unlike
							// the Deleted case, which must use Original.
							PhieuNhapXuatHang.ID_PhieuNhapXuatHang_find = Convert.ToInt32(dr[str_Key_Description]);
							PhieuNhapXuatHang.doUpdate();

							break;

						case DataRowState.Added:

							setPhieuNhapXuatHang(ref PhieuNhapXuatHang, dr);

							PhieuNhapXuatHang.doInsert();

							break;

						case DataRowState.Deleted:

							PhieuNhapXuatHang.ID_PhieuNhapXuatHang_find = Convert.ToInt32(dr[str_Key_Description, DataRowVersion.Original]);

							PhieuNhapXuatHang.doDelete();

							break;
					}
				}

				return true;

			}
			catch
			{
				throw new Exception("Quá trình lưu dữ liệu bị lỗi, xin vui lòng kiểm tra lại. \r -> Click nút [nạp lại dữ liệu] để nhập lại !");
			}
		}

		public static void doCHECK(DataTable dtData)
		{
			if (dtData.GetChanges() == null) return;

			DataRowCollection drc;

			drc = dtData.GetChanges().Rows;

			foreach (DataRow dr in drc)
			{

				if (dr.RowState == DataRowState.Deleted) break;

				string ID_Key = dr[str_Key_Description].ToString();
			}
		}

		/// <summary>
		/// Any value outside the four members, such as a cast 0, falls to the default title.
		/// </summary>
		public static string GetTitle_PHIEU(PHUONG_THUC_NHAP_XUAT ptnx)
		{
			string strTitle = string.Empty;

			switch (ptnx)
			{
				case PHUONG_THUC_NHAP_XUAT.NhapHang:
					strTitle = "Phiếu nhập hàng";
					break;
				case PHUONG_THUC_NHAP_XUAT.XuatHang:
					strTitle = "Phiếu xuất hàng";
					break;
				case PHUONG_THUC_NHAP_XUAT.NhapHangTraLai:
					strTitle = "Phiếu nhập hàng trả lại";
					break;
				case PHUONG_THUC_NHAP_XUAT.XuatHangTraLai:
					strTitle = "Phiếu xuất hàng trả lại";
					break;
				default:
					strTitle = "Chưa có";
					break;
			}

			return strTitle;
		}

		public static void Update_TinhTrangPhieu(int idPhieuNX, Controller_TinhTrangPhieu.STATE_TinhTrangPhieu tinhTrang)
		{
			try
			{
				Cls_PhieuNhapXuatHang.Update_TinhTrangPhieu(idPhieuNX, (int)tinhTrang);
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// The cast does not check the range, so an int with no matching member comes back as an
		/// unnamed enum value.
		/// </summary>
		public static Controller_TinhTrangPhieu.STATE_TinhTrangPhieu Get_TinhTrangPhieu(int idPNX)
		{
			return (Controller_TinhTrangPhieu.STATE_TinhTrangPhieu)Cls_PhieuNhapXuatHang.Get_int_TinhTrangPhieu(idPNX);
		}

		public static KIEU_CONG_NO Get_KieuCongNo(int idPNX)
		{
			return (KIEU_CONG_NO)Cls_PhieuNhapXuatHang.Get_int_KieuCongNo(idPNX);
		}

		/// <summary>
		/// Example: NhapHang with kyTuTenKy "T05" and a highest stored number of 7 in the date
		/// range gives "PN-T05-008". The count is padded to three digits, so 1000 prints in full. A
		/// kind outside the four cases leaves the prefix empty, giving "-T05-008".
		/// </summary>
		public static string GetSoPhieuNew(Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT ptnx, string kyTuTenKy, DateTime tuNgay, DateTime denNgay)
		{
			string str = string.Empty;
			switch (ptnx)
			{
				case Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT.NhapHang:
					str = "PN";
					break;

				case Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT.XuatHang:
					str = "XH";
					break;

				case Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT.NhapHangTraLai:
					str = "NHTL";
					break;

				case Controller_PhieuNhapXuatHang.PHUONG_THUC_NHAP_XUAT.XuatHangTraLai:
					str = "XHTL";
					break;
			}

			int soPhieuTiep = Get_Function.Get_SoPhieuMax_NhapXuat((int)ptnx, tuNgay, denNgay) + 1;

			return str + "-" + kyTuTenKy + "-" + soPhieuTiep.ToString("000");
		}

		/// <summary>
		/// Deletes by id alone, without a DataTable, and turns any failure into a false return
		/// instead of an exception.
		/// </summary>
		public static bool XoaPhieuNhapXuatHang(int idDonHang)
		{
			try
			{
				Cls_PhieuNhapXuatHang pnx = new Cls_PhieuNhapXuatHang();
				pnx.ID_PhieuNhapXuatHang_find = idDonHang;
				pnx.doDelete();
				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion
	}
}
