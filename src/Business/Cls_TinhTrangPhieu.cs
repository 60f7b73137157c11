/*
 * Maps one row of tbTinhTrangPhieu the same way, with properties bound by name as SQL parameters
 * and TinhTrangPhieu_find naming the row to update or delete, so the status code itself can
 * change.
 */
namespace Library.Business
{
    /// <summary>
    /// Tình trạng phiếu (tbTinhTrangPhieu): the text of each slip status, keyed by the status code.
    /// </summary>
    public class Cls_TinhTrangPhieu
    {
        public int TinhTrangPhieu { get; set; }
        public string MoTaTinhTrangPhieu { get; set; }
        public bool Hidden { get; set; }
        /// <summary>
        /// The code as read; doUpdate writes TinhTrangPhieu over it where this value matches.
        /// </summary>
        public int TinhTrangPhieu_find { get; set; }

        public void doInsert()
        {
            DBcommon.ExecuteSQL("INSERT INTO tbTinhTrangPhieu (TinhTrangPhieu, MoTaTinhTrangPhieu, Hidden) VALUES (@TinhTrangPhieu, @MoTaTinhTrangPhieu, @Hidden)", this);
        }

        public void doUpdate()
        {
            DBcommon.ExecuteSQL("UPDATE tbTinhTrangPhieu SET TinhTrangPhieu = @TinhTrangPhieu, MoTaTinhTrangPhieu = @MoTaTinhTrangPhieu, Hidden = @Hidden WHERE TinhTrangPhieu = @TinhTrangPhieu_find", this);
        }

        public void doDelete()
        {
            DBcommon.ExecuteSQL("DELETE FROM tbTinhTrangPhieu WHERE TinhTrangPhieu = @TinhTrangPhieu_find", this);
        }
    }
}
