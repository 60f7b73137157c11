/*
 * Saves the debt-settlement lines that belong to a receipt or payment voucher.
 * setPhieuThuChi_CongNo copies the goods-voucher link and the amounts from a row. doSAVE replays
 * pending rows generically and takes the parent voucher ID from each added row.
 * doSAVE_PhieuThuChi_CongNo instead gets the parent ID from its caller, and for modified rows
 * chooses insert or update by the isNew flag.
 */
using System;
using System.Data;
using Library;
using Library.Business;
namespace Library.Controller
{
    public class Controller_PhieuThuChi_CongNo : Library.Business.Cls_PhieuThuChi_CongNo
    {
        #region Khai báo dữ liệu
        public const string str_NameTable_Description = "PhieuThuChi_CongNo";
        public const string str_Key_Description = "ID_PhieuThuChi_CongNo";
        #endregion

        /// <summary>
        /// Leaves out the parent voucher ID and the line's own key, so each caller sets them for
        /// its own case.
        /// </summary>
        private static void setPhieuThuChi_CongNo(ref Library.Business.Cls_PhieuThuChi_CongNo PhieuThuChi_CongNo, DataRow dr)
        {
            PhieuThuChi_CongNo.ID_PhieuNhapXuatHang = Convert.ToInt32(dr["ID_PhieuNhapXuatHang"]);
            PhieuThuChi_CongNo.TienPhaiThu = Convert.ToDouble(dr["TienPhaiThu"]);
            PhieuThuChi_CongNo.TienThanhToan = Convert.ToDouble(dr["TienThanhToan"]);
            PhieuThuChi_CongNo.GhiChu = dr["GhiChu"].ToString();
        }
        #region Hàm cập nhật, lưu thay đổi

        /// <summary>
        /// Thực hiện Update,Insert, Delete dữ liệu thông qua các hàm Add-Update-Remove...(Class Business Layer)
        /// </summary>
        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // Returns false when nothing is pending. Rows are written in table order, and any
                // failure becomes the one fixed message.
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Library.Business.Cls_PhieuThuChi_CongNo PhieuThuChi_CongNo = new Library.Business.Cls_PhieuThuChi_CongNo();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setPhieuThuChi_CongNo(ref PhieuThuChi_CongNo, dr);
                            PhieuThuChi_CongNo.ID_PhieuThuChi_CongNo_find = Convert.ToInt32(dr[Controller_PhieuThuChi_CongNo.str_Key_Description]);
                            PhieuThuChi_CongNo.doUpdate();
                            break;
                        case DataRowState.Added:
                            setPhieuThuChi_CongNo(ref PhieuThuChi_CongNo, dr);
                            // Only added rows take the parent voucher ID from the row; the update
                            // branch above does not set ID_PhieuThuChi.
                            PhieuThuChi_CongNo.ID_PhieuThuChi = Convert.ToInt32(dr["ID_PhieuThuChi"]);
                            PhieuThuChi_CongNo.doInsert();
                            break;
                        case DataRowState.Deleted:
                            PhieuThuChi_CongNo.ID_PhieuThuChi_CongNo_find = Convert.ToInt32(dr[Controller_PhieuThuChi_CongNo.str_Key_Description, DataRowVersion.Original]);
                            PhieuThuChi_CongNo.doDelete();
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
                string key = dr[Controller_PhieuThuChi_CongNo.str_Key_Description].ToString();
            }
        }
        #endregion
        /// <summary>
        /// Lưu Phiếu thu chi công nợ
        /// ID_PhieuThuChi: Phiếu thu chi nào
        /// isNew:Record mới không, nếu record mới thì phải Insert Ngược lại thì Update
        /// </summary>
        /// <param name="dtData"></param>
        /// <param name="ID_PhieuThuChi"></param>
        /// <param name="isNew"></param>
        /// <returns></returns>
        public static bool doSAVE_PhieuThuChi_CongNo(DataTable dtData, int ID_PhieuThuChi, bool isNew)
        {

            try
            {
                // A null table counts as success, while a table with no pending changes returns
                // false, so callers see different results for "no lines" and "nothing to save".
                if (dtData == null) return true;
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Library.Business.Cls_PhieuThuChi_CongNo PhieuThuChi_CongNo = new Library.Business.Cls_PhieuThuChi_CongNo();
                    switch (dr.RowState)
                    {
                        // Only Modified and Deleted rows are handled here. A row still in the
                        // Added state reaches the default branch and is not written by this
                        // method.
                        case DataRowState.Modified:
                            setPhieuThuChi_CongNo(ref PhieuThuChi_CongNo, dr);
                            // The parent voucher ID comes from the caller rather than the row, so
                            // every written line points at the voucher passed in.
                            PhieuThuChi_CongNo.ID_PhieuThuChi = ID_PhieuThuChi;
                            // With isNew true, every modified row is inserted: if the voucher's ID
                            // is 42, each edited line is inserted under 42. With isNew false, each
                            // row is updated in place instead.
                            if (isNew)
                            {
                                PhieuThuChi_CongNo.doInsert();
                            }
                            else
                            {
                                // Both the find key and the stored key come from the Original
                                // version, so a key edited in the grid does not redirect the
                                // update to another row.
                                PhieuThuChi_CongNo.ID_PhieuThuChi_CongNo_find = Convert.ToInt32(dr[Controller_PhieuThuChi_CongNo.str_Key_Description, DataRowVersion.Original]);
                                PhieuThuChi_CongNo.ID_PhieuThuChi_CongNo = Convert.ToInt32(dr[Controller_PhieuThuChi_CongNo.str_Key_Description, DataRowVersion.Original]);

                                PhieuThuChi_CongNo.doUpdate();
                            }
                           
                            break;
                        case DataRowState.Deleted:
                            // Deletes run whatever the value of isNew, and they use the Original
                            // key because a deleted row exposes no current values.
                            PhieuThuChi_CongNo.ID_PhieuThuChi_CongNo_find = Convert.ToInt32(dr[Controller_PhieuThuChi_CongNo.str_Key_Description, DataRowVersion.Original]);
                            PhieuThuChi_CongNo.doDelete();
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
    }
}
