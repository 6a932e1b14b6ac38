/*
 * Builds the item template for a list: each cell is a shadowed frame holding an image on the left
 * and two stacked, centred labels on the right. Every visual value except fixed sizes and spacing
 * comes from bindings to the list item, including text, image source and the tile style's colours
 * and corner radius. The nested class t turns that template into concrete cell content on demand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.Services;
using evdetro.Мероприятия.ViewModel;
using evdetro.Мероприятия.View;

namespace evdetro.Мероприятия.View
{
    public partial class ГостиКарточкаPage : ContentPage
    {
        private ContentPage Page;
        private ListView customListView1;

        private sealed class t
        {
            internal object[] parentValues;
            internal ГостиКарточкаPage root;

            /// <summary>
            /// Each call builds a new DataTemplate and immediately creates content from it, so
            /// every call yields a separate ViewCell with its own controls and bindings.
            /// </summary>
            internal object LoadDataTemplate() => СоздатьШаблонКарточки().CreateContent();
        }
  

        private static DataTemplate СоздатьШаблонКарточки()
        {
            // The factory runs once per created cell; the bindings name no source, so they resolve
            // against the cell's BindingContext, which is the list item.
            return new DataTemplate(() =>
            {
                var наименование = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                наименование.SetBinding(Label.TextProperty, "НаименованиеПолное");
                // Both labels bind their colour to the same style path, so the name and the
                // summary always share one text colour.
                наименование.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                var содержание = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                содержание.SetBinding(Label.TextProperty, "КраткоеСодержание");
                содержание.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                var тексты = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                тексты.Children.Add(наименование);
                тексты.Children.Add(содержание);

                var картинка = new Image();
                // Added first to the horizontal row below, the image sits to the left of the text
                // column.
                картинка.SetBinding(Image.SourceProperty, "Картинка.КартинкаЭлемента");

                var строка = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                строка.Children.Add(картинка);
                строка.Children.Add(тексты);

                // With zero padding the row fills the frame edge to edge, and the 5-unit margin
                // keeps neighbouring tiles apart.
                var рамка = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 150,
                    HeightRequest = 80,
                    Padding = new Thickness(0),
                    Margin = new Thickness(5),
                    Content = строка
                };
                рамка.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                рамка.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
                рамка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var сетка = new Grid();
                сетка.Children.Add(рамка);

                // This margin adds 5 units on the left and right only, with none above or below.
                var внутренний = new StackLayout
                {
                    IsVisible = true,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                внутренний.Children.Add(сетка);

                var внешний = new StackLayout();
                внешний.Children.Add(внутренний);

                return new ViewCell { View = внешний };
            });
        }
	}
}
