/*
 * Builds a page whose two list views get their item templates in code once the XAML is loaded:
 * customListView shows items as tiles styled from each item's СтильПлитки, and customListView1
 * uses a template from z. The hardware back button is routed to the view model's Выход.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;

namespace evdetro.Мероприятия.View
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class КарточкаМероприятияPage : global::Xamarin.Forms.ContentPage
    {
        public КарточкаМероприятияPage()
        {
            // InitializeComponent has to run first because it assigns customListView and
            // customListView1, which the next two lines set.
            InitializeComponent();
            customListView.ItemTemplate = CreateПлиткаTemplate();
            customListView1.ItemTemplate = new global::Xamarin.Forms.DataTemplate(new z { parentValues = new object[] { this } }.LoadDataTemplate);
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as global::evdetro.ViewModels.BaseViewModel).Выход();
            return true;
        }

        /// <summary>
        /// The factory runs once per realized cell, so each tile gets its own element tree:
        /// ViewCell, then two StackLayouts, a Grid, a Frame and a StackLayout holding the Label.
        /// </summary>
        private global::Xamarin.Forms.DataTemplate CreateПлиткаTemplate()
        {
            return new global::Xamarin.Forms.DataTemplate(() =>
            {
                var cell = new global::Xamarin.Forms.ViewCell();

                var удалить = new global::Xamarin.Forms.MenuItem { Text = "Удалить" };
                // The source is the page, so the path goes through the page's BindingContext (the
                // view model), not the item. The parameter binding "." then passes the tapped item
                // itself to OnУдалитьМеню.
                удалить.SetBinding(global::Xamarin.Forms.MenuItem.CommandProperty, new global::Xamarin.Forms.Binding("BindingContext.OnУдалитьМеню", source: this));
                удалить.SetBinding(global::Xamarin.Forms.MenuItem.CommandParameterProperty, new global::Xamarin.Forms.Binding("."));
                cell.ContextActions.Add(удалить);

                var label = new global::Xamarin.Forms.Label
                {
                    // The Medium named size is resolved per platform for Label.
                    FontSize = global::Xamarin.Forms.Device.GetNamedSize(global::Xamarin.Forms.NamedSize.Medium, typeof(global::Xamarin.Forms.Label)),
                    HorizontalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                    VerticalTextAlignment = global::Xamarin.Forms.TextAlignment.Center,
                    Padding = new global::Xamarin.Forms.Thickness(5, 0, 5, 5),
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand
                };
                label.SetBinding(global::Xamarin.Forms.Label.TextProperty, "Наименование");
                label.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                var содержимое = new global::Xamarin.Forms.StackLayout();
                содержимое.Children.Add(label);

                // The tile has a fixed 150 by 80 request and zero padding, so the bound background
                // fills the whole frame.
                var frame = new global::Xamarin.Forms.Frame
                {
                    HasShadow = true,
                    WidthRequest = 150,
                    HeightRequest = 80,
                    Padding = new global::Xamarin.Forms.Thickness(0),
                    Margin = new global::Xamarin.Forms.Thickness(5),
                    Content = содержимое
                };
                frame.SetBinding(global::Xamarin.Forms.Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                // Only the gradient's Цвет is bound, so the tile gets a single solid background
                // color.
                frame.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
                frame.SetBinding(global::Xamarin.Forms.Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

                var grid = new global::Xamarin.Forms.Grid();
                grid.Children.Add(frame);

                var inner = new global::Xamarin.Forms.StackLayout
                {
                    // Thickness(5, 0, 5, 0) gives 5 units on the left and right only.
                    IsVisible = true,
                    Margin = new global::Xamarin.Forms.Thickness(5, 0, 5, 0)
                };
                inner.Children.Add(grid);

                var outer = new global::Xamarin.Forms.StackLayout();
                outer.Children.Add(inner);

                cell.View = outer;
                return cell;
            });
        }
    }
}
