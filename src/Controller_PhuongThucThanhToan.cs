using System;
using System.Data;

namespace Library.Controller
{
    /// <summary>
    /// Controller for payment methods; the key is a string code.
    /// </summary>
    public class Controller_PhuongThucThanhToan : Library.Business.Cls_PhuongThucThanhToan
    {
        #region Khai báo dữ liệu
        public const string str_NameTable_Description = "Phương thức thanh toán";
        public const string str_Key_Description = "Mã PTT.Toán";

        #endregion

        /// <summary>
        /// Only the code and the name are copied, so other columns are not written by this
        /// controller.
        /// </summary>
        private static void setPhuongThucThanhToan(ref Library.Business.Cls_PhuongThucThanhToan PhuongThucThanhToan, DataRow dr)
        {
            PhuongThucThanhToan.ID_PhuongThucThanhToan = dr["ID_PhuongThucThanhToan"].ToString();
            PhuongThucThanhToan.TenPhuongThucThanhToan = dr["TenPhuongThucThanhToan"].ToString();
        }

        #region Hàm cập nhật, lưu thay đổi

        /// <summary>
        /// Thực hiện Update,Insert, Delete dữ liệu thông qua các hàm Add-Update-Remove...(Class Business Layer)
        /// </summary>
        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Library.Business.Cls_PhuongThucThanhToan PhuongThucThanhToan = new Library.Business.Cls_PhuongThucThanhToan();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setPhuongThucThanhToan(ref PhuongThucThanhToan, dr);
                            // The row is looked up by its stored code, so a changed code still
                            // finds the stored row.
                            PhuongThucThanhToan.ID_PhuongThucThanhToan_find = dr["ID_PhuongThucThanhToan", DataRowVersion.Original].ToString();
                            PhuongThucThanhToan.doUpdate();
                            break;
                        case DataRowState.Added:
                            setPhuongThucThanhToan(ref PhuongThucThanhToan, dr);
                            PhuongThucThanhToan.doInsert();
                            break;
                        case DataRowState.Deleted:
                            PhuongThucThanhToan.ID_PhuongThucThanhToan_find = dr["ID_PhuongThucThanhToan", DataRowVersion.Original].ToString();
                            PhuongThucThanhToan.doDelete();
                            break;
                        default:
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
                // Deleted rows are skipped; added rows after them are still checked.
                if (dr.RowState == DataRowState.Deleted) continue;
                string key = dr["ID_PhuongThucThanhToan"].ToString();
                if (dr.RowState == DataRowState.Added)
                {

                    if (Library.Business.Cls_PhuongThucThanhToan.Exits_Key(key))
                        throw new Exception(Controller_Common.ThongBaoNhapBiTrung(str_Key_Description, key));
                }
            }
        }

        #endregion


    }


}
