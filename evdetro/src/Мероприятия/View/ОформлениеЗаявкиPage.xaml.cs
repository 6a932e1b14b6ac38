/*
 * Sets up a page with two list views whose item templates are built in code: the first shows order
 * lines as four bound columns, the second uses the template from ШаблонПлитки.
 */
using evdetro.Мероприятия.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
    public partial class ОформлениеЗаявкиPage : ContentPage

    {
        public ОформлениеЗаявкиPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the list views declared in XAML.
            customListView1.ItemTemplate = new DataTemplate(CreateOrderLineCell);
            customListView2.ItemTemplate = ШаблонПлитки();
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.BaseViewModel).Выход();
            return true;
        }

        private static ViewCell CreateOrderLineCell()
        {
            var layout = new AbsoluteLayout
            {
                Margin = new Thickness(0, 5, 0, 0),
                Padding = new Thickness(2)
            };
            // Paths resolve against each row's item, so every line takes its own tile background
            // color.
            layout.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");

            // Proportional X means left = X × (width − childWidth); with child width 0.1, X =
            // 0.7/0.9 gives 0.7/0.9 × 0.9W = 0.7W, so the columns start at 0, 70%, 80% and 90%. Y
            // and the 40-unit height stay absolute.
            var flags = AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional;
            layout.Children.Add(CreateOrderLineLabel("Группа"), new Rectangle(0, 0, 0.7, 40), flags);
            layout.Children.Add(CreateOrderLineLabel("Количество"), new Rectangle(0.7 / 0.9, 0, 0.1, 40), flags);
            layout.Children.Add(CreateOrderLineLabel("Цена"), new Rectangle(0.8 / 0.9, 0, 0.1, 40), flags);
            layout.Children.Add(CreateOrderLineLabel("Сумма"), new Rectangle(1, 0, 0.1, 40), flags);

            return new ViewCell { View = layout };
        }

        private static Label CreateOrderLineLabel(string textPath)
        {
            var label = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            // textPath names a property on the row item.
            label.SetBinding(Label.TextProperty, textPath);
            label.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
            return label;
        }
    }
}
