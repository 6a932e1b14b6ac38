/*
 * Builds in code the item views for the page's two data templates. ElementGridTemplate makes a
 * grid with a bound image and two overlay image buttons, shown only while the item is selected.
 * Both buttons send their CommandParameter to the OnМеню command on the BindingContext of the
 * element named "Page", which FindPage looks up through parentValues. ElementImageTemplate makes a
 * single wide bound image in a stack layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using evdetro.ViewModels;
using Xamarin.Forms.Xaml;
using System.Data;

namespace evdetro.Views
{
    public partial class ОбращениеИзбирателяPage : ContentPage
    {
        private DataTable dt;
        protected async override void OnAppearing()
        {

           
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private sealed partial class ElementGridTemplate
        {
            /// <summary>
            /// Searched in order by FindPage; it must be set before LoadDataTemplate runs, since
            /// iterating a null array throws.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Builds a new grid on every call, so each item gets its own image and buttons, all
            /// bound to that item's BindingContext.
            /// </summary>
            internal object LoadDataTemplate()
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
                // Items stack in the same grid cell, so each button added later is drawn over the
                // image.
                image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
                grid.Children.Add(image);

                // The semi-transparent black background (alpha about 0.63) dims the image beneath
                // the view button.
                var viewButton = new ImageButton
                {
                    BackgroundColor = new Color(0, 0, 0, 0.6274510025978088),
                    CommandParameter = "Просмотр",
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };
                viewButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.НайтиЦвет.КартинкаЭлемента");
                // The binding source is the page found by name, not the item, so both buttons
                // reach one OnМеню command and differ only by CommandParameter.
                viewButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: FindPage()));
                // Visible only while the item's Выделен is true.
                viewButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
                grid.Children.Add(viewButton);

                // A 25×25 button pinned top-right (Start vertically, End horizontally) over the
                // full-cell view button.
                var deleteButton = new ImageButton
                {
                    BackgroundColor = new Color(0, 0, 0, 0.6274510025978088),
                    WidthRequest = 25,
                    HeightRequest = 25,
                    CommandParameter = "Удалить",
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.End
                };
                deleteButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.УдалитьЦвет2.КартинкаЭлемента");
                deleteButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: FindPage()));
                deleteButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
                grid.Children.Add(deleteButton);

                return grid;
            }

            /// <summary>
            /// Returns the first element named "Page" from any name scope in parentValues;
            /// non-bindable values are skipped, and null is returned when none matches.
            /// </summary>
            private object FindPage()
            {
                foreach (var value in parentValues)
                {
                    if (value is BindableObject bindable)
                    {
                        var found = NameScope.GetNameScope(bindable)?.FindByName("Page");
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }

        private sealed class ElementImageTemplate
        {
            internal object[] parentValues;
            internal ОбращениеИзбирателяPage root;

            internal object LoadDataTemplate()
            {
                var layout = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 400
                };

                // With a 400 width, 50-unit side margins and AspectFill, the image fills its box
                // and is cropped rather than letterboxed.
                var image = new Image
                {
                    Margin = new Thickness(50, 0, 50, 0),
                    WidthRequest = 400,
                    Aspect = Aspect.AspectFill,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
                layout.Children.Add(image);

                return layout;
            }
        }
    }
    
}
