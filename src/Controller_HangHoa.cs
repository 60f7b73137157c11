/*
 * Persists edits to the goods catalogue held in a DataTable. doCHECK rejects added rows whose
 * goods code is already stored. doSAVE then replays each pending insert, update or delete through
 * a fresh Cls_HangHoa object, and setHangHoa copies the row's columns into it. Goods are keyed by
 * the string ID_HangHoa, and Delete removes a single item outside the table path.
 */
using System;
using System.Data;
using Library;
using Library.Business;


namespace Library.Controller
{
    public class Controller_HangHoa : Library.Business.Cls_HangHoa
    {
        #region Khai báo dữ liệu
        public const string str_NameTable_Description = "Hàng hóa";
        public const string str_Key_Description = "Mã hàng";
        /// <summary>
        /// Message template whose {0} placeholder takes the goods code.
        /// </summary>
        public const string str_ID_HangHoa_DaTonTai = "Mã hàng hóa:{0} đã tồn tại trong danh mục hàng hóa.";
        #endregion

        #region Hàm xóa dữ liệu
        /// <summary>
        /// Deletes using the numeric ID converted to text as the find key. Any exception is
        /// swallowed and reported as false.
        /// </summary>
        public static bool Delete(int id)
        {
            try
            {
                Library.Business.Cls_HangHoa m_Class_Business = new Library.Business.Cls_HangHoa();
                m_Class_Business.ID_HangHoa_find = id.ToString();
                m_Class_Business.doDelete();
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Copies every column into the business object. Convert.To* throws on DBNull, so the
        /// price, stock-limit, ThueVAT and LaDichVu columns must hold values, and ThueVAT must fit
        /// in a 16-bit integer.
        /// </summary>
        private static void setHangHoa(ref Library.Business.Cls_HangHoa HangHoa, DataRow dr)
        {
            HangHoa.ID_HangHoa = dr["ID_HangHoa"].ToString();
            HangHoa.TenHang = dr["TenHang"].ToString();
            HangHoa.ID_DVT = dr["ID_DVT"].ToString();
            HangHoa.ID_DVT_QuyDoi = dr["ID_DVT_QuyDoi"].ToString();
            HangHoa.QuyCach = dr["QuyCach"].ToString();
            HangHoa.ID_NhomHang = dr["ID_NhomHang"].ToString();
            HangHoa.DonGiaBan = Convert.ToDouble(dr["DonGiaBan"]);
            HangHoa.DonGiaMua = Convert.ToDouble(dr["DonGiaMua"]);
            HangHoa.SoLuongTonMax = Convert.ToDouble(dr["SoLuongTonMax"]);
            HangHoa.SoLuongTonMin = Convert.ToDouble(dr["SoLuongTonMin"]);
            HangHoa.ThueVAT = Convert.ToInt16(dr["ThueVAT"]);
            HangHoa.DienGiai = dr["DienGiai"].ToString();
            HangHoa.LaDichVu = Convert.ToBoolean(dr["LaDichVu"]);
        }
        #region Hàm cập nhật, lưu thay đổi

        /// <summary>
        /// Thực hiện Update,Insert, Delete dữ liệu thông qua các hàm Add-Update-Remove...(Class Business Layer)
        /// </summary>
        public static bool doSAVE(DataTable dtData)
        {
            // Returns false when nothing changed. Otherwise every pending row is written in table
            // order. Any failure is rethrown as an exception carrying only the fixed message, and
            // this method does not undo the calls already made for earlier rows.
            try
            {
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Library.Business.Cls_HangHoa HangHoa = new Library.Business.Cls_HangHoa();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setHangHoa(ref HangHoa, dr);
                            // The find key is the stored ID, so an edited goods code still locates
                            // its row.
                            HangHoa.ID_HangHoa_find = dr["ID_HangHoa", DataRowVersion.Original].ToString();
                            HangHoa.doUpdate();
                            break;
                        case DataRowState.Added:
                            setHangHoa(ref HangHoa, dr);
                            HangHoa.doInsert();
                            break;
                        // A deleted row has no current values, so the key is read from its
                        // Original version.
                        case DataRowState.Deleted:
                            HangHoa.ID_HangHoa_find = dr["ID_HangHoa", DataRowVersion.Original].ToString();
                            HangHoa.doDelete();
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
                // Deleted rows are skipped; added rows that follow them are still checked.
                if (dr.RowState == DataRowState.Deleted) continue;
                string key = dr["ID_HangHoa"].ToString();
                // Only rows in the Added state are looked up against stored codes; modified rows
                // pass without a lookup.
                if (dr.RowState == DataRowState.Added)
                {
                    if (Library.Business.Cls_HangHoa.Exits_Key(key))
                        throw new Exception(Controller_Common.ThongBaoNhapBiTrung(str_Key_Description, key));
                }
            }
        }

        #endregion


    }


}
