/*
 * Saves edits made in a DataTable of DoiTuong rows back through the Cls_DoiTuong business class.
 * doSAVE walks only the changed rows and copies each row's columns into a new Cls_DoiTuong with
 * setDoiTuong. It then calls doUpdate, doInsert or doDelete according to the row state. doCHECK
 * throws when an added row's key already exists.
 */
using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
	public class Controller_DoiTuong : Cls_DoiTuong
	{
		#region : Khai báo :

		public const string str_NameTable_Description = "DoiTuong";

		public const string str_Key_Description = "ID_DoiTuong";

		#endregion

		#region : Phương Thức :

		/// <summary>
		/// Reads the key and two text columns; a DBNull cell becomes an empty string through
		/// ToString.
		/// </summary>
		private static void setDoiTuong(ref Cls_DoiTuong DoiTuong, DataRow dr)
		{
			DoiTuong.ID_DoiTuong = dr[str_Key_Description].ToString();

			DoiTuong.TenDoiTuong = dr["TenDoiTuong"].ToString();
			DoiTuong.GhiChu = dr["GhiChu"].ToString();

		}

		public static bool doSAVE(DataTable dtData)
		{
			try
			{
				if (dtData.GetChanges() == null) return false;

				foreach (DataRow dr in dtData.GetChanges().Rows)
				{
					Cls_DoiTuong DoiTuong = new Cls_DoiTuong();

					switch (dr.RowState)
					{
						case DataRowState.Modified:

							setDoiTuong(ref DoiTuong, dr);

							// The lookup uses the Original key, so a row whose key was edited is
							// found by its old key and given the new one.
							DoiTuong.ID_DoiTuong_find = dr[str_Key_Description, DataRowVersion.Original].ToString();
							DoiTuong.doUpdate();

							break;

						case DataRowState.Added:

							setDoiTuong(ref DoiTuong, dr);

							DoiTuong.doInsert();

							break;

						case DataRowState.Deleted:

							DoiTuong.ID_DoiTuong_find = dr[str_Key_Description, DataRowVersion.Original].ToString();

							DoiTuong.doDelete();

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

				// Deleted rows are skipped first, because reading their current values throws.
				if (dr.RowState == DataRowState.Deleted) continue;

				string ID_Key = dr[str_Key_Description].ToString();

				if (dr.RowState == DataRowState.Added)
				{
					if (Cls_DoiTuong.Exits_Key(ID_Key))
						throw new Exception(Controller_Common.ThongBaoNhapBiTrung(str_Key_Description, ID_Key));
				}
			}
		}
		#endregion
	}
}
