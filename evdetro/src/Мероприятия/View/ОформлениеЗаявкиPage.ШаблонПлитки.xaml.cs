/*
 * Builds the item template for a list on this page: each item becomes a ViewCell holding a
 * fixed-size shadowed Frame with a centred Label, and the text, colours and corner radius are all
 * bound to that item's properties. Модель gives typed access to the page's BindingContext.
 */
using evdetro.Мероприятия.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОформлениеЗаявкиPage : ContentPage
    {

        #region private

        #region свойство

        /// <summary>
        /// Yields null when BindingContext is unset or holds another type, so callers must check
        /// before use.
        /// </summary>
        private ОформлениеЗаявкиViewModel Модель { get { return BindingContext as ОформлениеЗаявкиViewModel; } }

        #endregion свойство

        #region метод

        private static DataTemplate ШаблонПлитки()
        {
            // The factory runs each time the template is instantiated, so every cell gets its own
            // views and bindings.
            return new DataTemplate(() =>
            {
                var надпись = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
                // Paths resolve against the cell's item, not against Модель.
                надпись.SetBinding(Label.TextProperty, "Наименование");
                надпись.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                var плитка = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 150,
                    HeightRequest = 80,
                    Padding = new Thickness(0),
                    Margin = new Thickness(5),
                    Content = new StackLayout
                    {
                        Children = { надпись }
                    }
                };
                плитка.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                // The background binds to Цвет directly, while the text and border colours bind
                // one level deeper, to Значение.
                плитка.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
                плитка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var сетка = new Grid();
                сетка.Children.Add(плитка);

                // The inner stack's horizontal margin of 5 adds to the frame's own margin of 5, so
                // the tile sits 10 in from each side and 5 from top and bottom.
                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Children =
                        {
                            new StackLayout
                            {
                                IsVisible = true,
                                Margin = new Thickness(5, 0, 5, 0),
                                Children = { сетка }
                            }
                        }
                    }
                };
            });
        }

        #endregion метод

        #endregion private

    }
}
