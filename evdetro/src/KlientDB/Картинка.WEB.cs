using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using KlientDB.API;

namespace KlientDB
{
    /// <summary>
    /// Обмен картинки с сервером: таблица сервера "Картинки" (запись с Id = ID) и "Видео" (Id, Данные — Base64 файла).
    /// </summary>
    public partial class Картинка<T>
    {
        public event Шифрование0.Событие Ответ;

        /// <summary>
        /// Получает картинку по ID с сервера, записывает ее в таблицу и отвечает через Ответ.
        /// </summary>
        public void UPDate()
        {
            ИдетЗагрузка = true;
            ЗапросWEB.Выполнить("ПолучитьКартинки", ЗапросWEB.Пакет(null, "Ids", ID), (данные, ошибка) =>
            {
                var запись = ошибка == "" ? ПакетДанных.РазобратьЗаписи(данные).FirstOrDefault() : null;
                if (запись != null)
                {
                    ЗапросWEB.Заполнить(this, запись);
                    // Read from the server, the picture was not made here: the uploader's own flags stay behind.
                    ЭтоСоздатель = ВложениеВыгружено = false;
                    ВложениеЗагружено = ТипМедиа != "1";
                    ТребуетсяЗагрузка = false;
                    Save();
                    ОбновитьImageВсе();
                    OnPropertyChanged(nameof(СтатусВидео));
                }
                ИдетЗагрузка = false;
                Ответ?.Invoke(данные, ошибка);
            });
        }

        /// <summary>
        /// Записывает картинку на сервер (таблица "Картинки", Id = ID) и отвечает через Ответ.
        /// </summary>
        public void Записать()
        {
            ЗапросWEB.Выполнить("ЗаписатьКартинки", ЗапросWEB.Пакет(this, "Id", ID), (данные, ошибка) => Ответ?.Invoke(данные, ошибка));
        }

        /// <summary>
        /// То же в фоне; пока загрузка идет, повторный вызов ничего не делает.
        /// </summary>
        public void UPDateФоново()
        {
            if (ИдетЗагрузка) return;
            UPDate();
        }

        /// <summary>
        /// Загружает видео в файл ПолучитьПутьКФайлуПоИД().
        /// </summary>
        public void UPDateВидео()
        {
            try
            {
                var данные = ЗапросWEB.ВыполнитьСразу("ПолучитьВидео", ЗапросWEB.Пакет(null, "Ids", ID), out string ошибка);
                var запись = ошибка == "" ? ПакетДанных.РазобратьЗаписи(данные).FirstOrDefault() : null;
                if (запись != null && запись.TryGetValue("Данные", out var видео) && видео != "")
                {
                    File.WriteAllBytes(ПолучитьПутьКФайлуПоИД(), Convert.FromBase64String(видео));
                    ВложениеЗагружено = true;
                    Save();
                    OnPropertyChanged("ПутьКВложению");
                    OnPropertyChanged(nameof(СтатусВидео));
                }
                Ответ?.Invoke(данные, ошибка);
            }
            finally
            {
                идетЗагрузкаВидео = false;
            }
        }

        /// <summary>
        /// Запускает загрузку видео в фоне, если это видео чужое и его файла еще нет.
        /// </summary>
        public void ЗагрузитьВидеоФоново()
        {
            if (ТипМедиа != "1" || ЭтоСоздатель || ВложениеЗагружено || идетЗагрузкаВидео) return;
            идетЗагрузкаВидео = true;
            Task.Run(() => UPDateВидео());
        }

        /// <summary>
        /// Выгружает файл видео на сервер и отмечает ВложениеВыгружено.
        /// </summary>
        public void ВыгрузитьВидео()
        {
            ЗапросWEB.ВыполнитьСразу("ЗаписатьВидео", ЗапросWEB.Пакет(null, "Id", ID, "Данные", ПолучитьВидео()), out string ошибка);
            if (ошибка == "")
            {
                ВложениеВыгружено = true;
                Save();
                OnPropertyChanged(nameof(СтатусВидео));
            }
            Ответ?.Invoke("", ошибка);
        }
    }
}
