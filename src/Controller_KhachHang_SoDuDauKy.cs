/*
 * Keeps the per-customer opening balances of a working period. GetData_SoDuDauKy loads them
 * through a stored procedure, and each grid edit is written back by mapping rows through
 * setKhachHang_SoDuDauKy. Update_SoDuDauKy_Tu_CongNoChung carries the balances into the next
 * period. It loads that period's rows, overwrites their receivable and payable columns from the
 * general debt table's closing balances, and passes the table to doSAVE. doSAVE and doSAVE_State
 * dispatch on row state in the same way.
 */
using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
    public class Controller_KhachHang_SoDuDauKy : Cls_KhachHang_SoDuDauKy
    {
        public const string str_NameTable_Description = "Số dư đầu kỳ khách hàng";
        public const string str_Key_Description = "ID_KhachHang_SoDuDauKy";

        #region Basic function
                
        /// <summary>
        /// Convert.ToInt32 throws on a DBNull key, so every row reaching this setter needs a value
        /// in the key column. Empty balance cells become 0, and Hidden is always set to false
        /// whatever the row holds.
        /// </summary>
        private static void setKhachHang_SoDuDauKy(ref Cls_KhachHang_SoDuDauKy KhachHang_SoDuDauKy, DataRow dr)
        {
            KhachHang_SoDuDauKy.ID_KhachHang_SoDuDauKy = Convert.ToInt32(dr[str_Key_Description]);
            KhachHang_SoDuDauKy.ID_KhachHang = dr["ID_KhachHang"].ToString();
            KhachHang_SoDuDauKy.ID_KyLamViec = Convert.ToInt32(dr["ID_KyLamViec"]);            
            if (dr["SoDuDauKy_PhaiThu"] == DBNull.Value) KhachHang_SoDuDauKy.SoDuDauKy_PhaiThu = 0; else KhachHang_SoDuDauKy.SoDuDauKy_PhaiThu = Convert.ToDouble(dr["SoDuDauKy_PhaiThu"]);
            if (dr["SoDuDauKy_PhaiTra"] == DBNull.Value) KhachHang_SoDuDauKy.SoDuDauKy_PhaiTra = 0; else KhachHang_SoDuDauKy.SoDuDauKy_PhaiTra = Convert.ToDouble(dr["SoDuDauKy_PhaiTra"]);
            KhachHang_SoDuDauKy.Hidden = false;                        
        }        

        #endregion

        #region Function extend

        /// <summary>
        /// The table returned here is edited in place by Update_SoDuDauKy_Tu_CongNoChung before it
        /// is saved.
        /// </summary>
        public static DataTable GetData_SoDuDauKy(int idKyLamViec)
        {
            return Get_Proceuere.st_UC_Get_SoDuDauKy_KhachHang_Frm(idKyLamViec);
        }

        /// <summary>
        /// Uses the same dispatch as doSAVE. Modified rows are found by the current key value and
        /// deleted rows by the Original one, and added rows are inserted with the key read by the
        /// setter.
        /// </summary>
        public static bool doSAVE_State(DataTable dtData)
        {
            try
            {
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_KhachHang_SoDuDauKy KhachHang_SoDuDauKy = new Cls_KhachHang_SoDuDauKy();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            #region update information
                            setKhachHang_SoDuDauKy(ref KhachHang_SoDuDauKy, dr);
                            KhachHang_SoDuDauKy.ID_KhachHang_SoDuDauKy_find = Convert.ToInt32(dr[str_Key_Description]);
                            KhachHang_SoDuDauKy.doUpdate();
                            #endregion
                            break;
                        case DataRowState.Added:
                            #region Insert information
                            setKhachHang_SoDuDauKy(ref KhachHang_SoDuDauKy, dr);
                            KhachHang_SoDuDauKy.doInsert();
                            #endregion
                            break;
                        case DataRowState.Deleted:
                            #region Delete information
                            KhachHang_SoDuDauKy.ID_KhachHang_SoDuDauKy_find = Convert.ToInt32(dr[str_Key_Description, DataRowVersion.Original]);
                            KhachHang_SoDuDauKy.doDelete();
                            #endregion
                            break;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                throw new Exception("Quá trình lưu dữ liệu bị lỗi, xin vui lòng kiểm tra lại. \r -> Click nút [nạp lại dữ liệu] để nhập lại !");
            }
        }

        /// <summary>
        /// Writes each customer's closing balance from the general debt table as the opening
        /// balance of the next period: PhaiThu when positive, PhaiTra when negative.
        /// </summary>
        public static void Update_SoDuDauKy_Tu_CongNoChung(DataTable dtCongNoChung, int idKyLamViecTiepTheo)
        {
            string idKhachHang = string.Empty;
            double sodu = 0;
            // Only customers that already have a row in the next period's table are updated; a
            // customer with no row there gets no new row.
            DataTable dtSoDu = GetData_SoDuDauKy(idKyLamViecTiepTheo);
            foreach (DataRow dr in dtCongNoChung.Rows)
            {
                idKhachHang = dr["ID_KhachHang"].ToString();
                sodu = Convert.ToDouble(dr["SoDuCuoiKy"]);                
                // This is a linear scan for each customer, so the cost grows with the product of
                // the two row counts. Every matching row is updated, not only the first one.
                foreach (DataRow drSoDu in dtSoDu.Rows)
                {
                    if (drSoDu["ID_KhachHang"].ToString() != idKhachHang) continue;
                    // The sign splits the balance into two columns. For example, -250 gives
                    // PhaiThu 0 and PhaiTra 250, 400 gives 400 and 0, and 0 gives 0 in both.
                    drSoDu["SoDuDauKy_PhaiThu"] = Math.Max(sodu, 0);
                    drSoDu["SoDuDauKy_PhaiTra"] = Math.Max(-sodu, 0);
                }
            }
            // The boolean from doSAVE is discarded, so a failure shows up only as the exception
            // that doSAVE throws.
            doSAVE(dtSoDu);
        }

        #endregion

        #region Save, Edit, Delete and Check Function

        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_KhachHang_SoDuDauKy KhachHang_SoDuDauKy = new Cls_KhachHang_SoDuDauKy();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            #region update information
                            setKhachHang_SoDuDauKy(ref KhachHang_SoDuDauKy, dr);
                            // Modified rows here are located by the current key value rather than
                            // the Original one, so the key column must not be edited.
                            KhachHang_SoDuDauKy.ID_KhachHang_SoDuDauKy_find = Convert.ToInt32(dr[str_Key_Description]);
                            KhachHang_SoDuDauKy.doUpdate();
                            #endregion
                            break;
                        case DataRowState.Added:
                            #region Insert information
                            setKhachHang_SoDuDauKy(ref KhachHang_SoDuDauKy, dr);
                            KhachHang_SoDuDauKy.doInsert();
                            #endregion
                            break;
                        case DataRowState.Deleted:
                            #region Delete information
                            // Deleted rows only expose Original values, so the key is read from
                            // that version.
                            KhachHang_SoDuDauKy.ID_KhachHang_SoDuDauKy_find = Convert.ToInt32(dr[str_Key_Description, DataRowVersion.Original]);
                            KhachHang_SoDuDauKy.doDelete();
                            #endregion
                            break;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any failure in the loop is replaced by the generic save-failure message.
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
                    string str_Key = dr[str_Key_Description].ToString();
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
