/*
 * Saves the lookup table of voucher status codes and their descriptions. doSAVE takes the table's
 * pending changes and maps each row onto a fresh Cls_TinhTrangPhieu through setTinhTrangPhieu. It
 * then inserts, updates or deletes according to the row state. The STATE_TinhTrangPhieu enum gives
 * names to integer status values.
 */
using System;
using System.Data;
using Library;
using Library.Business;

namespace Library.Controller
{
    public class Controller_TinhTrangPhieu : Cls_TinhTrangPhieu
    {
        /// <summary>
        /// The members take 0, 1 and 2 in order, so DaGhiSo is 1 and Huy is 2. They are plain
        /// integers, like the status code read with Convert.ToInt32 in setTinhTrangPhieu.
        /// </summary>
        public enum STATE_TinhTrangPhieu
        {
            DangDuyet = 0,
            DaGhiSo, 
            Huy
        } 
        public const string str_NameTable_Description = "TinhTrangPhieu";
        public const string str_Key_Description = "TinhTrangPhieu";

        #region Basic function
                
        /// <summary>
        /// The code and Hidden go through Convert.ToInt32 and Convert.ToBoolean, which throw on
        /// DBNull. The description uses ToString, so an empty cell becomes an empty string.
        /// </summary>
        private static void setTinhTrangPhieu(ref Cls_TinhTrangPhieu TinhTrangPhieu, DataRow dr)
        {
            TinhTrangPhieu.TinhTrangPhieu = Convert.ToInt32(dr["TinhTrangPhieu"]);            
            TinhTrangPhieu.MoTaTinhTrangPhieu = dr["MoTaTinhTrangPhieu"].ToString();            
            TinhTrangPhieu.Hidden = Convert.ToBoolean(dr["Hidden"]);
        }

        #endregion

        #region Save, Edit, Delete and Check Function

        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // With no pending changes, the method returns false and writes nothing.
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_TinhTrangPhieu TinhTrangPhieu = new Cls_TinhTrangPhieu();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            #region update information
                            setTinhTrangPhieu(ref TinhTrangPhieu, dr);
                            // Update looks the row up by its stored status code.
                            TinhTrangPhieu.TinhTrangPhieu_find = Convert.ToInt32(dr["TinhTrangPhieu", DataRowVersion.Original]);
                            TinhTrangPhieu.doUpdate();
                            #endregion
                            break;
                        case DataRowState.Added:
                            #region Insert information
                            setTinhTrangPhieu(ref TinhTrangPhieu, dr);
                            // An added row carries its own status code from the grid, and no key
                            // is generated here.
                            TinhTrangPhieu.doInsert();
                            #endregion
                            break;
                        case DataRowState.Deleted:
                            #region Delete information
                            // A deleted row only exposes its Original values, so the code to
                            // delete comes from there.
                            TinhTrangPhieu.TinhTrangPhieu_find = Convert.ToInt32(dr["TinhTrangPhieu", DataRowVersion.Original]);
                            TinhTrangPhieu.doDelete();
                            #endregion
                            break;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Every exception in the loop is replaced by the generic save-failure message.
                throw new Exception("Quá trình lưu dữ liệu bị lỗi, xin vui lòng kiểm tra lại. \r -> Click nút [nạp lại dữ liệu] để nhập lại !");
            }
        }

        public static void doCHECK(DataTable dtData)
        {
            if (dtData.GetChanges() == null) return;
            DataRowCollection drCollectionRow = dtData.GetChanges().Rows;
            foreach (DataRow dr in drCollectionRow)
            {
                #region Check
                if (dr.RowState != DataRowState.Deleted)
                {
                    string str_Key = dr["TinhTrangPhieu"].ToString();
                    if (dr.RowState == DataRowState.Added)
                    {
                    }
                }
                #endregion
            }            
        }
        #endregion
    }
}
