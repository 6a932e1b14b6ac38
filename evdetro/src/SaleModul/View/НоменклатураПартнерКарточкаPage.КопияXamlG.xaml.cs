/*
 * Part of a Xamarin.Forms content page. It loads the page's XAML at runtime, stores the element
 * named "Page" in a field, and builds a per-item data template. Each templated item becomes a
 * fixed-size grid with its picture and a small button. The button takes its command from the
 * page's binding context and passes the item itself as the parameter.
 */
#pragma warning disable XFO0001 // This XamlC check is disabled because the XAML does not match supported schema (https://github.com/xamarin/Xamarin.Forms/issues/14952)

#pragma warning restore XFO0001 // This XamlC check is disabled because the XAML does not match supported schema (https://github.com/xamarin/Xamarin.Forms/issues/14952)
using System.CodeDom.Compiler;
namespace evdetro.SaleModul.View {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("SaleModul\\View\\НоменклатураПартнерКарточкаPage.xaml")]
    public partial class НоменклатураПартнерКарточкаPage : global::Xamarin.Forms.ContentPage {
        
        /// <summary>
        /// Stays null until __InitComponentRuntime runs, and stays null afterwards if the loaded
        /// markup has no element named "Page".
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ContentPage Page;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(НоменклатураПартнерКарточкаPage));
            // Must come after LoadFromXaml, because the name scope is only filled while the markup
            // loads.
            Page = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.ContentPage>(((global::Xamarin.Forms.Element)(this)), "Page");
        }
        
        // Tile for a product picture: the image with a delete button in the top right corner.
        private global::Xamarin.Forms.DataTemplate CreatePictureTemplate() {
            // The lambda runs once per displayed item, so each item gets its own grid, image and
            // button.
            return new global::Xamarin.Forms.DataTemplate(() => {
                var grid = new global::Xamarin.Forms.Grid {
                    WidthRequest = 120d,
                    HeightRequest = 180d
                };
                
                var image = new global::Xamarin.Forms.Image {
                    Aspect = global::Xamarin.Forms.Aspect.AspectFit,
                    WidthRequest = 120d,
                    HeightRequest = 180d
                };
                // A binding with no explicit source resolves against the item the template is
                // applied to.
                image.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding("КартинкаЭлемента"));
                grid.Children.Add(image);
                
                // The grid has one cell, so the image and button overlap. The button is added last
                // and aligned End/Start, so it draws over the image's top right corner.
                var deleteButton = new global::Xamarin.Forms.ImageButton {
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                    BackgroundColor = new global::Xamarin.Forms.Color(1d, 1d, 1d, 1d),
                    HeightRequest = 20d,
                    WidthRequest = 20d
                };
                // source: this starts the path at the page, so the command is read from the page's
                // BindingContext rather than from the item.
                deleteButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandProperty, new global::Xamarin.Forms.Binding("BindingContext.OnУдалитьМеню", source: this));
                deleteButton.SetBinding(global::Xamarin.Forms.ImageButton.CommandParameterProperty, new global::Xamarin.Forms.Binding("."));
                // This path has no source, so it resolves against the item, like the picture
                // binding.
                deleteButton.SetBinding(global::Xamarin.Forms.ImageButton.SourceProperty, new global::Xamarin.Forms.Binding("Стиль.Иконки.УдалитьЦвет0.КартинкаЭлемента"));
                grid.Children.Add(deleteButton);
                
                return grid;
            });
        }
    }
}
