/*
 * Builds the visual tree for one row of a list: a shadowed, fixed-size frame with three centered
 * labels in a row, bound to Ответ, Количество and Процент. The frame's corner radius, background
 * and border color, and the labels' text color, are bound to СтильПлитки on the row's binding
 * context. CreateLabel supplies the three identically styled labels.
 */
using evdetro.ViewModels;
using Xamarin.Forms;

namespace evdetro.Views
{
    public partial class КарточкаОпросаPage : ContentPage
    {
        private sealed partial class hd
        {
            /// <summary>
            /// Builds a new cell on every call, so rows never share views. The cell is returned
            /// typed as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var outerLayout = new StackLayout();
                var innerLayout = new StackLayout
                {
                    IsVisible = true,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                var holder = new Grid();

                var frame = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 150,
                    HeightRequest = 40,
                    Padding = new Thickness(0),
                    Margin = new Thickness(5)
                };
                // These paths resolve against the cell's binding context, so each row takes its
                // shape and colors from its own СтильПлитки.
                frame.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                frame.SetBinding(VisualElement.BackgroundProperty, "СтильПлитки.ГрадиентФона.Значение");
                frame.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var grid = new Grid();
                // Star widths split the space 80:20:20. With the 150-wide frame and zero padding,
                // that is about 100, 25 and 25 units.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });

                // The answer text uses a smaller font than the two numeric columns.
                grid.Children.Add(CreateLabel("Ответ", NamedSize.Small, 0));
                grid.Children.Add(CreateLabel("Количество", NamedSize.Medium, 1));
                grid.Children.Add(CreateLabel("Процент", NamedSize.Medium, 2));

                frame.Content = grid;
                holder.Children.Add(frame);
                innerLayout.Children.Add(holder);
                outerLayout.Children.Add(innerLayout);
                cell.View = outerLayout;
                return cell;
            }

            /// <summary>
            /// All labels are top-aligned, and none set a row, so they all sit in the grid's single
            /// row.
            /// </summary>
            private static Label CreateLabel(string textPath, NamedSize size, int column)
            {
                var label = new Label
                {
                    FontSize = Device.GetNamedSize(size, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.Start
                };
                label.SetBinding(Label.TextProperty, textPath);
                // All three labels share one text color from the tile style.
                label.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
                Grid.SetColumn(label, column);
                return label;
            }
        }
    }
}
