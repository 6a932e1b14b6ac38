/*
 * Describes a message stored in SQLite. Members marked [Ignore] are computed or view-only, and the
 * rest are columns; bindings are notified when selection or moderation status changes. Attached
 * pictures are kept as a comma-separated ID string in Картинки, and СписокКартинок builds picture
 * objects from it on first read and caches them. Every slot flag and slot height goes through
 * ПолучитьПоНомеру. УпаковатьКартинкиСоздатель works the other way: it saves pictures under the
 * message's Id and rebuilds Картинки, while the setters of Основание and СписокКартинок call
 * virtual hooks that are empty here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using KlientDB.API;
using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Результат модерации сообщения (число хранится в СтатусМодерацииЧисло).
    /// </summary>
    public enum РезультатМодерации
    {
        /// <summary>
        /// These numbers are what СтатусМодерацииЧисло stores, so renumbering the members changes
        /// the meaning of rows already saved.
        /// </summary>
        НеПроверено = 0,
        Отказано = 1,
        Нейтрально = 2,
        НеЛояльно = 3,
        Лояльно = 4
    }

    /// <summary>
    /// Сообщение: обращение, задача, пост обсуждения. Картинки — строкой ИД в Картинки, списком в СписокКартинок.
    /// </summary>
    public class Сообщение<TКартинка> : INotifyPropertyChanged where TКартинка : Картинка<TКартинка>, new()
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Содержание { get; set; }
        public string Автор { get; set; }
        public DateTime Дата { get; set; }
        public DateTime ДатаСвязи { get; set; }
        [Ignore]
        public string ДатаТХТ => Дата == default ? "" : Дата.ToString("dd.MM.yyyy HH:mm");
        public string ТипСообщения { get; set; }
        /// <summary>
        /// Сообщение избирателя, не исходящее от штаба.
        /// </summary>
        [Ignore]
        public bool ЭтоИзбиратель => ТипСообщения != "Исходящие";
        public string ТипОбъекта { get; set; }
        public string ИДОбъекта { get; set; }
        public string НаименованиеОбъекта { get; set; }
        public string ИДСтатья { get; set; }
        public string ИДКонтрагента { get; set; }
        public string ИДИсполнитель { get; set; }
        public string Исполнитель { get; set; }
        public string Действие { get; set; }
        /// <summary>
        /// Статус задачи: 0 новая, 1 в работе, 2 уточнить, 3 на проверку, 4 и 10 применить, 5 стоп.
        /// </summary>
        public int Адекватность { get; set; }
        /// <summary>
        /// Шаг истории задачи словами операции, задавшей Адекватность (карточка задачи).
        /// </summary>
        [Ignore]
        public string СостояниеИстория => Адекватность switch { 0 => "Новая", 1 => "В работу", 2 => "Уточнить задание", 3 => "Результат выполнения",
            4 => "Задача отозвана", 5 => "Имеются замечания", 10 => "Проверка прошла успешно", _ => "" };
        public bool Архив { get; set; }
        public bool ВРаботе { get; set; }
        public bool Новый { get; set; }
        public int Новые { get; set; }
        public bool Прочитан { get; set; }
        public bool НовыеВложения { get; set; }
        /// <summary>
        /// Сервер подтвердил получение отправленного сообщения.
        /// </summary>
        public bool Отправлен { get; set; }
        public DateTime ТребуетсяКДате { get; set; }
        [Ignore]
        public string ТребуетсяКДатеТХТ => ТребуетсяКДате == default ? "" : ТребуетсяКДате.ToString("dd.MM.yyyy");
        public string Ответ { get; set; }
        public int СтатусМодерацииЧисло { get; set; }
        [Ignore]
        public РезультатМодерации СтатусМодерации
        {
            // The cast does not check range, so a stored number such as 7 gives an unnamed enum
            // value rather than an error.
            get => (РезультатМодерации)СтатусМодерацииЧисло;
            // Both names are raised so that listeners of either the enum property or the number
            // property learn of the change.
            set { СтатусМодерацииЧисло = (int)value; OnPropertyChanged(); OnPropertyChanged(nameof(СтатусМодерацииЧисло)); }
        }
        public bool ЭтоМодератор { get; set; }
        /// <summary>
        /// ИД приложенных картинок через запятую.
        /// </summary>
        public string Картинки { get; set; }

        private bool выделен;
        [Ignore]
        public bool Выделен
        {
            get => выделен;
            set { выделен = value; OnPropertyChanged(); }
        }

        private Сообщение<TКартинка> основание;
        /// <summary>
        /// Сообщение, на которое это отвечает.
        /// </summary>
        [Ignore]
        public Сообщение<TКартинка> Основание
        {
            get => основание;
            set { основание = value; ОбновитьОснование(); }
        }
        [Ignore]
        public Сообщение<TКартинка> ОснованиеОтвета { get; set; }

        /// <summary>
        /// Writing this public field directly skips ОбновитьВидимостьКартинок, which is what
        /// УпаковатьКартинкиСоздатель does.
        /// </summary>
        public List<TКартинка> списокКартинок;
        /// <summary>
        /// Картинки сообщения; если список не задан, собирается из сохраненных по ИД из Картинки.
        /// </summary>
        [Ignore]
        public List<TКартинка> СписокКартинок
        {
            get
            {
                // The list is built only while the cache is empty, so later edits to Картинки are
                // not picked up. With an empty Картинки the result stays null, not an empty list.
                if (списокКартинок == null && !string.IsNullOrEmpty(Картинки))
                {
                    // Each entry keeps only the text before '#', so "a1#1,b2" creates pictures
                    // from "a1" and "b2", and empty entries from ",," are dropped. TКартинка needs
                    // a constructor taking a string, or Activator throws.
                    списокКартинок = Картинки.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(ид => (TКартинка)Activator.CreateInstance(typeof(TКартинка), ид.Split('#')[0])).ToList();
                }
                return списокКартинок;
            }
            set
            {
                списокКартинок = value;
                // Only the setter calls the hook; the lazy build in the getter does not.
                ОбновитьВидимостьКартинок();
            }
        }

        public TКартинка ПолучитьПоНомеру(int номер)
        {
            var список = СписокКартинок;
            // An out-of-range number or a missing list gives null, which the slot flags and
            // heights read as an empty slot.
            if (список == null || номер < 0 || номер >= список.Count) return null;
            return список[номер];
        }

        [Ignore] public bool ЕстьКартинка1 => ПолучитьПоНомеру(0) != null;
        [Ignore] public bool ЕстьКартинка2 => ПолучитьПоНомеру(1) != null;
        [Ignore] public bool ЕстьКартинка3 => ПолучитьПоНомеру(2) != null;
        [Ignore] public bool ЕстьКартинка4 => ПолучитьПоНомеру(3) != null;
        [Ignore] public int ВысотаКартинки1 => ВысотаСлота(0);
        [Ignore] public int ВысотаКартинки2 => ВысотаСлота(1);
        [Ignore] public int ВысотаКартинки3 => ВысотаСлота(2);
        [Ignore] public int ВысотаКартинки4 => ВысотаСлота(3);

        /// <summary>
        /// Высота показа картинки слота при ширине 400 (0 — слот пуст).
        /// </summary>
        int ВысотаСлота(int номер)
        {
            var к = ПолучитьПоНомеру(номер);
            if (к == null) return 0;
            // A zero width would divide by zero, so the slot gets a height of 400 instead.
            if (к.ШиринаКартинки == 0) return 400;
            // The height is scaled to width 400 with integer division: 800×600 gives 400*600/800 =
            // 300, and 1000×333 gives 133.
            return 400 * к.ВысотаКартинки / к.ШиринаКартинки;
        }

        /// <summary>
        /// Прикладывает картинки к сообщению как созданные этим пользователем: владелец, признак создателя, запись.
        /// </summary>
        public void УпаковатьКартинкиСоздатель(List<TКартинка> список)
        {
            foreach (var к in список)
            {
                // A missing ID is generated before saving, so both the picture row and the
                // reference list carry it.
                if (string.IsNullOrEmpty(к.ID)) к.ID = Guid.NewGuid().ToString();
                к.ЭтоСоздатель = true;
                // Владелец takes the current Id, so the message Id should already be set before
                // this call.
                к.Владелец = Id;
                к.Save();
            }
            Картинки = Картинка<TКартинка>.ПолучитьСписокСсылок(список);
            // The cache is set to this same list, so СписокКартинок returns these objects without
            // rebuilding them from Картинки.
            списокКартинок = список;
        }

        /// <summary>
        /// Удаляет сохраненные картинки этого владельца.
        /// </summary>
        public static void УдалитьКартинки(string владелец)
        {
            var db = SQLiteBase.DataBase.database;
            // The table name comes from the SQLite mapping of TКартинка, and the owner is passed
            // as a query parameter; only local rows are removed.
            db.Execute("DELETE FROM \"" + db.GetMapping<TКартинка>().TableName + "\" WHERE Владелец = ?", владелец);
        }

        /// <summary>
        /// These hooks are empty here and are called by the СписокКартинок and Основание setters;
        /// they are virtual so derived types can react.
        /// </summary>
        public virtual void ОбновитьВидимостьКартинок(TКартинка КартинкаОбновления = null, string ОбновляемыеПоля = "") { }
        public virtual void ОбновитьОснование() { }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the event is null and nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
