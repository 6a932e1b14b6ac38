/*
 * Builds, in code, an item's picture view: a Grid stacks the bound image under two overlay
 * ImageButtons that show only for a selected item and both call the page's OnМеню command.
 */
using Xamarin.Forms;

namespace evdetro.Views
{
    public partial class ОбращениеИзбирателяPage : ContentPage
    {
        /// <summary>
        /// Creates new controls on every call, so each item gets its own instances whose bindings
        /// resolve against that item's BindingContext.
        /// </summary>
        private View СоздатьКартинкуЭлемента()
        {
            var сетка = new Grid
            {
                Padding = new Thickness(3, 0, 3, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var картинка = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 80
            };
            картинка.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
            сетка.Children.Add(картинка);

            // Fills the whole cell over the picture, and its semi-transparent background dims the
            // image while visible.
            var кнопкаПросмотр = new ImageButton
            {
                BackgroundColor = Color.FromHex("#40000000"),
                CommandParameter = "Просмотр",
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill
            };
            кнопкаПросмотр.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.НайтиЦвет.КартинкаЭлемента");
            // Source is the page, so the command comes from the page's BindingContext, not the
            // item's; CommandParameter tells the handler which button fired.
            кнопкаПросмотр.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
            кнопкаПросмотр.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
            сетка.Children.Add(кнопкаПросмотр);

            // This 25-by-25 button sits at the top-right corner and, added later, draws above the
            // full-cell button.
            var кнопкаУдалить = new ImageButton
            {
                BackgroundColor = Color.FromHex("#40000000"),
                WidthRequest = 25,
                HeightRequest = 25,
                CommandParameter = "Удалить",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.End
            };
            кнопкаУдалить.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.УдалитьЦвет0.КартинкаЭлемента");
            кнопкаУдалить.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
            кнопкаУдалить.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
            сетка.Children.Add(кнопкаУдалить);

            return сетка;
        }
    }
}
