/*
 * Writes tbNhomHang rows from one object whose properties fill the @ parameters; ID_NhomHang_find
 * names the row an update or delete acts on.
 */
namespace Library.Business
{
    /// <summary>
    /// Nhóm hàng (tbNhomHang), a goods group, keyed by its code ID_NhomHang.
    /// </summary>
    public class Cls_NhomHang
    {
        public string ID_NhomHang { get; set; }
        public string TenNhomHang { get; set; }
        public bool Hidden { get; set; }
        public string ID_NhomHang_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbNhomHang (ID_NhomHang, TenNhomHang, Hidden) VALUES (@ID_NhomHang, @TenNhomHang, @Hidden)", this);
        }

        /// <summary>
        /// Code, name and Hidden are all set, so ID_NhomHang_find = "VPP" with ID_NhomHang = "VP"
        /// renames the group.
        /// </summary>
        public void doUpdate_ALL()
        {
            DBcommon.ExecuteSQL("UPDATE tbNhomHang SET ID_NhomHang = @ID_NhomHang, TenNhomHang = @TenNhomHang, Hidden = @Hidden WHERE ID_NhomHang = @ID_NhomHang_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbNhomHang WHERE ID_NhomHang = @ID_NhomHang_find", this);
        }

        /// <summary>
        /// True when any row has this code.
        /// </summary>
        public static bool Exits_Key(string ID_NhomHang)
        {
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbNhomHang WHERE ID_NhomHang = @ID_NhomHang", new { ID_NhomHang }).Rows.Count > 0;
        }
    }
}
