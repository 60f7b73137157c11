/*
 * Reads and writes settings rows keyed by an integer ID through the Cls_CauHinh business layer.
 * The working year is kept in row 1, and that row is created the first time it is read.
 */
using System;
using System.Data;
using Library;
using Library.Business;
namespace Library.Controller
{
    public class Controller_CauHinh : Library.Business.Cls_CauHinh
    {
        /// <summary>
        /// Returns the working year. If row 1 is absent, it inserts the current year and returns
        /// it. Any exception, including a GiaTri that is not numeric, falls back to the current
        /// year without writing anything.
        /// </summary>
        public static int GetNamLamViec()
        {
            try
            {
                if (!Library.Business.Cls_CauHinh.Exits_Key(1))
                {
                    Library.Business.Cls_CauHinh m_Class_Business = new Library.Business.Cls_CauHinh();
                    m_Class_Business.ID = 1;
                    m_Class_Business.ThamSo = "Năm làm việc";
                    m_Class_Business.GiaTri = DateTime.Now.Year.ToString();
                    m_Class_Business.Hidden = false;
                    m_Class_Business.doInsert();
                    return DateTime.Now.Year;
                }
                return Convert.ToInt32(Library.Business.Cls_CauHinh.getDataTable_My(1).Rows[0]["GiaTri"]);
            }
            catch
            {
                return DateTime.Now.Year;
            }
        }
        /// <summary>
        /// Rewrites GiaTri for an existing setting, keeps its stored ThamSo and always writes
        /// Hidden as false. Returns false without writing when no row has that ID.
        /// </summary>
        public static bool CapNhatGiaTri(int iD, string giaTri)
        {
            DataTable dtTmp = Library.Business.Cls_CauHinh.getDataTable_My(iD);
            if (dtTmp.Rows.Count > 0)
            {
                Controller_CauHinh m_Class_Business = new Controller_CauHinh();
                m_Class_Business.ID_find = iD;
                m_Class_Business.ID = iD;
                m_Class_Business.ThamSo = dtTmp.Rows[0]["ThamSo"].ToString();
                m_Class_Business.GiaTri = giaTri;
                m_Class_Business.Hidden = false;
                m_Class_Business.doUpdate();
                return true;
            }
            return false;
        }

    }


}
