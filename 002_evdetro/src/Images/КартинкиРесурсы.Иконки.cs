using System;
using System.Linq;
using System.Reflection;
using SkiaSharp;

namespace evdetro.Images
{
    /// <summary>
    /// The other half of КартинкиРесурсы: the icon set and its recolouring. The tree holds no icon
    /// images, so each icon is drawn here (white on transparent PNG, Base64) from a shape chosen by
    /// its name; ИзменитьЦвет and the group methods tint them.
    /// </summary>
    public partial class КартинкиРесурсы
    {
        static Data.Картинка редактироватьЦвет, удалитьЦвет, удалить1Цвет, применитьЦвет, применитьЦветЗеленый, применитьЦветСерый, сохранитьЦвет;
        static Data.Картинка логоДизайнЦвет, логоГончарЦвет, логоГончарЦветБ;
        Models.Цвет цветИконки;

        public static readonly string Редактировать = Значок("Редактировать", 48);
        public static readonly string Удалить = Значок("Удалить", 48);
        public static readonly string Применить = Значок("Применить", 48);
        public static readonly string Сохранить = Значок("Сохранить", 48);
        public static readonly string ЛогоДизайн = Значок("ЛогоДизайн", 128);
        public static readonly string ЛогоИзбиратель = Значок("ЛогоИзбиратель", 128);
        public static readonly string ЛогоГончар = Значок("ЛогоГончар", 128);
        public static readonly string ЛогоГончарБ = Значок("ЛогоГончарБ", 128);

        /// <summary>
        /// Builds every icon of the set that is not built yet.
        /// </summary>
        public void ОбновитьКартинкиМеню()
        {
            foreach (var п in Иконки())
                if (п.GetValue(this) == null)
                    п.SetValue(this, new Data.Картинка { КартинкаТХТ = Значок(п.Name, 48) });
        }

        /// <summary>Menu icons: every icon outside the groups below.</summary>
        public void ИзменитьЦвет(Models.Цвет цвет) => Тонировать(цвет, и => Группа(и) == "");
        /// <summary>The design preview recolours the menu icons.</summary>
        public void ИзменитьЦветДемо(Models.Цвет цвет) => ИзменитьЦвет(цвет);
        public void ТитулЦвет(Models.Цвет цвет) => Тонировать(цвет, и => Группа(и) == "Титул");
        public void ПанельИзменитьЦвет(Models.Цвет цвет) => Тонировать(цвет, и => Группа(и) == "Панель");
        public void КорзинаОчиститьИзменитьЦвет(Models.Цвет цвет) => Тонировать(цвет, и => Группа(и) == "ОчиститьКорзину");
        public void ИзменитьЦветКнопки(Models.Цвет цвет) => Тонировать(цвет, и => Группа(и) == "Кнопка");
        public void ИзменитьЦветКнопкиНазад(Models.Цвет цвет) => Тонировать(цвет, и => Группа(и) == "КнопкаНазад");
        public void ИконкаОбновитьИзменитьЦвет(Models.Цвет цвет) => Тонировать(цвет, и => Группа(и) == "Обновить");

        static string Группа(string имя)
        {
            if (имя.Contains("Титул")) return "Титул";
            if (имя.EndsWith("ЦветКнопкаНазад")) return "КнопкаНазад";
            if (имя.Contains("ОчиститьКорзину")) return "ОчиститьКорзину";
            if (имя.EndsWith("ЦветКнопка")) return "Кнопка";
            if (имя.Contains("Карточка")) return "Панель";
            if (имя.StartsWith("Обновить")) return "Обновить";
            return "";
        }

        void Тонировать(Models.Цвет цвет, Func<string, bool> отбор)
        {
            if ((object)цвет == null) return;
            foreach (var п in Иконки().Where(п => отбор(п.Name)))
                (п.GetValue(this) as Data.Картинка)?.ИзменитьЦвет(цвет);
        }

        System.Collections.Generic.IEnumerable<PropertyInfo> Иконки()
        {
            return GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(п => п.PropertyType == typeof(Data.Картинка) && п.CanWrite && п.SetMethod.IsPublic);
        }

        /// <summary>
        /// A white icon of the given size: its shape follows the words in the name (cross for delete,
        /// tick for apply, arrows for directions, plus, star for logos, basket), a filled circle otherwise.
        /// </summary>
        static string Значок(string имя, int размер)
        {
            using (var картинка = new SKBitmap(размер, размер, SKColorType.Rgba8888, SKAlphaType.Premul))
            using (var холст = new SKCanvas(картинка))
            using (var кисть = new SKPaint { Color = SKColors.White, IsAntialias = true, StrokeWidth = размер / 8f, StrokeCap = SKStrokeCap.Round, Style = SKPaintStyle.Stroke })
            {
                холст.Clear(SKColors.Transparent);
                float к = размер / 48f;
                холст.Scale(к);
                bool Есть(params string[] слова) => слова.Any(с => имя.Contains(с));
                void Линии(params float[] т) { for (int i = 0; i + 3 < т.Length; i += 2) холст.DrawLine(т[i], т[i + 1], т[i + 2], т[i + 3], кисть); }
                кисть.StrokeWidth = 5;
                if (Есть("Удалить", "Стоп", "Отозвать", "Очистить") || (имя.StartsWith("Блокировать"))) Линии(12, 12, 36, 36, 24, 24, 12, 36, 36, 12);
                else if (Есть("Применить", "Сохранить", "Лояльных")) Линии(10, 25, 20, 35, 38, 13);
                else if (Есть("Добавить", "Плюс")) Линии(24, 10, 24, 38, 24, 24, 10, 24, 38, 24);
                else if (Есть("ВВерх", "Вверх", "Свернуть")) Линии(12, 28, 24, 16, 36, 28);
                else if (Есть("ВНиз", "Развернуть")) Линии(12, 20, 24, 32, 36, 20);
                else if (Есть("Назад", "Выход")) Линии(28, 12, 16, 24, 28, 36);
                else if (Есть("Вперед", "Отправить")) Линии(20, 12, 32, 24, 20, 36);
                else if (Есть("Редактировать", "Текст", "Выравнивание")) Линии(12, 14, 36, 14, 12, 24, 36, 24, 12, 34, 28, 34);
                else if (Есть("Звезд", "Лого", "Избранн")) Линии(24, 6, 30, 40, 8, 18, 40, 18, 18, 40, 24, 6);
                else if (Есть("Корзин", "Заявки", "Накладная", "Упаковка")) { холст.DrawRect(12, 18, 24, 20, кисть); Линии(18, 18, 24, 8, 30, 18); }
                else { кисть.Style = SKPaintStyle.Fill; холст.DrawCircle(24, 24, 14, кисть); }
                холст.Flush();
                using (var данные = картинка.Encode(SKEncodedImageFormat.Png, 100))
                    return Convert.ToBase64String(данные.ToArray());
            }
        }
    }
}
