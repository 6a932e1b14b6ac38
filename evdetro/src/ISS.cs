using evdetro.Data;
using evdetro.Services;
using KlientDB.API;
using Xamarin.Forms;

namespace evdetro
{
    /// <summary>
    /// Common handler type for GetSpeech, GetShtrih and GetKey; the payload travels in SSEventArgs.
    /// </summary>
    public delegate void СобытиеSS(SSEventArgs message);

    /// <summary>
    /// SS интерфейс
    /// </summary>
    public interface ISS
    {

        /// <summary>
        /// Получить сущность который поддерживает интерфейс
        /// </summary>
        /// <returns></returns>
        evdetro.ISS GetISS();

        /// <summary>
        /// Получить размер картинки
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        int[] GetWidthHeight(byte[] image);

        /// <summary>
        /// Компрессия массива jpeg
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        byte[] CompressJEPG(byte[] image);

        /// <summary>
        /// Report received speech with this event.
        /// </summary>
        event СобытиеSS GetSpeech;

        /// <summary>
        /// Событие по штриху возвращает строку штриха
        /// </summary>
        event СобытиеSS GetShtrih;

        /// <summary>
        /// Событие с нажатием физической клавиши, возвращает код клави
        /// </summary>
        event СобытиеSS GetKey;

        /// <summary>
        /// Call to allow app to listen for speech again if the service is
        /// no longer listening and the appropriate setting is specified in
        /// CrossSpeechRecognition.
        /// </summary>
        void StartSpeech();

        /// <summary>
        /// Separate from ClearEventKey, which its summary limits to the key handler.
        /// </summary>
        void ClearEvent();

        void UpdateWidget();


        /// <summary>
        /// Обновить счетчик событий
        /// </summary>
        void ОбновитьСчетчик();

        /// <summary>
        /// Создать канал уведомлений
        /// </summary>
        void УстановитьКаналУведомлений();

        /// <summary>
        /// Добавить событие
        /// </summary>
        /// <param name="Данные"></param>
        void ВывестиСобытие(ОтветоличествоНовыхСообщений Данные);

        /// <summary>
        /// Добавить Маркер на карте
        /// </summary>
        /// <param name="Данные"></param>
        void ВывестиМаркер(ОтветоличествоНовыхСообщений Данные);

        /// <summary>
        /// Очистить обработчик Gey
        /// </summary>
        void ClearEventKey();

        /// <summary>
        /// Прзучание сигнала
        /// </summary>
        /// <param name="Длина"></param>
        void Beep(int Длина);

        /// <summary>
        /// Скрыть ПУ
        /// </summary>
        void СкрытьПанельУправления();

        /// <summary>
        /// Получить кадр из видео
        /// </summary>
        /// <param name="ИмяФайла"></param>
        /// <returns></returns>
        Картинка ПолучитьПервыйКадрВидео(string ИмяФайла);


        /// <summary>
        /// Формирует полный путь к файлу в виртуальном дирректории
        /// с заявленным ID
        /// </summary>
        /// <param name="ИД"></param>
        /// <returns></returns>
        string ПолучитьПутьКФайлуПоИД(string ИД, string Префикс, string Расширение);

    }
}
