/*
 * Builds the cell that StartPage's service list shows for one connection: a bold, padded,
 * medium-size, dark-red label.
 */
using Xamarin.Forms;

namespace evdetro.Views
{
    public partial class StartPage : ContentPage
    {
        /// <summary>
        /// Ячейка списка сервисов: имя подключения.
        /// </summary>
        class ServiceItemTemplate
        {
            public StartPage root;

            public object LoadDataTemplate()
            {
                var name = new Label
                {
                    TextColor = Color.FromHex("#600000"),
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    FontAttributes = FontAttributes.Bold,
                    Padding = new Thickness(10, 10, 10, 10)
                };
                // The path is looked up by name on the item set as binding context, so an item
                // without NameConnect shows an empty label.
                name.SetBinding(Label.TextProperty, "NameConnect");
                return new ViewCell { View = name };
            }
        }
    }
}
