/*
 * Saves customer-list edits and rejects new customer codes that are already stored. doSAVE takes
 * the pending changes of the grid table and copies each row into a fresh Cls_KhachHang through
 * setKhachHang. It then inserts, updates or deletes according to the row state. doCHECK reads the
 * same changes and throws on the first added code that Exits_Key finds.
 */
using System;
using System.Data;
using Library;
using Library.Business;

namespace Library.Controller
{
    public class Controller_KhachHang : Cls_KhachHang
    {
        public const string str_NameTable_Description = "Danh mục khách hàng";
        /// <summary>
        /// This label is passed to ThongBaoNhapBiTrung in doCHECK, so a duplicate error names the
        /// field in Vietnamese rather than by its column name.
        /// </summary>
        public const string str_Key_Description = "Mã khách hàng";
        /// <summary>
        /// Message template in which {0} takes the customer code.
        /// </summary>
        public const string str_ID_KhachHang_DaTonTai = "Mã khách hàng:{0} đã tồn tại trong Danh mục khách hàng";

        #region Basic function

        private static void setKhachHang(ref Cls_KhachHang KhachHang, DataRow dr)
        {
            KhachHang.ID_KhachHang = dr["ID_KhachHang"].ToString();
            KhachHang.ID_DoiTuong = dr["ID_DoiTuong"].ToString();
            KhachHang.TenKhachHang = dr["TenKhachHang"].ToString();
            KhachHang.DiaChi = dr["DiaChi"].ToString();
            KhachHang.Fax = dr["Fax"].ToString();
            KhachHang.Email = dr["Email"].ToString();
            KhachHang.DienThoai = dr["DienThoai"].ToString();
            KhachHang.GioiHanCongNo = Convert.ToDouble(dr["GioiHanCongNo"]);
        }

        #endregion

        #region Save, Edit, Delete and Check Function

        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // With no pending changes, the method returns false without touching the database.
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_KhachHang KhachHang = new Cls_KhachHang();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            #region update information
                            setKhachHang(ref KhachHang, dr);
                            // Update uses the stored code as the lookup key, so changing the code
                            // of an existing row still finds it.
                            KhachHang.ID_KhachHang_find = dr["ID_KhachHang", DataRowVersion.Original].ToString();
                            KhachHang.doUpdate();
                            #endregion
                            break;
                        case DataRowState.Added:
                            #region Insert information
                            setKhachHang(ref KhachHang, dr);
                            KhachHang.doInsert();
                            #endregion
                            break;
                        case DataRowState.Deleted:
                            #region Delete information
                            // A deleted row only exposes its Original values, so the code to
                            // delete is read from that version.
                            KhachHang.ID_KhachHang_find = dr["ID_KhachHang", DataRowVersion.Original].ToString();
                            KhachHang.doDelete();
                            #endregion
                            break;
                    }
                }
                return true;
            }
            catch
            {
                // Every exception in the loop becomes this generic save-failure message, so the
                // underlying cause does not reach the caller.
                throw new Exception("Quá trình lưu dữ liệu bị lỗi, xin vui lòng kiểm tra lại. \r -> Click nút [nạp lại dữ liệu] để nhập lại !");
            }
        }

        /// <summary>
        /// Only added rows are checked against existing codes; deleted rows in the changes are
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
                    // The code is read only for rows that are not deleted, because reading a
                    // deleted row's current value throws.
                    string str_Key = dr["ID_KhachHang"].ToString();
                    if (dr.RowState == DataRowState.Added)
                    {
                        if (Cls_KhachHang.Exits_Key(str_Key))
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
