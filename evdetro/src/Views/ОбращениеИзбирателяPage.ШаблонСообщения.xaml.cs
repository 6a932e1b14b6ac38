/*
 * Builds, in code, the list cell for one message: a framed bubble with up to four images, video
 * overlays and loading spinners, a date and author line, formatted text and a counter button. Each
 * visual element takes its data through bindings on the cell's binding context. The string
 * property ТипСообщения drives data triggers that pick the bubble colour and the spacer beside it,
 * and so decide which side the bubble sits on. Three static helpers build the triggers, setters
 * and spinners, and a lookup method resolves the text converter from page or application
 * resources.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro;
using evdetro.ViewModels;
using Xamarin.Essentials;
using Шифрование0;


namespace evdetro.Views
{
    public partial class ОбращениеИзбирателяPage : ContentPage
    {
        /// <summary>
        /// Returns a new, fully built ViewCell on each call, so the caller can use it as a template
        /// factory; nothing is shared between cells. The result is typed as object, so callers need
        /// to cast it to use it as a ViewCell.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var ячейка = new ViewCell();

            // The whole cell is turned by 180 degrees, so it reads upright only inside a container
            // that is itself turned by 180 degrees; removing this would flip every message.
            var перевернутыйСтек = new StackLayout { Rotation = 180, Spacing = 0 };
            // A horizontal row holds left spacer, bubble and right spacer; whichever spacer is
            // visible pushes the bubble to the other side.
            var строка = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };

            // Отступ слева для исходящих сообщений
            var отступИсходящих = new StackLayout { Margin = new Thickness(50, 10, 10, 0), IsVisible = false };
            // Visible only while ТипСообщения equals "Исходящая" or "Исходящие"; for any other
            // value, or once the value stops matching, the trigger's setter is undone and the
            // initial IsVisible false comes back.
            отступИсходящих.Triggers.Add(СоздатьТриггер(typeof(StackLayout), "ТипСообщения", "Исходящая",
                Установка(VisualElement.IsVisibleProperty, true)));
            отступИсходящих.Triggers.Add(СоздатьТриггер(typeof(StackLayout), "ТипСообщения", "Исходящие",
                Установка(VisualElement.IsVisibleProperty, true)));
            строка.Children.Add(отступИсходящих);

            // WidthRequest 244 matches the width used by every inner layout below, and the
            // absolute child sizes of 122 and 244 are worked out against it.
            var рамка = new Frame
            {
                BorderColor = Color.Black,
                CornerRadius = 10,
                Margin = new Thickness(20, 10, 10, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                WidthRequest = 244
            };
            // The three incoming spellings ("Входящий", "Входящая", "Входящие") each need their
            // own trigger, because a data trigger matches one exact value; each sets a green
            // background and start alignment.
            рамка.Triggers.Add(СоздатьТриггер(typeof(Frame), "ТипСообщения", "Входящий",
                Установка(VisualElement.BackgroundColorProperty, Color.FromHex("#d0ffd0")),
                Установка(View.HorizontalOptionsProperty, LayoutOptions.Start)));
            рамка.Triggers.Add(СоздатьТриггер(typeof(Frame), "ТипСообщения", "Входящая",
                Установка(VisualElement.BackgroundColorProperty, Color.FromHex("#d0ffd0")),
                Установка(View.HorizontalOptionsProperty, LayoutOptions.Start)));
            рамка.Triggers.Add(СоздатьТриггер(typeof(Frame), "ТипСообщения", "Входящие",
                Установка(VisualElement.BackgroundColorProperty, Color.FromHex("#d0ffd0")),
                Установка(View.HorizontalOptionsProperty, LayoutOptions.Start)));
            // An empty ТипСообщения gets the yellow background but no alignment setter, and the
            // right spacer below is shown for it too, so such a message sits on the left like an
            // incoming one.
            рамка.Triggers.Add(СоздатьТриггер(typeof(Frame), "ТипСообщения", "",
                Установка(VisualElement.BackgroundColorProperty, Color.FromHex("#ffffd0"))));
            // Outgoing types get EndAndExpand, which pushes the bubble right past the visible left
            // spacer, plus the yellow background.
            рамка.Triggers.Add(СоздатьТриггер(typeof(Frame), "ТипСообщения", "Исходящая",
                Установка(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand),
                Установка(VisualElement.BackgroundColorProperty, Color.FromHex("#ffffd0"))));
            рамка.Triggers.Add(СоздатьТриггер(typeof(Frame), "ТипСообщения", "Исходящие",
                Установка(View.HorizontalOptionsProperty, LayoutOptions.EndAndExpand),
                Установка(VisualElement.BackgroundColorProperty, Color.FromHex("#ffffd0"))));

            // Children stack top to bottom: single-image block, first image pair, second image
            // pair, date and author line, then text with counter.
            var содержимое = new StackLayout { Spacing = 0, Padding = new Thickness(0) };

            // Одна картинка
            var однаКартинка = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                WidthRequest = 244
            };
            // Shown only when КартинкаОдна is true; the pair layouts below have their own flags,
            // so the binding context must keep these flags consistent to avoid showing both a
            // single image and a pair.
            однаКартинка.SetBinding(VisualElement.IsVisibleProperty, new Binding("КартинкаОдна"));

            var картинка1 = new Image { Aspect = Aspect.AspectFill, WidthRequest = 244, HeightRequest = 220 };
            картинка1.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка1"));
            // With PositionProportional only x and y are proportions; the 244 by 244 size is
            // absolute, so x = (244 - 244) * 0 = 0 and the image fills the whole width.
            AbsoluteLayout.SetLayoutBounds(картинка1, new Rectangle(0, 0, 244, 244));
            AbsoluteLayout.SetLayoutFlags(картинка1, AbsoluteLayoutFlags.PositionProportional);
            картинка1.SetBinding(Image.SourceProperty, new Binding("Картинка1.КартинкаЭлемента"));
            однаКартинка.Children.Add(картинка1);

            // Overlay drawn above the image because it is added later; its source comes from
            // КартинкаВидео1 and it shows whenever image 1 exists.
            var видео1 = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            // Centred horizontally: x = (244 - 64) * 0.5 = 90; y is 40 percent of the free
            // vertical space.
            AbsoluteLayout.SetLayoutBounds(видео1, new Rectangle(0.5, 0.4, 64, 64));
            AbsoluteLayout.SetLayoutFlags(видео1, AbsoluteLayoutFlags.PositionProportional);
            видео1.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка1"));
            видео1.SetBinding(Image.SourceProperty, new Binding("КартинкаВидео1.КартинкаЭлемента"));
            однаКартинка.Children.Add(видео1);

            // Spinner at the same spot as the overlay, added last so it is drawn on top while
            // ИдетЗагрузка1 is true.
            однаКартинка.Children.Add(СоздатьИндикатор(new Rectangle(0.5, 0.4, 64, 64), "ИдетЗагрузка1"));
            содержимое.Children.Add(однаКартинка);

            // Первая и вторая картинки
            var двеКартинки = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0),
                WidthRequest = 244,
                HeightRequest = 180
            };
            // The whole pair block depends on ЕстьКартинка2, while each image inside also checks
            // its own flag.
            двеКартинки.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка2"));

            var левая1 = new Image
            {
                BackgroundColor = Color.Black,
                WidthRequest = 122,
                HeightRequest = 180,
                Margin = new Thickness(0, 0, 1, 0)
            };
            левая1.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка1"));
            // Left half: x = 0, width 122, which is exactly half of 244.
            AbsoluteLayout.SetLayoutBounds(левая1, new Rectangle(0, 0, 122, 180));
            AbsoluteLayout.SetLayoutFlags(левая1, AbsoluteLayoutFlags.PositionProportional);
            // The pair layout binds КартинкаЭлемента0, not the КартинкаЭлемента used by the
            // single-image block.
            левая1.SetBinding(Image.SourceProperty, new Binding("Картинка1.КартинкаЭлемента0"));
            двеКартинки.Children.Add(левая1);

            var левоеВидео1 = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            // Overlay over the left half: x = (244 - 64) * 0.15 = 27, y = (180 - 64) * 0.4 = 46.4.
            AbsoluteLayout.SetLayoutBounds(левоеВидео1, new Rectangle(0.15, 0.4, 64, 64));
            AbsoluteLayout.SetLayoutFlags(левоеВидео1, AbsoluteLayoutFlags.PositionProportional);
            левоеВидео1.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка1"));
            левоеВидео1.SetBinding(Image.SourceProperty, new Binding("КартинкаВидео1.КартинкаЭлемента"));
            двеКартинки.Children.Add(левоеВидео1);

            двеКартинки.Children.Add(СоздатьИндикатор(new Rectangle(0.15, 0.4, 64, 64), "ИдетЗагрузка1"));

            var правая2 = new Image
            {
                BackgroundColor = Color.Black,
                WidthRequest = 122,
                HeightRequest = 180,
                Margin = new Thickness(1, 0, 0, 0)
            };
            правая2.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка2"));
            // Proportional x of 1 places the right edge on the layout's right edge: x = (244 -
            // 122) * 1 = 122, directly after the left image.
            AbsoluteLayout.SetLayoutBounds(правая2, new Rectangle(1, 0, 122, 180));
            AbsoluteLayout.SetLayoutFlags(правая2, AbsoluteLayoutFlags.PositionProportional);
            правая2.SetBinding(Image.SourceProperty, new Binding("Картинка2.КартинкаЭлемента0"));
            двеКартинки.Children.Add(правая2);

            var правоеВидео2 = new Image { WidthRequest = 64, HeightRequest = 64, Margin = new Thickness(1) };
            // Mirrors the left overlay: x = (244 - 64) * 0.85 = 153, so both overlays sit 27 units
            // in from their outer edges.
            AbsoluteLayout.SetLayoutBounds(правоеВидео2, new Rectangle(0.85, 0.4, 64, 64));
            AbsoluteLayout.SetLayoutFlags(правоеВидео2, AbsoluteLayoutFlags.PositionProportional);
            правоеВидео2.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка2"));
            правоеВидео2.SetBinding(Image.SourceProperty, new Binding("КартинкаВидео2.КартинкаЭлемента"));
            двеКартинки.Children.Add(правоеВидео2);

            // Spinner for the second image; each slot has its own loading flag, so images can
            // finish loading independently.
            двеКартинки.Children.Add(СоздатьИндикатор(new Rectangle(0.85, 0.4, 64, 64), "ИдетЗагрузка2"));
            содержимое.Children.Add(двеКартинки);

            // Третья и четвертая картинки
            var ещеДвеКартинки = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 1, 0, 0),
                WidthRequest = 244,
                HeightRequest = 180
            };
            // Shown when ЕстьКартинка3 is true; the fourth image inside also checks ЕстьКартинка4,
            // so three images leave the right half empty.
            ещеДвеКартинки.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка3"));

            var левая3 = new Image
            {
                BackgroundColor = Color.Black,
                WidthRequest = 180,
                HeightRequest = 220,
                Margin = new Thickness(0, 0, 1, 0)
            };
            левая3.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка3"));
            // The 122 by 180 layout bounds fix the drawn size, so the 180 by 220 requests above do
            // not change where the image goes.
            AbsoluteLayout.SetLayoutBounds(левая3, new Rectangle(0, 0, 122, 180));
            AbsoluteLayout.SetLayoutFlags(левая3, AbsoluteLayoutFlags.PositionProportional);
            левая3.SetBinding(Image.SourceProperty, new Binding("Картинка3.КартинкаЭлемента0"));
            ещеДвеКартинки.Children.Add(левая3);

            var левоеВидео3 = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            AbsoluteLayout.SetLayoutBounds(левоеВидео3, new Rectangle(0.15, 0.4, 64, 64));
            AbsoluteLayout.SetLayoutFlags(левоеВидео3, AbsoluteLayoutFlags.PositionProportional);
            левоеВидео3.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка3"));
            левоеВидео3.SetBinding(Image.SourceProperty, new Binding("КартинкаВидео3.КартинкаЭлемента"));
            ещеДвеКартинки.Children.Add(левоеВидео3);

            ещеДвеКартинки.Children.Add(СоздатьИндикатор(new Rectangle(0.15, 0.4, 64, 64), "ИдетЗагрузка3"));

            var правая4 = new Image
            {
                BackgroundColor = Color.Black,
                WidthRequest = 180,
                HeightRequest = 220,
                Margin = new Thickness(1, 0, 0, 0)
            };
            AbsoluteLayout.SetLayoutBounds(правая4, new Rectangle(1, 0, 122, 180));
            AbsoluteLayout.SetLayoutFlags(правая4, AbsoluteLayoutFlags.PositionProportional);
            правая4.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка4"));
            правая4.SetBinding(Image.SourceProperty, new Binding("Картинка4.КартинкаЭлемента0"));
            ещеДвеКартинки.Children.Add(правая4);

            var правоеВидео4 = new Image { WidthRequest = 64, HeightRequest = 64, Margin = new Thickness(1) };
            AbsoluteLayout.SetLayoutBounds(правоеВидео4, new Rectangle(0.85, 0.4, 64, 64));
            AbsoluteLayout.SetLayoutFlags(правоеВидео4, AbsoluteLayoutFlags.PositionProportional);
            правоеВидео4.SetBinding(VisualElement.IsVisibleProperty, new Binding("ЕстьКартинка4"));
            правоеВидео4.SetBinding(Image.SourceProperty, new Binding("КартинкаВидео4.КартинкаЭлемента"));
            ещеДвеКартинки.Children.Add(правоеВидео4);

            // Same spinner position as the right overlay, driven by ИдетЗагрузка4.
            ещеДвеКартинки.Children.Add(СоздатьИндикатор(new Rectangle(0.85, 0.4, 64, 64), "ИдетЗагрузка4"));
            содержимое.Children.Add(ещеДвеКартинки);

            // Дата и автор
            var заголовок = new AbsoluteLayout { HorizontalOptions = LayoutOptions.FillAndExpand, WidthRequest = 244 };

            var дата = new Label
            {
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Padding = new Thickness(5, 0, 5, 0),
                HorizontalOptions = LayoutOptions.Start
            };
            дата.SetBinding(Label.TextProperty, new Binding("Дата"));
            // Date fills x from 0 to 110 at the top of the header line; height 15 fits one line of
            // micro text.
            AbsoluteLayout.SetLayoutBounds(дата, new Rectangle(0, 0, 110, 15));
            AbsoluteLayout.SetLayoutFlags(дата, AbsoluteLayoutFlags.PositionProportional);
            заголовок.Children.Add(дата);

            var автор = new Label
            {
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                Padding = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                IsVisible = true
            };
            автор.SetBinding(Label.TextProperty, new Binding("Автор"));
            // Right-aligned: with a width of 244 the author box starts at (244 - 150) * 1 = 94 and
            // ends at the right edge.
            AbsoluteLayout.SetLayoutBounds(автор, new Rectangle(1, 0, 150, 15));
            AbsoluteLayout.SetLayoutFlags(автор, AbsoluteLayoutFlags.PositionProportional);
            заголовок.Children.Add(автор);

            содержимое.Children.Add(заголовок);

            // Текст сообщения и счетчик новых
            var сетка = new Grid();

            var текст = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0, 5, 2)
            };
            // Content goes to FormattedText through the converter found under
            // "HtmlLabelConverter"; if the lookup returns null the binding carries no converter.
            текст.SetBinding(Label.FormattedTextProperty,
                new Binding("Содержание", converter: НайтиКонвертер("HtmlLabelConverter")));
            сетка.Children.Add(текст);

            // Round red badge of 25 by 25; the corner radius of 20 exceeds half the size, so the
            // corners form a circle.
            var новые = new Button
            {
                WidthRequest = 25,
                CornerRadius = 20,
                Padding = new Thickness(4),
                FontAttributes = FontAttributes.Bold,
                HeightRequest = 25,
                BorderColor = Color.White,
                BorderWidth = 2,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                BackgroundColor = Color.Red,
                Margin = new Thickness(0, 0, 0, 3)
            };
            новые.SetBinding(Button.TextProperty, new Binding("Новые"));
            // Text and badge share row 0 of the grid; the badge sits over the text's top right
            // corner through its End and Start options.
            Grid.SetRow(новые, 0);
            // Visibility follows Новый, with the triggers comparing against the strings "true" and
            // "false".
            новые.Triggers.Add(СоздатьТриггер(typeof(Button), "Новый", "true",
                Установка(VisualElement.IsVisibleProperty, true)));
            новые.Triggers.Add(СоздатьТриггер(typeof(Button), "Новый", "false",
                Установка(VisualElement.IsVisibleProperty, false)));
            // Further triggers hide the badge for "Исходящие" and "Поручения" types, so those
            // message types do not show the counter while these setters apply.
            новые.Triggers.Add(СоздатьТриггер(typeof(Button), "ТипСообщения", "Исходящие",
                Установка(VisualElement.IsVisibleProperty, false)));
            новые.Triggers.Add(СоздатьТриггер(typeof(Button), "ТипСообщения", "Поручения",
                Установка(VisualElement.IsVisibleProperty, false)));
            сетка.Children.Add(новые);

            содержимое.Children.Add(сетка);
            рамка.Content = содержимое;
            строка.Children.Add(рамка);

            // Отступ справа для входящих сообщений
            var отступВходящих = new StackLayout { Margin = new Thickness(50, 10, 10, 0), IsVisible = false };
            // Right spacer for the three incoming spellings, pushing the bubble to the left.
            отступВходящих.Triggers.Add(СоздатьТриггер(typeof(StackLayout), "ТипСообщения", "Входящий",
                Установка(VisualElement.IsVisibleProperty, true)));
            отступВходящих.Triggers.Add(СоздатьТриггер(typeof(StackLayout), "ТипСообщения", "Входящие",
                Установка(VisualElement.IsVisibleProperty, true)));
            отступВходящих.Triggers.Add(СоздатьТриггер(typeof(StackLayout), "ТипСообщения", "Входящая",
                Установка(VisualElement.IsVisibleProperty, true)));
            // An empty ТипСообщения also shows the right spacer, matching the empty-type handling
            // on the bubble.
            отступВходящих.Triggers.Add(СоздатьТриггер(typeof(StackLayout), "ТипСообщения", "",
                Установка(VisualElement.IsVisibleProperty, true)));
            строка.Children.Add(отступВходящих);

            // Only the row goes in the rotated stack, so the rotation turns the spacers and bubble
            // as one unit.
            перевернутыйСтек.Children.Add(строка);
            ячейка.View = перевернутыйСтек;
            return ячейка;
        }

        /// <summary>
        /// Builds a DataTrigger that binds to path on the cell's context and applies the given
        /// setters, in order, while the bound value equals value; with no setters the trigger does
        /// nothing.
        /// </summary>
        private static DataTrigger СоздатьТриггер(Type типЦели, string путь, object значение, params Setter[] установки)
        {
            var триггер = new DataTrigger(типЦели) { Binding = new Binding(путь), Value = значение };
            foreach (var установка in установки)
                триггер.Setters.Add(установка);
            return триггер;
        }

        /// <summary>
        /// Pairs a bindable property with the value a trigger puts on it while active.
        /// </summary>
        private static Setter Установка(BindableProperty свойство, object значение)
        {
            return new Setter { Property = свойство, Value = значение };
        }

        /// <summary>
        /// Makes a blue spinner at the given bounds whose visibility and running state both follow
        /// the same loading flag, so it is shown only while it spins.
        /// </summary>
        private static ActivityIndicator СоздатьИндикатор(Rectangle границы, string путьЗагрузки)
        {
            var индикатор = new ActivityIndicator { Color = Color.Blue };
            AbsoluteLayout.SetLayoutBounds(индикатор, границы);
            AbsoluteLayout.SetLayoutFlags(индикатор, AbsoluteLayoutFlags.PositionProportional);
            // Binding IsVisible as well as IsRunning keeps a stopped spinner from taking up space
            // or covering the image overlay.
            индикатор.SetBinding(VisualElement.IsVisibleProperty, new Binding(путьЗагрузки));
            индикатор.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(путьЗагрузки));
            return индикатор;
        }

        /// <summary>
        /// Resolves a converter by key, looking in the page's resources first, then the
        /// application's.
        /// </summary>
        private IValueConverter НайтиКонвертер(string ключ)
        {
            object значение;
            // The page dictionary wins over the application one when both have the key; a value
            // that is not an IValueConverter gives null through the as cast, and the application
            // resources are not tried.
            if (Resources != null && Resources.TryGetValue(ключ, out значение))
                return значение as IValueConverter;
            // The null-conditional check allows Application.Current to be missing without
            // throwing.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(ключ, out значение))
                return значение as IValueConverter;
            // Null means no converter, which the caller passes straight into the Binding.
            return null;
        }
    }
}
