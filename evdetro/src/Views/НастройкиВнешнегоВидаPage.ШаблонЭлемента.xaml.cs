/*
 * Builds the item template for the appearance settings page: each tile stacks an image and a
 * caption above a price inside a shadowed frame. Its contents come from the item's own properties,
 * and its colours, corner radius, height, border and background come from the item's nested
 * СтильПлитки object, all through string binding paths.
 */
using evdetro.ViewModels;
using evdetro.Models;
using KlientDB;
using SaleDB;
using SQLite;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    public partial class НастройкиВнешнегоВидаPage : ContentPage
    {
        private DataTemplate СоздатьШаблонПлитки()
        {
            // The factory lambda runs once for each realised item, so every tile gets its own
            // fresh set of views rather than sharing instances.
            return new DataTemplate(() =>
            {
                var картинка = new Image
                {
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(0, 5, 0, 0)
                };
                картинка.SetBinding(Image.SourceProperty, "ImageSource");
                картинка.SetBinding(VisualElement.HeightRequestProperty, "ВысотаКартинки");

                var содержание = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(5, 0, 5, 5),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
                };
                содержание.SetBinding(Label.TextProperty, "Содержание");
                // The path is followed link by link from the bound item. If any link is null, the
                // binding yields nothing and the label keeps its default colour.
                содержание.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                var верх = new StackLayout
                {
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                верх.Children.Add(картинка);
                верх.Children.Add(содержание);

                var цена = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 0, 5),
                    VerticalOptions = LayoutOptions.End
                };
                цена.SetBinding(Label.TextProperty, "Цена");
                // The price is hidden for any item whose ЭтоНеГруппа is false.
                цена.SetBinding(VisualElement.IsVisibleProperty, "ЭтоНеГруппа");
                цена.SetBinding(Label.TextColorProperty, "СтильПлитки.Цена.Цвет.Значение");

                var содержимоеПлитки = new StackLayout { Spacing = 0 };
                содержимоеПлитки.Children.Add(верх);
                содержимоеПлитки.Children.Add(цена);

                // The width is fixed at 100, while the height comes from the style, so tiles line
                // up in width even when their styles differ in height.
                var плитка = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 100,
                    Padding = new Thickness(0),
                    Margin = new Thickness(5),
                    Content = содержимоеПлитки
                };
                плитка.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                плитка.SetBinding(VisualElement.HeightRequestProperty, "СтильПлитки.ВысотаПлитки");
                плитка.SetBinding(VisualElement.BackgroundProperty, "СтильПлитки.ГрадиентФона.Значение");
                плитка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var обёртка = new StackLayout { Spacing = 0 };
                обёртка.Children.Add(плитка);

                // The Grid is the template's root view; the frame sits inside it, two layouts
                // deep.
                var сетка = new Grid();
                сетка.Children.Add(обёртка);
                return сетка;
            });
        }
    }
}
