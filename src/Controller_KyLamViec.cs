/*
 * Saves edits to working periods and reads the period that is currently open. doSAVE maps each
 * pending DataTable row to an insert, update or delete on Cls_KyLamViec, filling fields through
 * setKyLamViec. Get_KyLamViec builds an object from the first open-period row, and
 * KetChuyenKyLamViec passes that period's ID to the carry-forward procedure.
 */
using System;
using System.Data;

namespace Library.Controller
{
    public class Controller_KyLamViec : Library.Business.Cls_KyLamViec
    {
        #region Khai báo dữ liệu
        public const string str_NameTable_Description = "Kỳ làm việc";
        public const string str_Key_Description = "ID_KyLamViec";

        #endregion

        /// <summary>
        /// Copies the name, dates and open flag but not the key; doSAVE sets only the find key, and
        /// only for updates. Hidden is written as false on every insert and update.
        /// </summary>
        private static void setKyLamViec(ref Library.Business.Cls_KyLamViec KyLamViec, DataRow dr)
        {
            KyLamViec.TenKyLamViec = dr["TenKyLamViec"].ToString();
            KyLamViec.NgayBatDau = Convert.ToDateTime(dr["NgayBatDau"]);
            KyLamViec.NgayKetThuc = Convert.ToDateTime(dr["NgayKetThuc"]);
            KyLamViec.DangLamViec = Convert.ToBoolean(dr["DangLamViec"]);
            KyLamViec.Hidden = false;
        }

        #region Hàm cập nhật, lưu thay đổi

        /// <summary>
        /// Thực hiện Update,Insert, Delete dữ liệu thông qua các hàm Add-Update-Remove...(Class Business Layer)
        /// </summary>
        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // Returns false when nothing is pending. Any failure while writing surfaces as a
                // single fixed message.
                if (dtData.GetChanges() == null) return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Library.Business.Cls_KyLamViec KyLamViec = new Library.Business.Cls_KyLamViec();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setKyLamViec(ref KyLamViec, dr);
                            // An update locates its row by the current ID_KyLamViec value in the
                            // grid.
                            KyLamViec.ID_KyLamViec_find = Convert.ToInt32(dr[Controller_KyLamViec.str_Key_Description]);
                            KyLamViec.doUpdate();
                            break;
                        case DataRowState.Added:
                            setKyLamViec(ref KyLamViec, dr);
                            KyLamViec.doInsert();
                            break;
                        case DataRowState.Deleted:
                            KyLamViec.ID_KyLamViec_find = Convert.ToInt32(dr[Controller_KyLamViec.str_Key_Description, DataRowVersion.Original]);
                            KyLamViec.doDelete();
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
                string key = dr[Controller_KyLamViec.str_Key_Description].ToString();
            }
        }

        #endregion

        /// <summary>
        /// Lấy kỳ làm việc được mở hiện tại
        /// </summary>
        /// <returns></returns>
        public static Library.Business.Cls_KyLamViec Get_KyLamViec()
        {
            Library.Business.Cls_KyLamViec m_Class_Business = new Library.Business.Cls_KyLamViec();
            System.Data.DataTable dtTMP = Library.Business.Cls_KyLamViec.Get_Data_KyDangLamViec();
            // When no period is open, the object is returned with no fields filled from data.
            if (dtTMP.Rows.Count > 0)
            {
                // If several periods are open, only the first returned row is used.
                m_Class_Business.ID_KyLamViec = Convert.ToInt32(dtTMP.Rows[0][Controller_KyLamViec.str_Key_Description]);

                m_Class_Business.NgayBatDau = Convert.ToDateTime(dtTMP.Rows[0]["NgayBatDau"]);
                m_Class_Business.NgayKetThuc = Convert.ToDateTime(dtTMP.Rows[0]["NgayKetThuc"]);
                // The display name appends the start and end dates, formatted day/month/year, in
                // parentheses after the stored name.
                m_Class_Business.TenKyLamViec = dtTMP.Rows[0]["TenKyLamViec"].ToString() + " (từ " + m_Class_Business.NgayBatDau.ToString("dd/MM/yyy") + " đến " + m_Class_Business.NgayKetThuc.ToString("dd/MM/yyy") + ")";
                m_Class_Business.KyHieuPhieu = dtTMP.Rows[0]["KyHieuPhieu"].ToString();
            }
            return m_Class_Business;
        }

        public static void KetChuyenKyLamViec()
        {
            // Goes through Get_KyLamViec, so when no period is open the ID passed is the one left
            // on an unfilled object.
            Library.Business.Get_Proceuere.st_UC_KetChuyen(Get_KyLamViec().ID_KyLamViec);
        }
    }


}
