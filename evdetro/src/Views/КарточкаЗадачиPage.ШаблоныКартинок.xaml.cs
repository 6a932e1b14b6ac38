/*
 * Builds in code two templates for pictures on a task card: a tile showing the bound image, with
 * view and delete buttons visible only while the item is selected, and a plain list cell showing
 * the image alone. Both bind to each item's КартинкаЭлемента. The tile's buttons send a string
 * parameter to the page's OnМеню command.
 */
using Xamarin.Forms;

namespace evdetro.Views {
    public partial class КарточкаЗадачиPage : ContentPage {
        View CreateImageTile() {
            // The buttons bind through this element so that they reach the page's own
            // BindingContext rather than the item's.
            var page = FindByName("Page");

            var grid = new Grid {
                Padding = new Thickness(3.0, 0, 3.0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var image = new Image {
                Aspect = Aspect.AspectFit,
                HeightRequest = 80.0
            };
            image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
            grid.Children.Add(image);

            // This button fills the whole grid over the image, so a tap anywhere on a selected
            // tile sends "Просмотр" to OnМеню.
            var viewButton = new ImageButton {
                BackgroundColor = new Color(0, 0, 0, 0.250980406999588),
                CommandParameter = "Просмотр",
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            viewButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.НайтиЦвет.КартинкаЭлемента");
            viewButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: page));
            viewButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
            grid.Children.Add(viewButton);

            // A 25 by 25 button pinned to the top right. It is added after the view button, so it
            // is drawn above it and takes taps in that corner.
            var deleteButton = new ImageButton {
                BackgroundColor = new Color(0, 0, 0, 0.250980406999588),
                WidthRequest = 25.0,
                HeightRequest = 25.0,
                CommandParameter = "Удалить",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            deleteButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.УдалитьЦвет2.КартинкаЭлемента");
            deleteButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: page));
            deleteButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
            grid.Children.Add(deleteButton);

            return grid;
        }

        ViewCell CreateImageCell() {
            // The bottom margin of 5 spaces consecutive cells apart.
            var stack = new StackLayout {
                Margin = new Thickness(0.0, 0.0, 0.0, 5.0)
            };

            var image = new Image();
            image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
            stack.Children.Add(image);

            return new ViewCell { View = stack };
        }
    }
}
