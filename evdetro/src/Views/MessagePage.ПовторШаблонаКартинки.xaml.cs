/*
 * Builds the item template for a collection on the message page: each item shows its picture, and
 * two tinted buttons appear over it while the item's Выделен flag is true. Both buttons send a
 * string to the page's OnМеню command, which tells viewing from deleting.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    public partial class MessagePage : ContentPage
    {
        private DataTemplate CreateItemTemplate()
        {
            // The factory runs for each realized item, so every item gets its own controls bound
            // to that item.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(3, 0, 3, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                var image = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 80
                };
                image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
                grid.Children.Add(image);

                // Added after the image in the same cell, so it covers the picture; alpha 64 of
                // 255 gives about a quarter-opacity dark tint.
                var viewButton = new ImageButton
                {
                    BackgroundColor = Color.FromRgba(0, 0, 0, 64),
                    CommandParameter = "Просмотр",
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };
                viewButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.НайтиЦвет.КартинкаЭлемента");
                // The source is the page, so the command comes from its binding context, not from
                // the item.
                viewButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
                viewButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
                grid.Children.Add(viewButton);

                // Start/End options pin this small button to the top-right corner, above the view
                // button because it is added last.
                var deleteButton = new ImageButton
                {
                    BackgroundColor = Color.FromRgba(0, 0, 0, 64),
                    WidthRequest = 25,
                    HeightRequest = 25,
                    CommandParameter = "Удалить",
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End
                };
                deleteButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.УдалитьЦвет2.КартинкаЭлемента");
                deleteButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
                deleteButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
                grid.Children.Add(deleteButton);

                return grid;
            });
        }
    }
}
