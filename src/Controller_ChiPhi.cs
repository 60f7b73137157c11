/*
 * Turns pending edits in a DataTable of ChiPhi rows into insert, update and delete calls on
 * Cls_ChiPhi, with one new object for each changed row. doCHECK only reads and throws, so calling
 * it before doSAVE rejects any added ID_ChiPhi that Exits_Key already finds before anything is
 * written. doSAVE wraps any failure in one user-facing message.
 */
using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
    public class Controller_ChiPhi : Cls_ChiPhi
    {
        /// <summary>
        /// str_Key_Description is also the key column name, read from rows in setChiPhi and in both
        /// the save and check methods.
        /// </summary>
        public const string str_NameTable_Description = "ChiPhi";
        public const string str_Key_Description = "ID_ChiPhi";

        /// <summary>
        /// Copies the row's current values into the object; a DBNull in LoaiTangGiamChiPhi makes
        /// Convert.ToBoolean throw, while DBNull text columns become empty strings.
        /// </summary>
        private static void setChiPhi(ref Cls_ChiPhi ChiPhi, DataRow dr)
        {
            ChiPhi.ID_ChiPhi = dr[str_Key_Description].ToString();
            ChiPhi.TenChiPhi = dr["TenChiPhi"].ToString();
            ChiPhi.LoaiTangGiamChiPhi = Convert.ToBoolean(dr["LoaiTangGiamChiPhi"]);
        }

        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                if (dtData.GetChanges() == null)
                    return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_ChiPhi _obj = new Cls_ChiPhi();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setChiPhi(ref _obj, dr);
                            // The lookup key comes from the Original version, so a row whose
                            // ID_ChiPhi was edited is still found by its stored value.
                            _obj.ID_ChiPhi_find = dr[str_Key_Description, DataRowVersion.Original].ToString();
                            _obj.doUpdate();
                            break;
                        case DataRowState.Added:
                            setChiPhi(ref _obj, dr);
                            _obj.doInsert();
                            break;
                        case DataRowState.Deleted:
                            // Deleted rows have no readable current values, so only the Original
                            // key can be used.
                            _obj.ID_ChiPhi_find = dr[str_Key_Description, DataRowVersion.Original].ToString();
                            _obj.doDelete();
                            break;
                    }
                }
                return true;
            }
            catch
            {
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
                // Deleted rows are skipped; added rows after them are still checked.
                if (dr.RowState == DataRowState.Deleted)
                    continue;

                string _value = dr[str_Key_Description].ToString();
                if (dr.RowState == DataRowState.Added)
                {
                    // Each added key is checked with Exits_Key on its own; added rows are not
                    // compared with one another here.
                    if (Cls_ChiPhi.Exits_Key(_value))
                        throw new Exception(Controller_Common.ThongBaoNhapBiTrung(str_Key_Description, _value));
                }
            }
        }
    }
}
