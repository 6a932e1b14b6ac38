/*
 * Builds the row template for a list of answers: each item becomes a ViewCell holding a framed
 * tile, with the answer text on the left and its value on the right. The text, colours, corner
 * radius and border all come from bindings against the item's properties, so the template itself
 * holds no data. The nested ШаблонОтвета class builds a template and returns the content of one
 * cell.
 */
using evdetro.ViewModels;
using Xamarin.Forms;

namespace evdetro.Views
{
    public partial class КарточкаВидаОпросаPage : ContentPage
    {
        private static DataTemplate СоздатьШаблонОтвета()
        {
            // Xamarin.Forms calls this factory for each cell it creates, so every row gets its own
            // labels and layouts.
            return new DataTemplate(() =>
            {
                var ответ = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.Start
                };
                // The binding paths are resolved against the cell's BindingContext, which is the
                // list item. The colour path walks down through СтильПлитки.
                ответ.SetBinding(Label.TextProperty, "Ответ");
                ответ.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                var значение = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.Start
                };
                значение.SetBinding(Label.TextProperty, "Значение");
                значение.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
                // Column 1 puts the value on the right, while ответ stays in the default column 0.
                Grid.SetColumn(значение, 1);

                var сеткаПлитки = new Grid();
                // Star widths split the space 80:20, so a 150-wide grid gives 120 to the answer
                // and 30 to the value.
                сеткаПлитки.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
                сеткаПлитки.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                сеткаПлитки.Children.Add(ответ);
                сеткаПлитки.Children.Add(значение);

                var плитка = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 150,
                    HeightRequest = 40,
                    Padding = new Thickness(0),
                    Margin = new Thickness(5),
                    Content = сеткаПлитки
                };
                плитка.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                плитка.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
                плитка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var сетка = new Grid();
                сетка.Children.Add(плитка);

                var внутренний = new StackLayout
                {
                    IsVisible = true,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                внутренний.Children.Add(сетка);

                var внешний = new StackLayout();
                внешний.Children.Add(внутренний);

                // The inner stack's margin of 5 and the frame's margin of 5 together keep the tile
                // 10 units from each side edge of the cell.
                return new ViewCell { View = внешний };
            });
        }

        private sealed class ШаблонОтвета
        {
            internal object[] parentValues;
            internal КарточкаВидаОпросаPage root;

            /// <summary>
            /// Creates a new template and immediately builds one ViewCell from it, returned as
            /// object.
            /// </summary>
            internal object LoadDataTemplate() => СоздатьШаблонОтвета().CreateContent();
        }
    }
}
