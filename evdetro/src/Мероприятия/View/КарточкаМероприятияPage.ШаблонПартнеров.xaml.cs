using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace evdetro.Мероприятия.View
{
    public partial class КарточкаМероприятияPage
    {
        private sealed partial class z
        {
            internal object[] parentValues;
            /// <summary>
            /// Builds one cell per partner. The cell's BindingContext is the partner item, so bare
            /// binding paths below are read from it.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var ячейка = new ViewCell();

                var пунктУдалить = new MenuItem { Text = "Удалить" };
                // The delete command lives on the page's view model, not on the item, so its
                // source is the element named "Page".
                пунктУдалить.SetBinding(MenuItem.CommandProperty,
                    new Binding("BindingContext.OnУдалитьМенюПартнер", source: НайтиЭлемент("Page")));
                // "." passes the partner item itself to the command.
                пунктУдалить.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));
                ячейка.ContextActions.Add(пунктУдалить);

                var внешнийСтек = new StackLayout();

                var стекПлитки = new StackLayout
                {
                    IsVisible = true,
                    Margin = new Thickness(5, 0, 5, 0)
                };

                var сетка = new Grid();

                var рамка = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 150,
                    HeightRequest = 80,
                    Padding = new Thickness(0),
                    Margin = new Thickness(5)
                };
                // Corner, background and border come from the item's own СтильПлитки, so each
                // partner can style its tile.
                рамка.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                рамка.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
                рамка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var содержимое = new StackLayout();
                содержимое.Children.Add(СоздатьНадпись("Наименование"));
                содержимое.Children.Add(СоздатьНадпись("СуммаМинимальногоЗаказа"));

                рамка.Content = содержимое;
                сетка.Children.Add(рамка);
                стекПлитки.Children.Add(сетка);
                внешнийСтек.Children.Add(стекПлитки);
                ячейка.View = внешнийСтек;
                return ячейка;
            }

            private static Label СоздатьНадпись(string путьТекста)
            {
                var надпись = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                надпись.SetBinding(Label.TextProperty, путьТекста);
                надпись.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
                return надпись;
            }

            /// <summary>
            /// Searches the name scope of each parent value in order, and the first match wins.
            /// Gives null when parentValues is null or no scope knows the name.
            /// </summary>
            private object НайтиЭлемент(string имя)
            {
                if (parentValues == null)
                    return null;

                foreach (var значение in parentValues)
                {
                    if (значение is BindableObject объект
                        && NameScope.GetNameScope(объект) is INameScope область
                        && область.FindByName(имя) is object найденный)
                        return найденный;
                }
                return null;
            }
        }
    }
}
