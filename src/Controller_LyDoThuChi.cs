/*
 * Manages the reasons for receipt and payment vouchers stored in tbLyDoThuChi. Two lookups split
 * the reasons by the PhieuThu flag. doSAVE writes pending DataTable rows back through
 * Cls_LyDoThuChi, using setLyDoThuChi to copy the columns.
 */
using System;
using System.Data;

namespace Library.Controller
{
    public class Controller_LyDoThuChi : Library.Business.Cls_LyDoThuChi
    {
        #region Khai báo dữ liệu
        public const string str_NameTable_Description = "LyDoThuChi";
        public const string str_Key_Description = "ID_LyDoThuChi";

        #endregion

        /// <summary>
        /// Lý do phiếu thu
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPhieuThu()
        {
            // Returns only reasons whose PhieuThu compares equal to the text 'TRUE'. The
            // payment-voucher list below is the 'FALSE' counterpart.
            string sql = "SELECT ID_LyDoThuChi,MoTaPhieuThuChi FROM tbLyDoThuChi WHERE PhieuThu='TRUE'";
            return DBcommon.GetDataTable_SQL(sql);
        }
        /// <summary>
        /// Lý do phiếu chi
        /// </summary>
        /// <returns></returns>
        public static DataTable GetPhieuChi()
        {
            // A row whose PhieuThu is NULL matches neither query and appears in neither list.
            string sql = "SELECT ID_LyDoThuChi,MoTaPhieuThuChi FROM tbLyDoThuChi WHERE PhieuThu='FALSE'";
            return DBcommon.GetDataTable_SQL(sql);
        }

        /// <summary>
        /// Copies the key as well, so an insert carries the ID taken from the row. Convert.ToInt32
        /// throws on a DBNull key, and Convert.ToBoolean throws on a DBNull PhieuThu.
        /// </summary>
        private static void setLyDoThuChi(ref Library.Business.Cls_LyDoThuChi LyDoThuChi, DataRow dr)
        {
            LyDoThuChi.ID_LyDoThuChi = Convert.ToInt32(dr[Controller_LyDoThuChi.str_Key_Description]);
            LyDoThuChi.MoTaPhieuThuChi = dr["MoTaPhieuThuChi"].ToString();
            LyDoThuChi.PhieuThu = Convert.ToBoolean(dr["PhieuThu"]);
        }
        #region Hàm cập nhật, lưu thay đổi

        /// <summary>
        /// Thực hiện Update,Insert, Delete dữ liệu thông qua các hàm Add-Update-Remove...(Class Business Layer)
        /// </summary>
        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // Returns false when nothing changed. Each pending row is written in table order,
                // and any error becomes the fixed message.
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Library.Business.Cls_LyDoThuChi LyDoThuChi = new Library.Business.Cls_LyDoThuChi();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setLyDoThuChi(ref LyDoThuChi, dr);
                            // An update finds its row by the current key value, the same value
                            // just copied into ID_LyDoThuChi.
                            LyDoThuChi.ID_LyDoThuChi_find = Convert.ToInt32(dr[Controller_LyDoThuChi.str_Key_Description]);
                            LyDoThuChi.doUpdate();
                            break;
                        case DataRowState.Added:
                            setLyDoThuChi(ref LyDoThuChi, dr);
                            LyDoThuChi.doInsert();
                            break;
                        case DataRowState.Deleted:
                            // Reads the Original version, because a deleted row's current values
                            // cannot be read.
                            LyDoThuChi.ID_LyDoThuChi_find = Convert.ToInt32(dr[Controller_LyDoThuChi.str_Key_Description, DataRowVersion.Original]);
                            LyDoThuChi.doDelete();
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
                if (dr.RowState == DataRowState.Deleted) break;
                string key = dr[str_Key_Description].ToString();
            }
        }

        #endregion


    }


}
