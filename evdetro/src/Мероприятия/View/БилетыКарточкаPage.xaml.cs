/*
 * Shows a list of tiles whose cells are built in code rather than XAML. Each tile takes its text
 * and styling from the row item. A per-row "Удалить" context action is routed to a command on the
 * page's view model.
 */
using evdetro.Мероприятия.ViewModel;

using SkiaSharp;


using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Мероприятия.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class БилетыКарточкаPage : ContentPage
    {
        public БилетыКарточкаPage()
        {
            InitializeComponent();
            // The template is assigned only after InitializeComponent, because customListView is
            // the XAML-named control and is not set until the XAML has loaded.
            customListView.ItemTemplate = CreateБилетыTemplate();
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

        /// <summary>
        /// The list view runs the lambda once for each cell it creates, so every row gets its own
        /// controls and menu item.
        /// </summary>
        private DataTemplate CreateБилетыTemplate()
        {
            return new DataTemplate(() =>
            {
                var удалитьItem = new MenuItem { Text = "Удалить" };
                // The source is the page, not the row, so the path reaches the page's view model
                // command instead of looking it up on the row item.
                удалитьItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.OnУдалитьМеню", source: this));
                // The "." path passes the row item itself as the parameter, so the command knows
                // which entry to delete.
                удалитьItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));

                var label = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetBinding(Label.TextProperty, "Наименование");
                // The text colour, corner radius, background and border all come from the item's
                // СтильПлитки, so each tile is styled by its own data.
                label.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                var textLayout = new StackLayout();
                textLayout.Children.Add(label);

                // The tile has a fixed 150×60 size and no padding, so the label's own padding
                // supplies the inner spacing.
                var frame = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 150,
                    HeightRequest = 60,
                    Padding = new Thickness(0),
                    Margin = new Thickness(5),
                    Content = textLayout
                };
                frame.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                frame.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
                frame.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var grid = new Grid();
                grid.Children.Add(frame);

                var innerLayout = new StackLayout
                {
                    IsVisible = true,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                innerLayout.Children.Add(grid);

                var outerLayout = new StackLayout();
                outerLayout.Children.Add(innerLayout);

                var cell = new ViewCell { View = outerLayout };
                // The item appears as the cell's context action, which the platform shows on a
                // long press or swipe.
                cell.ContextActions.Add(удалитьItem);
                return cell;
            });
        }
    }
}
