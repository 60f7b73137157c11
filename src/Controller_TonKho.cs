/*
 * Passes stock-on-hand queries for one working period and warehouse straight to Get_Function,
 * either up to an end date or over a from-to date range.
 */
using System;
using System.Data;
using Library.Business;


namespace Library.Controller
{
    public class Controller_TonKho
    {
        public static DataTable GetTonKhoChung(int idKyLamViec, DateTime ngayKetThuc, string iD_Kho)
        {
            return Get_Function.TonKhoChung(idKyLamViec, ngayKetThuc, iD_Kho);
        }

        public static DataTable GetTonKhoChung_Ngay(int idKyLamViec, DateTime tuNgay, DateTime denNgay, string iD_Kho)
        {
            return Get_Function.TonKhoChung_Ngay(idKyLamViec, tuNgay, denNgay, iD_Kho);
        }
    }
}
