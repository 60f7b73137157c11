/*
 * Writes tbDoiTuong rows from one object whose properties supply the @ parameters.
 * ID_DoiTuong_find picks the row for an update or delete, and Exits_Key tells whether a code is
 * stored.
 */
namespace Library.Business
{
    /// <summary>
    /// Loại đối tượng (tbDoiTuong), the kind of a partner, keyed by its code ID_DoiTuong.
    /// </summary>
    public class Cls_DoiTuong
    {
        public string ID_DoiTuong { get; set; }
        public string TenDoiTuong { get; set; }
        public string GhiChu { get; set; }
        public string ID_DoiTuong_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbDoiTuong (ID_DoiTuong, TenDoiTuong, GhiChu) VALUES (@ID_DoiTuong, @TenDoiTuong, @GhiChu)", this);
        }

        public void doUpdate()
        {
            // The code is in SET and the old code in WHERE, so an update can change a kind's code
            // along with its name and note.
            DBcommon.ExecuteSQL("UPDATE tbDoiTuong SET ID_DoiTuong = @ID_DoiTuong, TenDoiTuong = @TenDoiTuong, GhiChu = @GhiChu WHERE ID_DoiTuong = @ID_DoiTuong_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbDoiTuong WHERE ID_DoiTuong = @ID_DoiTuong_find", this);
        }

        public static bool Exits_Key(string ID_DoiTuong)
        {
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbDoiTuong WHERE ID_DoiTuong = @ID_DoiTuong", new { ID_DoiTuong }).Rows.Count > 0;
        }
    }
}
