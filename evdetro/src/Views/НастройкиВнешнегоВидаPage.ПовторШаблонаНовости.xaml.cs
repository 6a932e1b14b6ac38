/*
 * Builds the visual tree for one news tile in code: a StackLayout holding a Frame, which holds a
 * Grid with an Image and a Label. Every data-driven property is set through a binding path, so
 * values come from whatever BindingContext the returned root gets later. The label's font size is
 * switched by DataTriggers that CreateFontSizeTrigger builds.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlFilePath("Views\\НастройкиВнешнегоВидаPage.xaml")]
    public partial class НастройкиВнешнегоВидаPage : ContentPage
    {
        private static object LoadNewsTileTemplate()
        {
            var image = new Image
            {
                IsVisible = true,
                Margin = new Thickness(0)
            };
            // Binding paths resolve against the BindingContext inherited from the root, so this
            // tree can be built before any data exists.
            image.SetBinding(Image.SourceProperty, "ImageSource");
            image.SetBinding(View.VerticalOptionsProperty, "КартинкаВертикаль");
            image.SetBinding(View.HorizontalOptionsProperty, "КартинкаГоризонталь");

            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            label.SetBinding(Label.TextProperty, "ОписаниеКраткое");
            // The same height path is bound on the label, the grid and the stack layout, so all
            // three follow one value.
            label.SetBinding(VisualElement.HeightRequestProperty, "СтильНастройки.Новости.ВысотаПлитки");
            label.SetBinding(Label.TextColorProperty, "ЦветТекста");
            // Each trigger matches one exact string of РазмерТекста; any other value leaves the
            // label at its default font size, and "Средний" gives NamedSize.Medium.
            label.Triggers.Add(CreateFontSizeTrigger("Микро", NamedSize.Micro));
            label.Triggers.Add(CreateFontSizeTrigger("Маленький", NamedSize.Small));
            label.Triggers.Add(CreateFontSizeTrigger("Средний", NamedSize.Medium));
            label.Triggers.Add(CreateFontSizeTrigger("Большой", NamedSize.Title));

            var grid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(3)
            };
            grid.SetBinding(VisualElement.HeightRequestProperty, "СтильНастройки.Новости.ВысотаПлитки");
            // Neither child is given a row or column, so both sit in cell 0,0 and the label
            // overlays the image.
            grid.Children.Add(image);
            grid.Children.Add(label);

            var frame = new Frame
            {
                HasShadow = true,
                Margin = new Thickness(0),
                WidthRequest = 150,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                Content = grid
            };
            frame.SetBinding(Frame.BorderColorProperty, "ЦветРамки");
            frame.SetBinding(Frame.CornerRadiusProperty, "Скругление");
            frame.SetBinding(VisualElement.BackgroundColorProperty, "ЦветФона");

            var stackLayout = new StackLayout
            {
                Margin = new Thickness(0)
            };
            stackLayout.SetBinding(VisualElement.HeightRequestProperty, "СтильНастройки.Новости.ВысотаПлитки");
            stackLayout.Children.Add(frame);
            return stackLayout;
        }

        /// <summary>
        /// The setter's size comes from Device.GetNamedSize once, when the trigger is created, so
        /// the platform size is fixed from then on.
        /// </summary>
        private static DataTrigger CreateFontSizeTrigger(string textSize, NamedSize namedSize)
        {
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("РазмерТекста"),
                Value = textSize
            };
            trigger.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = Device.GetNamedSize(namedSize, typeof(Label))
            });
            return trigger;
        }
    }
}
