/*
 * Builds in code the item template for the page's list: each item becomes a ViewCell whose layouts
 * nest a fixed-size, shadowed Frame around a centred Label. The frame's corner radius, background
 * and border colours, and the label's text and text colour, are bound by path to the item, so each
 * row takes its look from its own СтильПлитки values.
 */
using System.Xml.Serialization;
using Шифрование0;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace evdetro.Мероприятия.View
{
    public partial class БилетыКарточкаPage : ContentPage
    {
        #region __SetDataTemplate__
        private DataTemplate LoadDataTemplate()
        {
            // The factory runs each time the list needs a new cell, so every row gets its own
            // fresh set of views rather than sharing instances.
            DataTemplate dataTemplate = new DataTemplate(() =>
            {
                var БилетНакопительVerticalStackLayout_1 = new StackLayout();
                var frame = new Frame();
                var grid = new Grid();
                var БилетиVerticalStackLayout_2 = new StackLayout();
                var frameStackLayout = new StackLayout();
                БилетиVerticalStackLayout_2.IsVisible = true;
                БилетиVerticalStackLayout_2.Margin = new Thickness(5, 0, 5, 0);
                frame.HasShadow = true;
                frame.WidthRequest = 150;
                frame.HeightRequest = 80;
                // A binding with no Source resolves its path against the cell's BindingContext,
                // which the list sets to the row's item.
                frame.SetBinding(Frame.CornerRadiusProperty, new Binding { Path = "СтильПлитки.Скругление" });
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding { Path = "СтильПлитки.ГрадиентФона.Цвет" });
                frame.Padding = new Thickness(0);
                frame.Margin = new Thickness(5);
                frame.SetBinding(Frame.BorderColorProperty, new Binding { Path = "СтильПлитки.ЦветРамки.Значение" });
                var labelNaimenovanieDlyaSpiska = new Label();
                labelNaimenovanieDlyaSpiska.SetBinding(Label.TextProperty, new Binding { Path = "Наименование" });
                // The named Medium size is resolved for the running platform once, when the label
                // is built; it is not bound.
                labelNaimenovanieDlyaSpiska.FontSize = Device.GetNamedSize(NamedSize.Medium, labelNaimenovanieDlyaSpiska);
                labelNaimenovanieDlyaSpiska.SetBinding(Label.TextColorProperty, new Binding { Path = "СтильПлитки.Текст.Цвет.Значение" });
                labelNaimenovanieDlyaSpiska.HorizontalTextAlignment = TextAlignment.Center;
                labelNaimenovanieDlyaSpiska.VerticalTextAlignment = TextAlignment.Center;
                labelNaimenovanieDlyaSpiska.Padding = new Thickness(5, 0, 5, 5);
                labelNaimenovanieDlyaSpiska.VerticalOptions = LayoutOptions.CenterAndExpand;
                frameStackLayout.Children.Add(labelNaimenovanieDlyaSpiska);
                frame.Content = frameStackLayout;
                grid.Children.Add(frame);
                БилетиVerticalStackLayout_2.Children.Add(grid);
                БилетНакопительVerticalStackLayout_1.Children.Add(БилетиVerticalStackLayout_2);
                var viewCell = new ViewCell { View = БилетНакопительVerticalStackLayout_1 };
                // Each cell gets its own name scope, so names registered inside one row cannot
                // clash with those in another row.
                NameScope.SetNameScope(viewCell, new NameScope());
                return viewCell;
            });
            return dataTemplate;
        }
        #endregion
    }
}
