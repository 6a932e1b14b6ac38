/*
 * Edits the profile fields ФИО and Телефон, which are kept as key–value constants in the local
 * SQLite database through ConstantSQLite. The form is filled from that store on construction and
 * again after every answer. Обновить calls ПолучитьПрофиль, and Сохранить writes the fields
 * locally before calling УстановитьПрофиль. Both paths end in ПолученОтветПрофиль, which re-reads
 * the store and clears busy.
 */
using System.Windows.Input;
using Xamarin.Forms;
using KlientDB;
using evdetro.Services;
using evdetro.Views;
using evdetro.Models;
using KlientDB.API;
using evdetro.Data;
using Шифрование0;
using ConstantSQLite = evdetro.Models.ConstantSQLite;

namespace evdetro.ViewModels
{
    public class ПрофильViewModel : BaseViewModel
    {

        
        private Стиль стиль;

        public Стиль СтильДанные
        {
            get { return стиль; }
            set { SetProperty(ref стиль, value); }
        }

        private string фио;

        public string ФИО
        {
            get { return фио; }
            // Null is coerced to an empty string, so after construction ФИО is never null when
            // SaveItem stores it.
            set { SetProperty(ref фио, value ?? ""); }
        }

        private string телефон;

        public string Телефон
        {
            get { return телефон; }
            set { SetProperty(ref телефон, value ?? ""); }
        }

        public bool ЕстьДоставка { get; set; }

        private Command onОбновить;

        public ICommand OnОбновить
        {
            get
            {
                return onОбновить ?? (onОбновить = new Command(Обновить));
            }
        }

        private void Обновить()
        {
            IsBusy = true;
            ConstantSQLite константы = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            константы.Ответ += ПолученОтветПрофиль;
            константы.ПолучитьПрофиль();
        }

        private Command onСохранить;

        public ICommand OnСохранить
        {
            get
            {
                return onСохранить ?? (onСохранить = new Command(Сохранить));
            }
        }

        /// <summary>
        /// Stores ФИО and Телефон locally before УстановитьПрофиль, so the reload in
        /// ПолученОтветПрофиль shows the edited values. ClicKey runs before any of this.
        /// </summary>
        private void Сохранить()
        {
            evdetro.Services.SQLiteBase.ClicKey();
            ConstantSQLite константы = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            константы.SaveItem("ФИО", ФИО);
            константы.SaveItem("Телефон", Телефон);
            константы.Ответ += ПолученОтветПрофиль;
            константы.УстановитьПрофиль();
        }

        public ПрофильViewModel()
        {

            ОбновитьДанныеФормы();
            СтильДанные = (Стиль.СтильСервиса);
            // Tints the refresh icon with the text colour of the apply button from the shared
            // style.
            СтильДанные.Иконки.ИконкаОбновитьИзменитьЦвет(СтильДанные.КнопкаПрименить.Текст.Цвет);
            Title = СтильДанные.ПодключениеЗаголовокНадпись;
        }

        private void ОбновитьДанныеФормы()
        {
            ConstantSQLite константы = new ConstantSQLite(KlientDB.API.SQLiteBase.DataBase.database);
            ФИО = константы.Получить("ФИО");
            Телефон = константы.Получить("Телефон");
            // The delivery flag is the office's "ЕстьДоставка" setting, as the style reads it.
            ЕстьДоставка = константы.Получить("ЕстьДоставка") == "да";
            
        }

        /// <summary>
        /// Shared answer handler for both requests. It ignores message and error, re-reads the form
        /// from the local store and clears busy.
        /// </summary>
        public void ПолученОтветПрофиль(string message, string error)
        {
            ОбновитьДанныеФормы();
            IsBusy = false;
        }


    }
}
