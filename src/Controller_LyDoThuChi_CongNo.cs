/*
 * Maps pending changes in a DataTable of LyDoThuChi_CongNo rows onto Cls_LyDoThuChi_CongNo objects
 * and calls doInsert, doUpdate or doDelete for each one, reporting any failure through a single
 * generic message.
 */
using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
    public class Controller_LyDoThuChi_CongNo : Cls_LyDoThuChi_CongNo
    {
        public const string str_NameTable_Description = "LyDoThuChi_CongNo";
        public const string str_Key_Description = "ID_LyDoThuChi_CongNo";

        /// <summary>
        /// Both ID columns go through Convert.ToInt32, so a DBNull or non-numeric value throws and
        /// ends the whole save in the catch below.
        /// </summary>
        private static void setLyDoThuChi_CongNo(ref Cls_LyDoThuChi_CongNo LyDoThuChi_CongNo, DataRow dr)
        {
            LyDoThuChi_CongNo.ID_LyDoThuChi_CongNo = Convert.ToInt32(dr[str_Key_Description]);
            LyDoThuChi_CongNo.MoTaLyDoThuChi_CongNo = dr["MoTaLyDoThuChi_CongNo"].ToString();
            LyDoThuChi_CongNo.ID_LyDoThuChi = Convert.ToInt32(dr["ID_LyDoThuChi"]);
            LyDoThuChi_CongNo.Hidden = Convert.ToBoolean(dr["Hidden"]);
        }

        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // Returns false without touching the data layer when the table has no pending
                // changes.
                if (dtData.GetChanges() == null)
                    return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_LyDoThuChi_CongNo _LyDoThuChi_CongNo = new Cls_LyDoThuChi_CongNo();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setLyDoThuChi_CongNo(ref _LyDoThuChi_CongNo, dr);
                            // Modified rows are looked up by the key column's current value, which
                            // is the same ID that setLyDoThuChi_CongNo has just copied into the
                            // object.
                            _LyDoThuChi_CongNo.ID_LyDoThuChi_CongNo_find = Convert.ToInt32(dr[str_Key_Description]);
                            _LyDoThuChi_CongNo.doUpdate();
                            break;
                        case DataRowState.Added:
                            setLyDoThuChi_CongNo(ref _LyDoThuChi_CongNo, dr);
                            _LyDoThuChi_CongNo.doInsert();
                            break;
                        case DataRowState.Deleted:
                            // Deleted rows only expose their Original version, so the numeric key
                            // is read from there.
                            _LyDoThuChi_CongNo.ID_LyDoThuChi_CongNo_find = Convert.ToInt32(dr[str_Key_Description, DataRowVersion.Original]);
                            _LyDoThuChi_CongNo.doDelete();
                            break;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception, from conversion or from the data layer, is replaced by this
                // message, so the original cause is not passed on to the caller.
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
                if (dr.RowState == DataRowState.Deleted)
                    break;
                string _ID_LyDoThuChi_CongNo = dr[str_Key_Description].ToString();
                if (dr.RowState == DataRowState.Added)
                {
                }
            }
        }
    }
}
