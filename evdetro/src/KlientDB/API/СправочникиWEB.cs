using System;
using System.Collections.Generic;
using System.Linq;

namespace KlientDB.API
{
    public delegate void СобытиеОбъект(object данные, string ошибка);

    /// <summary>
    /// Справочник на сервере офиса: таблица с именем класса T (Статьи, Партнеры, Мероприятия …).
    /// Список приходит с версией данных, которую следующий запрос шлет, чтобы получить только новое.
    /// </summary>
    public class СправочникиWEB<T> where T : Справочник, new()
    {
        public delegate void СобытиеСписок(List<T> ответ, string ошибка, string датаОбновленияТХТ);
        public event СобытиеСписок ОтветСписок;
        public event СобытиеОбъект ОтветОбъект;
        public event Шифрование0.Событие ОтветНаСохранение;

        static string Таблица => typeof(T).Name;

        /// <summary>
        /// Вариант вида "имя=значение,имя=значение" становится полями тела запроса.
        /// </summary>
        public virtual void UpdateПараметры(ПакетДанных пакет, string Вариант)
        {
            foreach (var пара in (Вариант ?? "").Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                var ч = пара.Split(new[] { "=" }, 2, StringSplitOptions.None);
                пакет.ДобавитьТело(ч[0].Trim(), ч.Length > 1 ? ч[1] : "");
            }
        }

        /// <summary>
        /// ids: ид через запятую или "" (все); условия: "имя=значение,…"; версияДанных: из прошлого ответа.
        /// </summary>
        public void UpDate(string ids, string условия = "", string версияДанных = "")
        {
            var п = new ПакетДанныхКлиент();
            п.ДобавитьТело("Ids", ids ?? "");
            п.ДобавитьТело("ВерсияДанных", версияДанных ?? "");
            UpdateПараметры(п, условия);
            ЗапросWEB.Выполнить("Получить" + Таблица, п, (данные, ошибка) =>
                ОтветСписок?.Invoke(ЗапросWEB.Список<T>(данные), ошибка, ЗапросWEB.ВерсияДанных(данные, версияДанных)));
        }

        /// <summary>
        /// Обновляет объект на месте по его Id, затем ОтветОбъект.
        /// </summary>
        public void UpDateItem(T item, string вариант = "")
        {
            var п = new ПакетДанныхКлиент();
            var ид = item.Id ?? "";
            п.ДобавитьТело("Ids", ид);
            UpdateПараметры(п, вариант);
            ЗапросWEB.Выполнить("Получить" + Таблица, п, (данные, ошибка) =>
            {
                // Без Id объекта на сервере нет ("Ids" "" дал бы весь справочник). Судим по Id запроса:
                // сохранение, ответившее раньше, уже дало объекту Id, а ответ - весь справочник.
                var з = ид == "" ? null : ПакетДанных.РазобратьЗаписи(данные).FirstOrDefault();
                if (ошибка == "" && з == null) ошибка = "Объект не найден на сервере";
                if (з != null) ЗапросWEB.Заполнить(item, з);
                ОтветОбъект?.Invoke(item, ошибка);
            });
        }

        /// <summary>
        /// Записывает объект и его строки; ответ - его Id (новый объект получает Id от сервера).
        /// </summary>
        public void Save(T item, string вариант)
        {
            var п = ЗапросWEB.Пакет(item);
            UpdateПараметры(п, вариант);
            System.Threading.Tasks.Task.Run(() =>
            {
                string ошибка = ВыгрузитьКартинки(item);
                string данные = ошибка == "" ? ЗапросWEB.ВыполнитьСразу("Записать" + Таблица, п, out ошибка) : "";
                if (ошибка == "") ошибка = ВыгрузитьСостав(item, данные);
                ОтветНаСохранение?.Invoke(ошибка == "" ? данные : "", ошибка);
            });
        }

        /// <summary>
        /// Строки документа (свойства-коллекции элементов с полем IdДокумента, как Состав заявки) - в
        /// таблицу по имени их класса, с IdДокумента = Id объекта.
        /// </summary>
        static string ВыгрузитьСостав(T item, string id)
        {
            foreach (var св in typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0
                && p.PropertyType.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(p.PropertyType)
                && typeof(Справочник).IsAssignableFrom(p.PropertyType.GetGenericArguments()[0])
                && p.PropertyType.GetGenericArguments()[0].GetProperty("IdДокумента") != null))
            {
                if (!(св.GetValue(item) is System.Collections.IEnumerable строки)) continue;
                foreach (var строка in строки)
                {
                    var п = ЗапросWEB.Пакет(строка, "IdДокумента", id);
                    ЗапросWEB.ВыполнитьСразу("Записать" + строка.GetType().Name, п, out var ошибка);
                    if (ошибка != "") return ошибка;
                }
            }
            return "";
        }

        /// <summary>
        /// Картинки объекта (его свойства-картинки и списки картинок), созданные здесь и еще не
        /// выгруженные - на сервер, как у статьи и сообщения.
        /// </summary>
        static string ВыгрузитьКартинки(T item)
        {
            foreach (var св in typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var тип = св.PropertyType.IsGenericType && typeof(System.Collections.IEnumerable).IsAssignableFrom(св.PropertyType)
                    ? св.PropertyType.GetGenericArguments()[0] : св.PropertyType;
                while (тип != null && !(тип.IsGenericType && тип.GetGenericTypeDefinition() == typeof(Картинка<>))) тип = тип.BaseType;
                if (тип == null || !(св.GetValue(item) is object значение)) continue;
                var тк = тип.GetGenericArguments()[0];
                var картинки = typeof(Enumerable).GetMethod("Cast").MakeGenericMethod(тк).Invoke(null, new[] { значение as System.Collections.IEnumerable ?? new[] { значение } });
                var ошибка = (string)typeof(ЗапросWEB).GetMethod("ВыгрузитьКартинки").MakeGenericMethod(тк).Invoke(null, new[] { картинки });
                if (ошибка != "") return ошибка;
            }
            // Картинки блоков описания карточки (Содержание, у товара Описание), как у статьи.
            var баз = typeof(T);
            while (баз != null && !(баз.IsGenericType && баз.GetGenericTypeDefinition() == typeof(СправочникСКартинкой<,>))) баз = баз.BaseType;
            if (баз == null) return "";
            var метод = typeof(СправочникиWEB<T>).GetMethod(nameof(ВыгрузитьКартинкиДокумента), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .MakeGenericMethod(баз.GetGenericArguments());
            foreach (var имя in new[] { "Содержание", "Описание" })
            {
                var ошибка = (string)метод.Invoke(null, new[] { typeof(T).GetProperty(имя)?.GetValue(item) });
                if (ошибка != "") return ошибка;
            }
            return "";
        }

        static string ВыгрузитьКартинкиДокумента<TК, TЦ>(string текст) where TК : Картинка<TК>, new() where TЦ : Цвет0, new()
        {
            var документ = new ДокументПросмотр<ДокументСтрока<TК, TЦ>, TК, TЦ>();
            документ.Заполнить(текст);
            return ЗапросWEB.ВыгрузитьКартинки(документ.Строки.Where(с => с.СписокКартинок != null).SelectMany(с => с.СписокКартинок));
        }
    }
}
