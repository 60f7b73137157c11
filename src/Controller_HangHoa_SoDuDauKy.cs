/*
 * Maintains opening stock balances per warehouse for a working period. GetData_SoDuDauKy loads one
 * warehouse's balance grid through a stored-procedure wrapper. Update_SoDuDauKy_Tu_TonKho copies
 * closing stock quantities into those grids, caching one grid per warehouse, and then saves each
 * grid. doSAVE maps row states to insert, update or delete calls on Cls_HangHoa_SoDuDauKy, filled
 * by setHangHoa_SoDuDauKy.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Library;
using Library.Business;


namespace Library.Controller
{
    public class Controller_HangHoa_SoDuDauKy : Library.Business.Cls_HangHoa_SoDuDauKy
    {
        #region Khai báo dữ liệu
        public const string str_NameTable_Description = "Số dư tồn kho hàng hóa";
        /// <summary>
        /// Column name used as the integer key of each row and as the find value for updates and
        /// deletes.
        /// </summary>
        public const string str_Key_Description = "ID_HangHoa_SoDuDauKy";
        #endregion


        /// <summary>
        /// Passes both arguments straight through. The returned table is what the update routine
        /// edits and then hands to doSAVE.
        /// </summary>
        public static DataTable GetData_SoDuDauKy(int idKyLamViec, string iD_Kho)
        {
            return Get_Proceuere.st_UC_Get_SoDuDauKy_HangHoa_Frm(idKyLamViec, iD_Kho);
        }
        /// <summary>
        /// Writes each stock row's SoLuongTon and SoLuongTon_QuyDoi as that item's opening balance
        /// in that warehouse for the next period, through the balance grid of each warehouse.
        /// </summary>
        public static void Update_SoDuDauKy_Tu_TonKho(DataTable dtTonKho, int idKyLamViecTiepTheo)
        {
            string idHangHoa = string.Empty;
            double soluong = 0;
            double soluongQuyDoi = 0;
            // Grid cache keyed by ID_Kho, so each warehouse is fetched once however many stock
            // rows name it. For example, 50 stock rows spread over 2 warehouses cause 2 fetches
            // and 2 saves.
            Dictionary<string, DataTable> dtSoDuTheoKho = new Dictionary<string, DataTable>();
            foreach (DataRow dr in dtTonKho.Rows)
            {
                idHangHoa = dr["ID_HangHoa"].ToString();
                soluong = Convert.ToDouble(dr["SoLuongTon"]);
                soluongQuyDoi = Convert.ToDouble(dr["SoLuongTon_QuyDoi"]);
                string iD_Kho = dr["ID_Kho"].ToString();
                if (!dtSoDuTheoKho.TryGetValue(iD_Kho, out DataTable dtSoDu))
                    dtSoDuTheoKho[iD_Kho] = dtSoDu = GetData_SoDuDauKy(idKyLamViecTiepTheo, iD_Kho);
                // Every balance row matching the item receives the quantities. An item with no row
                // in the grid is skipped, and no row is added for it.
                foreach (DataRow drSoDu in dtSoDu.Rows)
                {
                    if (drSoDu["ID_HangHoa"].ToString() != idHangHoa) continue;
                    // If two stock rows name the same item and warehouse, the later row's
                    // quantities overwrite the earlier ones.
                    drSoDu["SoDuDauKy_TonKho"] = soluong;
                    drSoDu["SoDuDauKy_QuyDoi"] = soluongQuyDoi;
                }
            }
            // Saving starts only after all stock rows have been applied. A grid with no changed
            // rows makes doSAVE return false, and that result is ignored here.
            foreach (DataTable dtSoDu in dtSoDuTheoKho.Values)
                doSAVE(dtSoDu);


        }

        private static void setHangHoa_SoDuDauKy(ref Library.Business.Cls_HangHoa_SoDuDauKy HangHoa_SoDuDauKy, DataRow dr)
        {
            // Reads the key column named by str_Key_Description. Convert.ToInt32 throws if that
            // column holds DBNull.
            HangHoa_SoDuDauKy.ID_HangHoa_SoDuDauKy = Convert.ToInt32(dr[Controller_HangHoa_SoDuDauKy.str_Key_Description]);
            HangHoa_SoDuDauKy.ID_HangHoa = dr["ID_HangHoa"].ToString();
            HangHoa_SoDuDauKy.ID_KyLamViec = Convert.ToInt32(dr["ID_KyLamViec"]);
            HangHoa_SoDuDauKy.ID_Kho = dr["ID_Kho"].ToString();
            HangHoa_SoDuDauKy.SoDuDauKy_QuyDoi = Convert.ToDouble(dr["SoDuDauKy_QuyDoi"]);
            HangHoa_SoDuDauKy.SoDuDauKy_TonKho = Convert.ToDouble(dr["SoDuDauKy_TonKho"]);
            HangHoa_SoDuDauKy.Hidden = Convert.ToBoolean(dr["Hidden"]);
        }
        #region Hàm cập nhật, lưu thay đổi

        /// <summary>
        /// Thực hiện Update,Insert, Delete dữ liệu thông qua các hàm Add-Update-Remove...(Class Business Layer)
        /// </summary>
        public static bool doSAVE(DataTable dtData)
        {
            // Returns false when there are no pending changes. Otherwise it writes each pending
            // row in order and turns any failure into one fixed message.
            try
            {
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Library.Business.Cls_HangHoa_SoDuDauKy HangHoa_SoDuDauKy = new Library.Business.Cls_HangHoa_SoDuDauKy();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setHangHoa_SoDuDauKy(ref HangHoa_SoDuDauKy, dr);
                            HangHoa_SoDuDauKy.ID_HangHoa_SoDuDauKy_find = Convert.ToInt32(dr[Controller_HangHoa_SoDuDauKy.str_Key_Description]);
                            HangHoa_SoDuDauKy.doUpdate();
                            break;
                        case DataRowState.Added:
                            setHangHoa_SoDuDauKy(ref HangHoa_SoDuDauKy, dr);
                            HangHoa_SoDuDauKy.doInsert();
                            break;
                        case DataRowState.Deleted:
                            // Uses the Original version because a deleted row exposes no current
                            // values.
                            HangHoa_SoDuDauKy.ID_HangHoa_SoDuDauKy_find = Convert.ToInt32(dr[Controller_HangHoa_SoDuDauKy.str_Key_Description, DataRowVersion.Original]);
                            HangHoa_SoDuDauKy.doDelete();
                            break;
                        default:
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
        /// Kiểm tra trước khi cập nhật dữ liệu //lưu ý nếu thêm mới thì phải lấy được chính xác trường mã
        /// </summary>
        /// <param name="dtData"></param>
        public static void doCHECK(DataTable dtData)
        {
            if (dtData.GetChanges() == null) return;
            DataRowCollection drc = dtData.GetChanges().Rows;

            foreach (DataRow dr in drc)
            {
                if (dr.RowState == DataRowState.Deleted) break;
                string key = dr[Controller_HangHoa_SoDuDauKy.str_Key_Description].ToString();
            }
        }

        #endregion

    }


}
