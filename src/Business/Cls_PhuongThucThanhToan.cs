/*
 * Maps one row of tbPhuongThucThanhToan to properties whose names match the SQL parameters, so
 * each method hands the object itself to DBcommon.ExecuteSQL for binding; updates and deletes find
 * the row through ID_PhuongThucThanhToan_find, not the current code.
 */
namespace Library.Business
{
    /// <summary>
    /// Phương thức thanh toán (tbPhuongThucThanhToan), keyed by its code.
    /// </summary>
    public class Cls_PhuongThucThanhToan
    {
        public string ID_PhuongThucThanhToan { get; set; }
        public string TenPhuongThucThanhToan { get; set; }
        /// <summary>
        /// Holds the code the row had when it was read; it must be set before doUpdate or doDelete,
        /// which both match on it.
        /// </summary>
        public string ID_PhuongThucThanhToan_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbPhuongThucThanhToan (ID_PhuongThucThanhToan, TenPhuongThucThanhToan) VALUES (@ID_PhuongThucThanhToan, @TenPhuongThucThanhToan)", this);
        }

        public void doUpdate()
        {
            // Setting the code from @ID_PhuongThucThanhToan while matching on the _find value lets
            // a code be renamed in place.
            DBcommon.ExecuteSQL("UPDATE tbPhuongThucThanhToan SET ID_PhuongThucThanhToan = @ID_PhuongThucThanhToan, TenPhuongThucThanhToan = @TenPhuongThucThanhToan WHERE ID_PhuongThucThanhToan = @ID_PhuongThucThanhToan_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbPhuongThucThanhToan WHERE ID_PhuongThucThanhToan = @ID_PhuongThucThanhToan_find", this);
        }

        public static bool Exits_Key(string ID_PhuongThucThanhToan)
        {
            // Gives true when at least one row has this code.
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbPhuongThucThanhToan WHERE ID_PhuongThucThanhToan = @ID_PhuongThucThanhToan", new { ID_PhuongThucThanhToan }).Rows.Count > 0;
        }
    }
}
