/*
 * Saves and validates edits to the warehouse list held in a DataTable, mapping each changed row
 * onto a Cls_DanhMucKho and calling its insert, update or delete. doCHECK looks up the ID_Kho of
 * each added row with Exits_Key and throws a duplicate-entry message on the first match. doSAVE
 * wraps any failure in one generic message. Both methods read the ID_Kho column directly, and the
 * constants serve only as display labels.
 */
using System;
using System.Data;
using Library.Business;

namespace Library.Controller
{
    public class Controller_DanhMucKho : Cls_DanhMucKho
    {
        public const string str_NameTable_Description = "Danh mục kho";
        /// <summary>
        /// Used only as the field label in the duplicate message; the rows are read through the
        /// ID_Kho column.
        /// </summary>
        public const string str_Key_Description = "Mã kho";

        /// <summary>
        /// STT and Hidden go through Convert, so a DBNull in either throws InvalidCastException;
        /// the text columns turn DBNull into an empty string.
        /// </summary>
        private static void setDanhMucKho(ref Cls_DanhMucKho DanhMucKho, DataRow dr)
        {
            DanhMucKho.STT = Convert.ToInt32(dr["STT"]);
            DanhMucKho.ID_Kho = dr["ID_Kho"].ToString();
            DanhMucKho.TenKho = dr["TenKho"].ToString();
            DanhMucKho.HoTenThuKho = dr["HoTenThuKho"].ToString();
            DanhMucKho.DienThoai = dr["DienThoai"].ToString();
            DanhMucKho.DiaChiKho = dr["DiaChiKho"].ToString();
            DanhMucKho.Hidden = Convert.ToBoolean(dr["Hidden"]);
        }

        /// <summary>
        /// Saves each changed warehouse row in turn; returns false when nothing changed. Updates go
        /// through doUpdate_ALL with the stored ID_Kho as the lookup key.
        /// </summary>
        public static bool doSAVE(DataTable dtData)
        {
            try
            {
                // GetChanges returns null when no row is added, modified or deleted, and that is
                // how false gets reported; the loop calls it again and works on that second copy.
                if (dtData.GetChanges() == null)
                    return false;
                foreach (DataRow dr in dtData.GetChanges().Rows)
                {
                    Cls_DanhMucKho _DanhMucKho = new Cls_DanhMucKho();
                    switch (dr.RowState)
                    {
                        case DataRowState.Modified:
                            setDanhMucKho(ref _DanhMucKho, dr);
                            // The lookup key is the stored ID_Kho, so an edited code still finds its row.
                            _DanhMucKho.ID_Kho_find = dr["ID_Kho", DataRowVersion.Original].ToString();
                            _DanhMucKho.doUpdate_ALL();
                            break;
                        case DataRowState.Added:
                            setDanhMucKho(ref _DanhMucKho, dr);
                            _DanhMucKho.doInsert();
                            break;
                        case DataRowState.Deleted:
                            // Reading a deleted row's current values throws, so the key comes from
                            // the Original version.
                            _DanhMucKho.ID_Kho_find = dr["ID_Kho", DataRowVersion.Original].ToString();
                            _DanhMucKho.doDelete();
                            break;
                    }
                }
                return true;
            }
            catch
            {
                // Every exception, including one from a single bad row partway through, is
                // replaced by this message; calls already made for earlier rows are not undone
                // here.
                throw new Exception("Quá trình lưu dữ liệu bị lỗi, xin vui lòng kiểm tra lại. \r" +
                    " -> Click nút [nạp lại dữ liệu] để nhập lại !");
            }
        }

        //----------------------------------------------------------------//
        public static void doCHECK(DataTable dtData)
        {
            if (dtData.GetChanges() == null)
                return;
            DataRowCollection drs = dtData.GetChanges().Rows;

            foreach (DataRow dr in drs)
            {
                // Deleted rows are skipped; rows after them are still checked for duplicates.
                if (dr.RowState == DataRowState.Deleted)
                    continue;

                string _value = dr["ID_Kho"].ToString();
                if (dr.RowState == DataRowState.Added)
                {
                    if (Cls_DanhMucKho.Exits_Key(_value))
                        throw new Exception(Controller_Common.ThongBaoNhapBiTrung(str_Key_Description, _value));
                }
            }
        }
    }
}
