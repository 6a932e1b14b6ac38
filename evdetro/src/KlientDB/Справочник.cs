/*
 * Defines the base catalog entry with change notifications, and a reflection-based text codec for
 * it and other objects. ПоляТХТ selects public read/write properties of simple types that lack
 * [Ignore], ordered by name, and writes them as "name#-#value" pairs joined by "#$#", or reads
 * them back. Справочник.GetHash uses the same property set for a values-only fingerprint.
 * Заполнить copies same-named properties from another object and then re-raises display
 * notifications. A link "Id#-#Наименование" round-trips through ПолучитьСсылку and
 * ЗаполнитьПоСсылке.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using SQLite;

namespace KlientDB
{
    /// <summary>
    /// Элемент справочника: ключ, наименование, группа, цвета плитки. Строка таблицы sqlite-net у
    /// наследников; поля объектов (картинки, родитель) не хранятся.
    /// </summary>
    public class Справочник : INotifyPropertyChanged
    {
        [PrimaryKey]
        public string Id { get; set; } = "";
        public string IdParent { get; set; } = "";
        private string наименование;
        public string Наименование
        {
            get => наименование;
            // НАИМЕНОВАНИЕ is derived from this value, so bound lists get notified for both.
            set { наименование = value; OnPropertyChanged(); OnPropertyChanged(nameof(НАИМЕНОВАНИЕ)); }
        }
        /// <summary>
        /// Наименование в верхнем регистре, для поиска в списках.
        /// </summary>
        [Ignore]
        public string НАИМЕНОВАНИЕ => (Наименование ?? "").ToUpper();
        private string наименованиеПолное;
        /// <summary>
        /// Полное наименование плитки; у записи без своего - ее Наименование (записанное как свое
        /// не хранится, так что переименованная запись показывает новое).
        /// </summary>
        public string НаименованиеПолное
        {
            // The property is not [Ignore], so GetHash and ПоляТХТ.Получить emit the name even
            // when the field is null.
            get => string.IsNullOrEmpty(наименованиеПолное) ? Наименование : наименованиеПолное;
            // The value is compared with the Наименование current at assignment time. Example:
            // with Наименование "Хлеб", setting "Хлеб" stores null; after renaming to "Батон", the
            // getter returns "Батон".
            set => наименованиеПолное = value == Наименование ? null : value;
        }
        public string Содержание { get; set; }
        public bool ЭтоГруппа { get; set; }
        /// <summary>
        /// Создан на устройстве и еще не записан на сервер.
        /// </summary>
        public bool ЭтоНовый { get; set; }
        private bool выделен;
        [Ignore]
        public bool Выделен
        {
            get => выделен;
            set { выделен = value; OnPropertyChanged(); }
        }
        public string ЦветФонаТХТ { get; set; }
        public string ЦветТекстаТХТ { get; set; }
        public string ЦветРамкаТХТ { get; set; }

        public Справочник() { }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Копия объекта (черновик карточки); подписчики событий не копируются.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone is shallow, so reference-typed fields are shared with the original.
            var копия = (Справочник)MemberwiseClone();
            // Without this, edits to the draft would fire the original's UI handlers.
            копия.PropertyChanged = null;
            return копия;
        }

        /// <summary>
        /// Отпечаток содержимого: значения всех хранимых полей одной строкой.
        /// </summary>
        public string GetHash()
        {
            // Only values are joined, in ordinal name order, so two objects with equal stored
            // fields give the same string.
            return string.Join("#-#", ПоляТХТ.Свойства(GetType()).Select(p => ПоляТХТ.ВТекст(p.GetValue(this))));
        }

        /// <summary>
        /// Переносит в этот объект значения одноименных полей источника.
        /// </summary>
        public void Заполнить<F>(F источник)
        {
            if (источник == null) return;
            foreach (var pi in ПоляТХТ.Открытые(источник.GetType()))
            {
                // Indexers and write-only properties cannot be read plainly, so they are skipped.
                if (!pi.CanRead || pi.GetIndexParameters().Length > 0) continue;
                // The target is chosen by name only, from the most-derived declaration. Unlike
                // ПоляТХТ.Свойства, [Ignore] properties such as Выделен are copied too.
                var цель = ПоляТХТ.Открытые(GetType()).FirstOrDefault(p => p.Name == pi.Name);
                if (цель == null || !цель.CanWrite || цель.SetMethod == null || !цель.SetMethod.IsPublic) continue;
                // IsAssignableFrom ignores numeric conversions, so an int source is not copied
                // into a long target.
                if (!цель.PropertyType.IsAssignableFrom(pi.PropertyType)) continue;
                цель.SetValue(this, pi.GetValue(источник));
            }
            // Auto-properties such as the colours raise no events themselves, so the view is
            // refreshed once here.
            ОбновитьОтображение();
        }

        /// <summary>
        /// Ссылка на элемент: "Id#-#Наименование"; читается ЗаполнитьПоСсылке.
        /// </summary>
        public string ПолучитьСсылку()
        {
            return Id + "#-#" + Наименование;
        }

        public void ЗаполнитьПоСсылке(string ссылка)
        {
            // A null link becomes one empty part, giving Id "" and Наименование "". For
            // "5#-#A#-#B" only "A" is taken as the name.
            var части = (ссылка ?? "").Split(new[] { "#-#" }, StringSplitOptions.None);
            Id = части[0];
            Наименование = части.Length > 1 ? части[1] : "";
        }

        public virtual void ОбновитьОтображение()
        {
            OnPropertyChanged(nameof(Наименование));
            OnPropertyChanged(nameof(НаименованиеПолное));
            OnPropertyChanged(nameof(ЦветФонаТХТ));
            OnPropertyChanged(nameof(ЦветТекстаТХТ));
            OnPropertyChanged(nameof(ЦветРамкаТХТ));
        }

        public virtual string ПолучитьПолеСортировки()
        {
            return Наименование ?? "";
        }

        /// <summary>
        /// Истина, когда оба обозначают один элемент (или оба пусты).
        /// </summary>
        public static bool Сравнить(Справочник a, Справочник b)
        {
            // Two nulls are equal and one null is not. Otherwise only Id is compared, so a renamed
            // copy still matches.
            if (a == null || b == null) return a == null && b == null;
            return a.Id == b.Id;
        }
    }

    /// <summary>
    /// Текстовая форма объекта: пары "имя#-#значение", соединенные "#$#" (так же пишет и читает сервер).
    /// </summary>
    public static class ПоляТХТ
    {
        public const string Запись = "#$#";
        public const string Поле = "#-#";

        public static IEnumerable<PropertyInfo> Свойства(Type тип)
        {
            // Ordinal ordering keeps Получить and GetHash output stable across runs and cultures.
            return Открытые(тип).Where(p => p.CanRead && p.CanWrite && p.SetMethod != null && p.SetMethod.IsPublic
                && p.GetIndexParameters().Length == 0 && Простой(p.PropertyType) && p.GetCustomAttribute<IgnoreAttribute>() == null)
                .OrderBy(p => p.Name, StringComparer.Ordinal);
        }

        /// <summary>
        /// Открытые свойства экземпляра, по одному на имя: из самого производного класса (скрытые new не повторяются).
        /// </summary>
        public static IEnumerable<PropertyInfo> Открытые(Type тип)
        {
            var имена = new HashSet<string>();
            // Walking from the derived type toward its bases, the first name seen wins, so a
            // property hidden with new yields only the derived one.
            for (var т = тип; т != null; т = т.BaseType)
                foreach (var p in т.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (имена.Add(p.Name)) yield return p;
        }

        static bool Простой(Type t)
        {
            // Unwrapping makes int?, DateTime? and similar count as simple.
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t == typeof(DateTime);
        }

        public static string ВТекст(object значение)
        {
            switch (значение)
            {
                case null: return "";
                // The "o" format round-trips with the RoundtripKind parse in ИзТекста. This case
                // and the Enum case must precede IFormattable, which both types implement.
                case DateTime d: return d.ToString("o", CultureInfo.InvariantCulture);
                case bool b: return b ? "1" : "0";
                // Enums are written as their number, and ИзТекста reads them back with int.Parse.
                case Enum e: return Convert.ToInt32(e).ToString(CultureInfo.InvariantCulture);
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return значение.ToString();
            }
        }

        public static object ИзТекста(string текст, Type тип)
        {
            тип = Nullable.GetUnderlyingType(тип) ?? тип;
            if (тип == typeof(string)) return текст;
            // An empty string gives default for value types (0, false, DateTime.MinValue) and null
            // for other types.
            if (string.IsNullOrEmpty(текст)) return тип.IsValueType ? Activator.CreateInstance(тип) : null;
            // The values "1", "true" in any case, and "Да" all read as true; anything else is
            // false.
            if (тип == typeof(bool)) return текст == "1" || текст.Equals("true", StringComparison.OrdinalIgnoreCase) || текст == "Да";
            if (тип == typeof(DateTime)) return DateTime.Parse(текст, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (тип.IsEnum) return Enum.ToObject(тип, int.Parse(текст, CultureInfo.InvariantCulture));
            // A decimal comma is accepted, so "12,5" converts to 12.5 under the invariant culture.
            return Convert.ChangeType(текст.Replace(',', '.'), тип, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Текст всех хранимых полей объекта.
        /// </summary>
        public static string Получить(object объект, string запись = Запись, string поле = Поле)
        {
            // Example output: "Id#-#5#$#ЭтоГруппа#-#0#$#Наименование#-#Хлеб…", in ordinal name
            // order.
            return string.Join(запись, Свойства(объект.GetType()).Select(p => p.Name + поле + ВТекст(p.GetValue(объект))));
        }

        /// <summary>
        /// Заполняет поля объекта из текста; незнакомые имена пропускаются.
        /// </summary>
        public static void Заполнить(object объект, string данные, string запись = Запись, string поле = Поле)
        {
            // A null or empty string leaves every field unchanged.
            if (string.IsNullOrEmpty(данные)) return;
            // The keys are unique because Открытые yields each name once.
            var свойства = Свойства(объект.GetType()).ToDictionary(p => p.Name);
            foreach (var пара in данные.Split(new[] { запись }, StringSplitOptions.None))
            {
                // The split is at the first field separator, so a value may itself contain "#-#".
                // Pairs without a separator are skipped.
                int i = пара.IndexOf(поле, StringComparison.Ordinal);
                if (i < 0) continue;
                if (свойства.TryGetValue(пара.Substring(0, i), out var p))
                    p.SetValue(объект, ИзТекста(пара.Substring(i + поле.Length), p.PropertyType));
            }
        }
    }
}
