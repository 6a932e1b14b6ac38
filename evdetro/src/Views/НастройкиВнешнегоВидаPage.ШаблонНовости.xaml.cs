/*
 * Builds the visual tree for one news tile in code: a StackLayout holding a Frame whose content is
 * a Grid with an Image and a Label. Colours, corner radius, height, image source, alignment and
 * text are bound by path to the current binding context, so one tree serves any item with those
 * properties. LoadDataTemplate assembles the tree and calls AddFontSizeTrigger four times to pick
 * the label's font size from РазмерТекста.
 */
using Xamarin.Forms;

namespace evdetro.Views
{
    public partial class НастройкиВнешнегоВидаPage : ContentPage
    {
        private sealed partial class ШаблонПлиткиНовости
        {
            internal object LoadDataTemplate()
            {
                StackLayout stack = new StackLayout();
                // The stack and the frame bind HeightRequest to the same path, so the outer
                // container and the card keep the same tile height.
                stack.SetBinding(VisualElement.HeightRequestProperty, new Binding("СтильНастройки.Новости.ВысотаПлитки"));
                stack.Margin = new Thickness(0.0);

                Frame frame = new Frame();
                frame.HasShadow = true;
                frame.SetBinding(Frame.BorderColorProperty, new Binding("ЦветРамки"));
                frame.Margin = new Thickness(5.0);
                frame.WidthRequest = 150.0;
                frame.SetBinding(Frame.CornerRadiusProperty, new Binding("Скругление"));
                frame.SetBinding(VisualElement.HeightRequestProperty, new Binding("СтильНастройки.Новости.ВысотаПлитки"));
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ЦветФона"));
                // Zero padding lets the grid's own 8-unit padding set the inner spacing.
                frame.Padding = new Thickness(0.0);

                Grid grid = new Grid();
                grid.HeightRequest = 100.0;
                grid.RowSpacing = 0.0;
                grid.Padding = new Thickness(8.0);

                Image image = new Image();
                image.SetBinding(Image.SourceProperty, new Binding("ImageSource"));
                image.IsVisible = true;
                image.SetBinding(View.VerticalOptionsProperty, new Binding("КартинкаВертикаль"));
                image.SetBinding(View.HorizontalOptionsProperty, new Binding("КартинкаГоризонталь"));
                image.Margin = new Thickness(0.0);
                // The image and label are both added without row or column settings, so both sit
                // in the grid's first cell and the label overlays the image.
                grid.Children.Add(image);

                Label label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("ОписаниеКраткое"));
                label.HeightRequest = 100.0;
                label.SetBinding(Label.HorizontalTextAlignmentProperty, new Binding("ТекстГоризонт"));
                label.SetBinding(Label.VerticalTextAlignmentProperty, new Binding("ТекстВертикаль"));
                label.SetBinding(Label.TextColorProperty, new Binding("ЦветТекста"));
                label.SetBinding(View.HorizontalOptionsProperty, new Binding("ТекстГоризонт0"));
                label.SetBinding(View.VerticalOptionsProperty, new Binding("ТекстВертикаль0"));
                label.Padding = new Thickness(0.0);
                label.Margin = new Thickness(0.0);

                // Each trigger applies only when РазмерТекста equals its string exactly; with any
                // other value the label keeps its default font size.
                AddFontSizeTrigger(label, "Микро", "Micro");
                AddFontSizeTrigger(label, "Маленький", "Small");
                AddFontSizeTrigger(label, "Средний", "Medium");
                AddFontSizeTrigger(label, "Большой", "Title");

                grid.Children.Add(label);
                frame.Content = grid;
                stack.Children.Add(frame);
                return stack;
            }

            /// <summary>
            /// Attaches a data trigger that sets FontSize to the named size namedSize while
            /// РазмерТекста equals textSize.
            /// </summary>
            private static void AddFontSizeTrigger(Label label, string textSize, string namedSize)
            {
                DataTrigger trigger = new DataTrigger(typeof(Label));
                trigger.Binding = new Binding("РазмерТекста");
                trigger.Value = textSize;
                trigger.Setters.Add(new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = new FontSizeConverter().ConvertFromInvariantString(namedSize)
                });
                label.Triggers.Add(trigger);
            }
        }
    }
}
