/*
 * Saves the detail lines of a stock voucher. Get_Data_Grd loads the lines for one voucher id into
 * a grid table. doSAVE_PhieuNhapXuatHangChiTiet writes that table's pending changes back and
 * stamps each kept row with the voucher's id. Each row is copied through
 * setPhieuNhapXuatHangChiTiet onto a fresh Cls_PhieuNhapXuatHangChiTiet before its insert, update
 * or delete. doSAVE performs the same writes driven only by row state, without attaching a voucher
 * id.
 */
using System;
using System.Data;
using Library;
using Library.Business;

namespace Library.Controller
{
    public class Controller_PhieuNhapXuatHangChiTiet : Cls_PhieuNhapXuatHangChiTiet
    {
        public const string str_NameTable_Description = "PhieuNhapXuatHangChiTiet";
        public const string str_Key_Description = "ID_PhieuNhapXuatHangChiTiet";       

        /// <summary>
        /// An id of -1 selects getDataTable_NULL. Any other id loads the rows of that voucher
        /// through getDataTable_With_ID_PhieuNhapXuatHang.
        /// </summary>
        public static DataTable Get_Data_Grd(int id)
        {
            if (id == -1)
            {
                return getDataTable_NULL();
            }
            else
            {
                return getDataTable_With_ID_PhieuNhapXuatHang(id);
            }
        }

        /// <summary>
        /// Added and Modified rows share one branch, which chooses insert or update from the key
        /// cell rather than from the row state.
        /// </summary>
        public static bool doSAVE_PhieuNhapXuatHangChiTiet(DataTable dtData, int ID_PhieuNhapXuatHang)
        {
            try
            {
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_PhieuNhapXuatHangChiTiet PhieuNhapXuatHangChiTiet = new Cls_PhieuNhapXuatHangChiTiet();
                    switch (dr.RowState)
                    {
                        case DataRowState.Added:
                        case DataRowState.Modified:
                            #region update information
                            setPhieuNhapXuatHangChiTiet(ref PhieuNhapXuatHangChiTiet, dr);
                            // This is set after the setter, which does not fill the voucher id, so
                            // every inserted or updated row is tied to the given voucher.
                            PhieuNhapXuatHangChiTiet.ID_PhieuNhapXuatHang = ID_PhieuNhapXuatHang;
                            // A row whose key cell is DBNull prints as an empty string, so it is
                            // inserted. Any other row is updated by its Original key.
                            if (dr[str_Key_Description].ToString() == string.Empty)
                                PhieuNhapXuatHangChiTiet.doInsert();
                            else
                            {
                                PhieuNhapXuatHangChiTiet.ID_PhieuNhapXuatHangChiTiet_find = Convert.ToInt32(dr[str_Key_Description, DataRowVersion.Original]); PhieuNhapXuatHangChiTiet.doUpdate();
                            }
                            #endregion
                            break;                        
                        case DataRowState.Deleted:
                            #region Delete information
                            PhieuNhapXuatHangChiTiet.ID_PhieuNhapXuatHangChiTiet_find = Convert.ToInt32(dr[str_Key_Description, DataRowVersion.Original]);
                            PhieuNhapXuatHangChiTiet.doDelete();
                            #endregion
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

        private static void setPhieuNhapXuatHangChiTiet(ref Cls_PhieuNhapXuatHangChiTiet PhieuNhapXuatHangChiTiet, DataRow dr)
        {
            PhieuNhapXuatHangChiTiet.ID_HangHoa = dr["ID_HangHoa"].ToString();            
            PhieuNhapXuatHangChiTiet.ID_Kho = dr["ID_Kho"].ToString();  
            PhieuNhapXuatHangChiTiet.SoLuong = Convert.ToDouble(dr["SoLuong"]);
            PhieuNhapXuatHangChiTiet.ID_DVT = dr["ID_DVT"].ToString();
            PhieuNhapXuatHangChiTiet.SoLuong_QuyDoi = Convert.ToDouble(dr["SoLuong_QuyDoi"]);
            PhieuNhapXuatHangChiTiet.ID_DVT_QuyDoi = dr["ID_DVT_QuyDoi"].ToString();
            PhieuNhapXuatHangChiTiet.DonGia = Convert.ToDouble(dr["DonGia"]);
            PhieuNhapXuatHangChiTiet.ThanhTien = Convert.ToDouble(dr["ThanhTien"]);
            PhieuNhapXuatHangChiTiet.PhanTramCK = 0;
            PhieuNhapXuatHangChiTiet.TienCK = 0;
            PhieuNhapXuatHangChiTiet.GhiChu = dr["GhiChu"].ToString();
            PhieuNhapXuatHangChiTiet.Hidden = false;
        }

        /// <summary>
        /// Unlike doSAVE_PhieuNhapXuatHangChiTiet, this method never sets ID_PhieuNhapXuatHang and
        /// dispatches strictly on RowState. It finds Modified rows by the current key value.
        /// </summary>
        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_PhieuNhapXuatHangChiTiet PhieuNhapXuatHangChiTiet = new Cls_PhieuNhapXuatHangChiTiet();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            #region update information
                            setPhieuNhapXuatHangChiTiet(ref PhieuNhapXuatHangChiTiet, dr);
                            PhieuNhapXuatHangChiTiet.ID_PhieuNhapXuatHangChiTiet_find = Convert.ToInt32(dr[str_Key_Description]);
                            PhieuNhapXuatHangChiTiet.doUpdate();
                            #endregion
                            break;
                        case DataRowState.Added:
                            #region Insert information
                            setPhieuNhapXuatHangChiTiet(ref PhieuNhapXuatHangChiTiet, dr);
                            PhieuNhapXuatHangChiTiet.doInsert();
                            #endregion
                            break;
                        case DataRowState.Deleted:
                            #region Delete information
                            // Deleted rows expose only Original values, so the key is read from
                            // that version.
                            PhieuNhapXuatHangChiTiet.ID_PhieuNhapXuatHangChiTiet_find = Convert.ToInt32(dr[str_Key_Description, DataRowVersion.Original]);
                            PhieuNhapXuatHangChiTiet.doDelete();
                            #endregion
                            break;
                    }
                }
                return true;
            }
            catch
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
    }
}
