/*
 * Holds the signed-in employee in static properties and mirrors its Id into
 * KlientDB.API.SQLiteBase.ТекущийПользователь.
 */
using evdetro.Data;

namespace evdetro.ViewModels
{
    public class MainViewModel
    {
        internal static Сотрудники пользователь { set; get; }
        /// <summary>
        /// A non-null assignment also updates ТекущийПользователь, while null clears the user but
        /// leaves ТекущийПользователь unchanged. Writing пользователь directly skips that update.
        /// </summary>
        internal static Сотрудники Пользователь
        {
            set
            {
                пользователь = value;
                if(пользователь!=null)
                {
                    KlientDB.API.SQLiteBase.ТекущийПользователь = пользователь.Id;
                }
            }
            get
            {
                return пользователь;
            }
        }
        public MainViewModel()
        {

        }
    }
}
