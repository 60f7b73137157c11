/*
 * Maps a tbCauHinh row to an object: each statement takes its @ parameters from this object's
 * properties of the same names, and ID_find picks the row an update or delete touches.
 */
using System.Data;

namespace Library.Business
{
    /// <summary>
    /// Cấu hình (tbCauHinh): one setting a row, ThamSo its name and GiaTri its value; the caller
    /// gives the ID.
    /// </summary>
    public class Cls_CauHinh
    {
        public int ID { get; set; }
        public string ThamSo { get; set; }
        public string GiaTri { get; set; }
        public bool Hidden { get; set; }
        public int ID_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbCauHinh (ID, ThamSo, GiaTri, Hidden) VALUES (@ID, @ThamSo, @GiaTri, @Hidden)", this);
        }

        /// <summary>
        /// ID is not in SET, so an update never renumbers the row.
        /// </summary>
        public void doUpdate()
        {
            DBcommon.ExecuteSQL("UPDATE tbCauHinh SET ThamSo = @ThamSo, GiaTri = @GiaTri, Hidden = @Hidden WHERE ID = @ID_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbCauHinh WHERE ID = @ID_find", this);
        }

        /// <summary>
        /// True when getDataTable_My returns any row for ID.
        /// </summary>
        public static bool Exits_Key(int ID)
        {
            return getDataTable_My(ID).Rows.Count > 0;
        }

        public static DataTable getDataTable_My(int ID)
        {
            return DBcommon.GetDataTable_SQL("SELECT * FROM tbCauHinh WHERE ID = @ID", new { ID });
        }
    }
}
