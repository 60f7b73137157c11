using System;

namespace Library.Controller
{
    /// <summary>
    /// Messages shared by the controllers.
    /// </summary>
    public class Controller_Common
    {
        /// <summary>
        /// The message of a doCHECK that finds a new row whose code is already stored.
        /// </summary>
        public static string ThongBaoNhapBiTrung(string tenTruong, string giaTri)
        {
            return "Dữ liệu nhập bị trùng: " + tenTruong + " [" + giaTri + "] đã tồn tại, xin vui lòng nhập lại !";
        }
    }

    /// <summary>
    /// Turns an error into the text shown to the user.
    /// </summary>
    public class Controller_ERROR
    {
        /// <summary>
        /// The error's message followed by those of its inner causes, one a line.
        /// </summary>
        public static string BuildStringError(Exception ex)
        {
            string str = string.Empty;
            for (Exception e = ex; e != null; e = e.InnerException)
                str += "\r\n -> " + e.Message;
            return str;
        }
    }
}
