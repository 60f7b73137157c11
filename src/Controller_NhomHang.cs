/*
 * Saves edits to the product-group table and blocks new group codes that already exist. doSAVE
 * takes the table's pending changes and maps each row onto a fresh Cls_NhomHang with setNhomHang.
 * It then inserts, updates or deletes according to the row state. doCHECK stops at the first added
 * code already stored.
 */
using System;
using System.Data;
using Library;
using Library.Business;

namespace Library.Controller
{
    public class Controller_NhomHang : Cls_NhomHang
    {
        public const string str_NameTable_Description = "Nhóm hàng";
        public const string str_Key_Description = "Mã nhóm hàng";

        #region Basic function
                
        /// <summary>
        /// Hidden uses Convert.ToBoolean and throws on DBNull. The code and name use ToString, so
        /// empty cells become empty strings.
        /// </summary>
        private static void setNhomHang(ref Cls_NhomHang NhomHang, DataRow dr)
        {
            NhomHang.ID_NhomHang = dr["ID_NhomHang"].ToString();            
            NhomHang.TenNhomHang = dr["TenNhomHang"].ToString();            
            NhomHang.Hidden = Convert.ToBoolean(dr["Hidden"]);
        }

        #endregion

        #region Save, Edit, Delete and Check Function

        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // When GetChanges finds nothing pending, the method returns false and nothing is
                // written.
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_NhomHang NhomHang = new Cls_NhomHang();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            #region update information
                            setNhomHang(ref NhomHang, dr);
                            // The find key is taken from the Original value, so an edited code is
                            // looked up by its stored value.
                            NhomHang.ID_NhomHang_find = dr["ID_NhomHang", DataRowVersion.Original].ToString();
                            NhomHang.doUpdate_ALL();
                            #endregion
                            break;
                        case DataRowState.Added:
                            #region Insert information
                            setNhomHang(ref NhomHang, dr);
                            NhomHang.doInsert();
                            #endregion
                            break;
                        case DataRowState.Deleted:
                            #region Delete information
                            // A deleted row only keeps its Original values, so the code to delete
                            // comes from there.
                            NhomHang.ID_NhomHang_find = dr["ID_NhomHang", DataRowVersion.Original].ToString();
                            NhomHang.doDelete();
                            #endregion
                            break;
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Unlike the other save methods, this one appends the detail from
                // Controller_ERROR.BuildStringError to the generic message, so the cause stays
                // visible to the user.
                string MessageError = Controller_ERROR.BuildStringError(ex);
                throw new Exception("Quá trình lưu dữ liệu bị lỗi, xin vui lòng kiểm tra lại. \r -> Click nút [nạp lại dữ liệu] để nhập lại !" + MessageError);
            }
        }

        /// <summary>
        /// Throws on the first added row whose code already exists. Deleted rows are skipped.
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
                    // The code is read only for rows that are not deleted, because a deleted row's
                    // current value cannot be read.
                    string str_Key = dr["ID_NhomHang"].ToString();
                    if (dr.RowState == DataRowState.Added)
                    {
                        // The new code is compared only with stored codes through Exits_Key. The
                        // label in the message is the Vietnamese field name.
                        if (Cls_NhomHang.Exits_Key(str_Key))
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
