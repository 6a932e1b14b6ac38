/*
 * Builds the image item views for the message page in code. The page has two template factories:
 * one for a selectable image tile and one for a list cell. Three small holder classes hand these
 * templates out, and each holder calls back into its root page. Every view binds to its item's
 * data, while the buttons send their commands to the page's own binding context.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    public partial class MessagePage : ContentPage
    {
        private sealed class NewMessageImageTemplate
        {
            internal object[] parentValues;
            internal MessagePage root;

            /// <summary>
            /// Each call makes a new DataTemplate and instantiates it at once, so holders never
            /// share a template or a view tree.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateSelectableImageTemplate().CreateContent();
        }

        private sealed class ReplyImageTemplate
        {
            internal object[] parentValues;
            internal MessagePage root;

            internal object LoadDataTemplate() => root.CreateSelectableImageTemplate().CreateContent();
        }

        private sealed class ImageViewerTemplate
        {
            internal object[] parentValues;
            internal MessagePage root;

            /// <summary>
            /// Unlike the other two holders, this one yields a ViewCell, which suits list controls
            /// that expect cells.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateImageCellTemplate().CreateContent();
        }

        private DataTemplate CreateSelectableImageTemplate()
        {
            return new DataTemplate(() =>
            {
                // The grid has no rows or columns defined, so the image and both buttons share one
                // cell and stack on top of each other in the order they are added.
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

                var viewButton = new ImageButton
                {
                    BackgroundColor = new Color(0, 0, 0, 0.250980406999588),
                    CommandParameter = "Просмотр",
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };
                viewButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.НайтиЦвет.КартинкаЭлемента");
                // source: this resolves the path against the page, not the item, so both buttons
                // reach the page context's OnМеню. Their CommandParameter strings tell the handler
                // which action was chosen.
                viewButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
                // The overlay buttons appear only while the item's Выделен is true, so an
                // unselected tile shows just its image.
                viewButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
                grid.Children.Add(viewButton);

                // The fixed 25 by 25 size with Start/End options pins this button to the top-right
                // corner, above the full-size view button.
                var deleteButton = new ImageButton
                {
                    BackgroundColor = new Color(0, 0, 0, 0.250980406999588),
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

        private DataTemplate CreateImageCellTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Margin = new Thickness(0, 0, 0, 5)
                };

                var image = new Image();
                image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
                layout.Children.Add(image);

                // The bottom margin of 5 on the layout puts a gap between consecutive cells.
                return new ViewCell { View = layout };
            });
        }
    }
}
