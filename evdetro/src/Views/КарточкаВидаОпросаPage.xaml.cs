/*
 * Hosts a page that passes hardware back presses to its view model's Выход. It also builds in code
 * the tile cell a list uses for each item: a label inside a frame with a shadow. The label's text
 * and colour, and the frame's corner radius, background and border, are bound by path to the
 * item's Наименование and СтильПлитки. ШаблонВопроса's LoadDataTemplate supplies these cells.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КарточкаВидаОпросаPage : ContentPage
    {
        public КарточкаВидаОпросаPage()
        {
            // BindingContext must be a КарточкаВидаОпросаViewModel before back is pressed, since
            // the as-cast would yield null and the call would throw.
            InitializeComponent();
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as КарточкаВидаОпросаViewModel).Выход();
            return true;
        }

        /// <summary>
        /// Each call builds a fresh view tree, so no list item shares views, and each cell's
        /// bindings resolve against that item.
        /// </summary>
        private static ViewCell СоздатьЯчейкуПлитки()
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                Padding = new Thickness(5, 0, 5, 5),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = new Color(0, 0, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            label.SetBinding(Label.TextProperty, "Наименование");
            label.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

            var content = new StackLayout();
            content.Children.Add(label);

            // The frame has zero padding, so the label's own padding sets the text inset inside
            // the requested 150 by 40 tile.
            var frame = new Frame
            {
                HasShadow = true,
                WidthRequest = 150,
                HeightRequest = 40,
                Padding = new Thickness(0),
                Margin = new Thickness(5),
                Content = content
            };
            frame.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
            frame.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
            frame.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

            var grid = new Grid();
            grid.Children.Add(frame);

            var inner = new StackLayout
            {
                IsVisible = true,
                Margin = new Thickness(5, 0, 5, 0)
            };
            inner.Children.Add(grid);

            var outer = new StackLayout();
            outer.Children.Add(inner);

            return new ViewCell { View = outer };
        }

        private sealed class ШаблонВопроса
        {
            internal object[] parentValues;
            internal КарточкаВидаОпросаPage root;

            /// <summary>
            /// Hands out a new cell on every call rather than reusing one.
            /// </summary>
            internal object LoadDataTemplate() => СоздатьЯчейкуПлитки();
        }
    }
}
