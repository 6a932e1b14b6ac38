/*
 * Builds, in code, the visual tree for one task row in the task list page and wraps it in a
 * ViewCell. The row is a framed tile: an upper part with a date, author and status icon over the
 * task text, a one-unit separator, and a lower part with due date, executor and answer. Every
 * label comes from one factory so they share font, alignment and a text-colour binding. All data
 * arrives through bindings resolved against the cell's BindingContext, so the tree holds no task
 * state itself.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СписокЗадачPage : ContentPage
    {
        private sealed partial class ШаблонСтроки
        {
            internal object[] parentValues;
            internal СписокЗадачPage root;
            /// <summary>
            /// Binding path shared by every label's text colour and the separator's background, so
            /// one value colours all text and the divider line.
            /// </summary>
            private const string ПутьЦветаТекста = "СтильЗадачи.Текст.Цвет.Значение";
            /// <summary>
            /// Shared by the tile's background and the lower part's background, so the lower part
            /// matches the tile.
            /// </summary>
            private const string ПутьЦветаФона = "СтильЗадачи.ГрадиентФона.Цвет";
            /// <summary>
            /// Bound to IsVisible on five nested layers, from the tile out to the outer panel, so a
            /// false value hides the whole row content at any level.
            /// </summary>
            private const string ПутьВидимости = "ПоказыватьВСпискеЗадачи";

            /// <summary>
            /// Creates a fresh element tree on each call. Nothing is cached, so every cell gets its
            /// own controls and bindings.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var надписьДаты = СоздатьНадпись();
                надписьДаты.Text = "Дата: ";

                var дата = СоздатьНадпись();
                дата.SetBinding(Label.TextProperty, "ДатаТХТ");

                var автор = СоздатьНадпись();
                автор.SetBinding(Label.TextProperty, "АвторТХТ");

                var статус = new Image
                {
                    WidthRequest = 20d,
                    HeightRequest = 20d
                };
                статус.SetBinding(Image.SourceProperty, "СтатусЗадачиКартинка.КартинкаЭлемента");

                // EndAndExpand takes the header row's leftover width and pushes the 20×20 status
                // icon to the right edge. The margin is left 0, top 1, right 5, bottom 0.
                var панельСтатуса = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0d, 1d, 5d, 0d)
                };
                панельСтатуса.Children.Add(статус);

                // Zero padding and spacing keep the date caption, date and author flush against
                // each other.
                var заголовок = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0d),
                    Spacing = 0d
                };
                заголовок.Children.Add(надписьДаты);
                заголовок.Children.Add(дата);
                заголовок.Children.Add(автор);
                заголовок.Children.Add(панельСтатуса);

                var содержание = СоздатьНадпись();
                содержание.SetBinding(Label.TextProperty, "Содержание");
                содержание.HeightRequest = 30d;

                // Upper and lower parts are each 48 high and the separator is 1. With the frame's
                // top padding of 3 this gives 48 + 1 + 48 + 3 = 100, which matches the tile's
                // HeightRequest.
                var верхняяЧасть = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 48d,
                    Spacing = 0d
                };
                верхняяЧасть.Children.Add(заголовок);
                верхняяЧасть.Children.Add(содержание);

                var разделитель = new BoxView
                {
                    HeightRequest = 1d,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Uses the text-colour path, not the background path, so the divider contrasts
                // with the tile the way the text does.
                разделитель.SetBinding(VisualElement.BackgroundColorProperty, ПутьЦветаТекста);

                var надписьСрока = СоздатьНадпись();
                надписьСрока.Text = "Дата: ";

                var срок = СоздатьНадпись();
                срок.SetBinding(Label.TextProperty, "ТребуетсяКДатеТХТ");

                var исполнитель = СоздатьНадпись();
                исполнитель.SetBinding(Label.TextProperty, "Исполнитель");

                var строкаИсполнения = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                строкаИсполнения.Children.Add(надписьСрока);
                строкаИсполнения.Children.Add(срок);
                строкаИсполнения.Children.Add(исполнитель);

                var ответ = СоздатьНадпись();
                ответ.SetBinding(Label.TextProperty, "Ответ");

                var нижняяЧасть = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 48d,
                    Spacing = 0d
                };
                // Only the lower part gets an explicit background. The upper part has none set, so
                // the frame's bound background shows behind it.
                нижняяЧасть.SetBinding(VisualElement.BackgroundColorProperty, ПутьЦветаФона);
                нижняяЧасть.Children.Add(строкаИсполнения);
                нижняяЧасть.Children.Add(ответ);

                var содержимоеПлитки = new StackLayout
                {
                    Spacing = 0d
                };
                содержимоеПлитки.SetBinding(VisualElement.IsVisibleProperty, ПутьВидимости);
                содержимоеПлитки.Children.Add(верхняяЧасть);
                содержимоеПлитки.Children.Add(разделитель);
                содержимоеПлитки.Children.Add(нижняяЧасть);

                // The fixed 150×100 request, with a margin of 5 on every side, sets the tile's
                // size inside the row.
                var плитка = new Frame
                {
                    HeightRequest = 100d,
                    HasShadow = true,
                    WidthRequest = 150d,
                    Padding = new Thickness(0d, 3d, 0d, 0d),
                    Margin = new Thickness(5d),
                    Content = содержимоеПлитки
                };
                плитка.SetBinding(VisualElement.IsVisibleProperty, ПутьВидимости);
                плитка.SetBinding(Frame.CornerRadiusProperty, "СтильЗадачи.Скругление");
                плитка.SetBinding(VisualElement.BackgroundColorProperty, ПутьЦветаФона);
                плитка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                // Holds the tile as its only child.
                var сетка = new Grid();
                сетка.SetBinding(VisualElement.IsVisibleProperty, ПутьВидимости);
                сетка.Children.Add(плитка);

                var внутренняяПанель = new StackLayout
                {
                    Margin = new Thickness(5d, 0d, 5d, 0d)
                };
                внутренняяПанель.SetBinding(VisualElement.IsVisibleProperty, ПутьВидимости);
                внутренняяПанель.Children.Add(сетка);

                var внешняяПанель = new StackLayout();
                внешняяПанель.SetBinding(VisualElement.IsVisibleProperty, ПутьВидимости);
                внешняяПанель.Children.Add(внутренняяПанель);

                // The returned ViewCell's View is the outermost panel, so the cell's
                // BindingContext flows down to every binding above.
                return new ViewCell
                {
                    View = внешняяПанель
                };
            }

            /// <summary>
            /// Each call returns a new Label with micro font size, centred text, horizontal padding
            /// of 5 and its TextColor already bound. Callers only add a Text value or a Text
            /// binding.
            /// </summary>
            private static Label СоздатьНадпись()
            {
                var надпись = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(5d, 0d, 5d, 0d),
                    VerticalOptions = LayoutOptions.Start
                };
                надпись.SetBinding(Label.TextColorProperty, ПутьЦветаТекста);
                return надпись;
            }
        }
    }
}
