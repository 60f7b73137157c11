/*
 * Saves edits to KyHanThanhToan rows from a DataTable through Cls_KyHanThanhToan. doSAVE reads
 * only the changes and maps each Modified or Added row into a new business object via
 * setKyHanThanhToan. It then calls doUpdate or doInsert, and calls doDelete for Deleted rows using
 * the original key. doCHECK throws if an added row's key already exists.
 */
using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
	public class Controller_KyHanThanhToan : Cls_KyHanThanhToan
	{
		#region : Khai báo :

		public const string str_NameTable_Description = "KyHanThanhToan";

		public const string str_Key_Description = "ID_KyHanThanhToan";

		#endregion

		#region : Phương Thức :

		private static void setKyHanThanhToan(ref Cls_KyHanThanhToan KyHanThanhToan, DataRow dr)
		{
			KyHanThanhToan.ID_KyHanThanhToan = dr[str_Key_Description].ToString();

			KyHanThanhToan.MoTaKyHanThanhToan = dr["MoTaKyHanThanhToan"].ToString();
			// Convert.ToInt32 throws on a DBNull or non-numeric day count, and inside doSAVE that
			// surfaces as the generic save error.
			KyHanThanhToan.SoNgayKyHanThanhToan = Convert.ToInt32(dr["SoNgayKyHanThanhToan"]);

		}

		public static bool doSAVE(DataTable dtData)
		{
			try
			{
				// GetChanges returns null when no row was added, edited or deleted, so the method
				// returns false and touches nothing.
				if (dtData.GetChanges() == null) return false;

				foreach (DataRow dr in dtData.GetChanges().Rows)
				{
					Cls_KyHanThanhToan KyHanThanhToan = new Cls_KyHanThanhToan();

					switch (dr.RowState)
					{
						case DataRowState.Modified:

							setKyHanThanhToan(ref KyHanThanhToan, dr);

							KyHanThanhToan.ID_KyHanThanhToan_find = dr[str_Key_Description, DataRowVersion.Original].ToString();
							KyHanThanhToan.doUpdate();

							break;

						case DataRowState.Added:

							setKyHanThanhToan(ref KyHanThanhToan, dr);

							KyHanThanhToan.doInsert();

							break;

						case DataRowState.Deleted:

							KyHanThanhToan.ID_KyHanThanhToan_find = dr[str_Key_Description, DataRowVersion.Original].ToString();

							KyHanThanhToan.doDelete();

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

				if (dr.RowState == DataRowState.Deleted) continue;

				string ID_Key = dr[str_Key_Description].ToString();

				// Only added rows are checked for duplicate keys; an edited key is not checked
				// here.
				if (dr.RowState == DataRowState.Added)
				{
					if (Cls_KyHanThanhToan.Exits_Key(ID_Key))
						throw new Exception(Controller_Common.ThongBaoNhapBiTrung(str_Key_Description, ID_Key));
				}
			}
		}
		#endregion
	}
}
