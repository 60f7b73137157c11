/*
 * Writes tbDVT rows from one object whose properties feed each statement's @ parameters;
 * ID_DVT_find names the row an update or delete acts on.
 */
namespace Library.Business
{
    /// <summary>
    /// Đơn vị tính (tbDVT), keyed by its code ID_DVT.
    /// </summary>
    public class Cls_DVT
    {
        public string ID_DVT { get; set; }
        public string TenDVT { get; set; }
        public bool Hidden { get; set; }
        public string ID_DVT_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbDVT (ID_DVT, TenDVT, Hidden) VALUES (@ID_DVT, @TenDVT, @Hidden)", this);
        }

        /// <summary>
        /// The code is set along with the name, so a unit can be renamed: ID_DVT_find = "CAI" with
        /// ID_DVT = "CHIEC" moves the row to the new code.
        /// </summary>
        public void doUpdate_ALL()
        {
            DBcommon.ExecuteSQL("UPDATE tbDVT SET ID_DVT = @ID_DVT, TenDVT = @TenDVT, Hidden = @Hidden WHERE ID_DVT = @ID_DVT_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbDVT WHERE ID_DVT = @ID_DVT_find", this);
        }

        public static bool Exits_Key(string ID_DVT)
        {
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbDVT WHERE ID_DVT = @ID_DVT", new { ID_DVT }).Rows.Count > 0;
        }
    }
}
