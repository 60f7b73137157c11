/*
 * Saves grid edits to the unit-of-measure table and checks new codes before they are saved.
 * doCHECK can run first on the edited DataTable to reject codes that already exist. doSAVE then
 * walks the table's pending changes. It maps each row through setDVT onto a fresh Cls_DVT and
 * calls that object's insert, update or delete. Both methods read only the rows GetChanges
 * returns, so unchanged rows are never touched.
 */
using System;
using System.Data;
using Library;
using Library.Business;

namespace Library.Controller
{
    public class Controller_DVT : Cls_DVT
    {
        public const string str_NameTable_Description = "DVT";
        public const string str_Key_Description = "ID_DVT";

        #region Basic function

        /// <summary>
        /// Hidden goes through Convert.ToBoolean, which throws on a DBNull cell. The two text
        /// columns use ToString, so DBNull becomes an empty string.
        /// </summary>
        private static void setDVT(ref Cls_DVT DVT, DataRow dr)
        {
            DVT.ID_DVT = dr[str_Key_Description].ToString();            
            DVT.TenDVT = dr["TenDVT"].ToString();            
            DVT.Hidden = Convert.ToBoolean(dr["Hidden"]);
        }

        #endregion

        #region Save, Edit, Delete and Check Function

        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // GetChanges returns null when no row is added, modified or deleted, and false
                // then tells the caller nothing was written. The loop works on the copy that
                // GetChanges returns, not on dtData itself.
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_DVT DVT = new Cls_DVT();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            #region update information
                            setDVT(ref DVT, dr);
                            DVT.ID_DVT_find = dr[str_Key_Description, DataRowVersion.Original].ToString();
                            DVT.doUpdate_ALL();
                            #endregion
                            break;
                        case DataRowState.Added:
                            #region Insert information
                            setDVT(ref DVT, dr);
                            DVT.doInsert();
                            #endregion
                            break;
                        case DataRowState.Deleted:
                            #region Delete information
                            // A deleted row's current values can no longer be read, so the key
                            // comes from its Original version.
                            DVT.ID_DVT_find = dr[str_Key_Description, DataRowVersion.Original].ToString();
                            DVT.doDelete();
                            #endregion
                            break;
                    }
                }
                return true;
            }
            catch
            {
                // Any failure inside the loop, such as a DBNull cast in setDVT, is replaced by
                // this one generic save-failure message. Rows handled before the failure are not
                // reverted by this method.
                throw new Exception("Quá trình lưu dữ liệu bị lỗi, xin vui lòng kiểm tra lại. \r -> Click nút [nạp lại dữ liệu] để nhập lại !");
            }
        }

        /// <summary>
        /// The duplicate message uses the column name ID_DVT as its label. Deleted rows are
        /// skipped.
        /// </summary>
        public static void doCHECK(DataTable dtData)
        {
            if (dtData.GetChanges() == null) return;
            DataRowCollection drCollectionRow = dtData.GetChanges().Rows;
            foreach (DataRow dr in drCollectionRow)
            {
                #region Check
                if (dr.RowState != DataRowState.Deleted)
                {
                    string str_Key = dr[str_Key_Description].ToString();
                    if (dr.RowState == DataRowState.Added)
                    {
                        if(Cls_DVT.Exits_Key(str_Key))
                           throw new Exception(Controller_Common.ThongBaoNhapBiTrung(str_Key_Description, str_Key));                        
                    }
                }
                else continue;
                #endregion
            }
        }

        #endregion
    }
}
