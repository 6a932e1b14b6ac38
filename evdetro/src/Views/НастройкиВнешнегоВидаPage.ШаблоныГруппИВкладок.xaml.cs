/*
 * Builds in code the data templates for tiles and tab headers on the appearance settings page. The
 * tile template nests an image and a caption inside a frame whose corner radius, background,
 * border colour and text colour all bind through the item's СтильПлитки path, so one style object
 * drives each tile's look. The tab header template overlaps two labels and a box, and IsCurrent
 * switches between the plain and the highlighted header. Each call builds and returns a new view
 * tree, so no views are shared between items.
 */
namespace evdetro.Views
{
    using Xamarin.Forms;

    public partial class НастройкиВнешнегоВидаPage : ContentPage
    {

        private sealed partial class ШаблонПлитки
        {

            /// <summary>
            /// Returns a new StackLayout wrapping the frame on every call. All bindings resolve
            /// against the item the template is applied to, and paths ending in .Значение expect
            /// the style members to expose that property.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var рамка = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 150D,
                    Padding = new Thickness(0D),
                    Margin = new Thickness(5D)
                };
                // If any link in these paths, such as СтильПлитки, is null, the bound property
                // stays at its default value.
                рамка.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                рамка.SetBinding(VisualElement.BackgroundProperty, "СтильПлитки.ГрадиентФона.Значение");
                рамка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var картинка = new Image
                {
                    Aspect = Aspect.AspectFit,
                    Margin = new Thickness(5D)
                };
                картинка.SetBinding(Image.SourceProperty, "ImageSource");
                // Only the height comes from the style. The width follows the frame's fixed 150
                // width minus margins, and AspectFit keeps the picture's ratio inside that box.
                картинка.SetBinding(VisualElement.HeightRequestProperty, "СтильПлитки.ВысотаКартинки");

                var сеткаКартинки = new Grid();
                сеткаКартинки.Children.Add(картинка);

                // The padding has no top edge, so the caption sits directly under the image. Start
                // alignment keeps it at the top when the tile grows taller.
                var подпись = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(5D, 0D, 5D, 5D),
                    VerticalOptions = LayoutOptions.Start
                };
                подпись.SetBinding(Label.TextProperty, "Содержание");
                подпись.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                var содержимое = new StackLayout
                {
                    Spacing = 0D,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                содержимое.Children.Add(сеткаКартинки);
                содержимое.Children.Add(подпись);

                var обёртка = new StackLayout { Spacing = 0D };
                обёртка.Children.Add(содержимое);

                var сетка = new Grid();
                сетка.Children.Add(обёртка);

                рамка.Content = сетка;

                var корень = new StackLayout();
                корень.Children.Add(рамка);
                return корень;
            }
        }

        private sealed class ШаблонЗаголовкаВкладки
        {
            internal object[] parentValues;
            internal НастройкиВнешнегоВидаPage root;

            internal object LoadDataTemplate()
            {
                // No rows or columns are defined, so every child shares one cell and they overlap
                // in the order added, with later children drawn over earlier ones.
                var сетка = new Grid
                {
                    Padding = new Thickness(0D, 0D, 0D, 0D),
                    BackgroundColor = Color.Black,
                    HeightRequest = 40D
                };

                var заголовок = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(240, 240, 240)
                };
                заголовок.SetBinding(Label.TextProperty, "HeaderText");
                сетка.Children.Add(заголовок);

                // The box is added after the plain label. When IsCurrent is true, the box hides
                // the plain label and the yellow label on top shows. When IsCurrent is false, both
                // are hidden and the light grey label on black is visible.
                var подсветка = new BoxView
                {
                    BackgroundColor = Color.FromRgb(64, 64, 64),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                подсветка.SetBinding(VisualElement.IsVisibleProperty, "IsCurrent");
                сетка.Children.Add(подсветка);

                var текущийЗаголовок = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.FromRgb(255, 255, 64)
                };
                текущийЗаголовок.SetBinding(Label.TextProperty, "HeaderText");
                текущийЗаголовок.SetBinding(VisualElement.IsVisibleProperty, "IsCurrent");
                сетка.Children.Add(текущийЗаголовок);

                return сетка;
            }
        }

        private sealed partial class ШаблонВкладки
        {
            internal object[] parentValues;
            internal НастройкиВнешнегоВидаPage root;
        }
    }
}
