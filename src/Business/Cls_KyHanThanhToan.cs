/*
 * Writes tbKyHanThanhToan rows from one object whose properties fill the @ parameters.
 * ID_KyHanThanhToan_find picks the row to update or delete, and Exits_Key checks a code. A term
 * stores its length as a whole number of days in SoNgayKyHanThanhToan.
 */
namespace Library.Business
{
    /// <summary>
    /// Kỳ hạn thanh toán (tbKyHanThanhToan), a payment term in days, keyed by its code.
    /// </summary>
    public class Cls_KyHanThanhToan
    {
        public string ID_KyHanThanhToan { get; set; }
        public string MoTaKyHanThanhToan { get; set; }
        public int SoNgayKyHanThanhToan { get; set; }
        public string ID_KyHanThanhToan_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbKyHanThanhToan (ID_KyHanThanhToan, MoTaKyHanThanhToan, SoNgayKyHanThanhToan) VALUES (@ID_KyHanThanhToan, @MoTaKyHanThanhToan, @SoNgayKyHanThanhToan)", this);
        }

        public void doUpdate()
        {
            // SET includes the code, so an update can change it, with the old code in
            // ID_KyHanThanhToan_find.
            DBcommon.ExecuteSQL("UPDATE tbKyHanThanhToan SET ID_KyHanThanhToan = @ID_KyHanThanhToan, MoTaKyHanThanhToan = @MoTaKyHanThanhToan, SoNgayKyHanThanhToan = @SoNgayKyHanThanhToan WHERE ID_KyHanThanhToan = @ID_KyHanThanhToan_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbKyHanThanhToan WHERE ID_KyHanThanhToan = @ID_KyHanThanhToan_find", this);
        }

        public static bool Exits_Key(string ID_KyHanThanhToan)
        {
            return DBcommon.GetDataTable_SQL("SELECT 1 FROM tbKyHanThanhToan WHERE ID_KyHanThanhToan = @ID_KyHanThanhToan", new { ID_KyHanThanhToan }).Rows.Count > 0;
        }
    }
}
