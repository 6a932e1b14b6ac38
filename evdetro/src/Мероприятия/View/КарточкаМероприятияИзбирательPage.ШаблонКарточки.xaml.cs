/*
 * Builds in code the item template for a list of cards: each item becomes a shadowed frame holding
 * an image beside two stacked labels. Colors, corner radius and texts are bound to the item's
 * properties. A touch effect animates presses and sends the tapped item to a command on the page's
 * binding context.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace evdetro.Мероприятия.View
{
    public partial class КарточкаМероприятияИзбирательPage
    {
        private DataTemplate CreateCardTemplate()
        {
            // The factory runs once per displayed item, so each card gets its own view tree, and
            // the item is that tree's BindingContext.
            return new DataTemplate(() =>
            {
                var root = new StackLayout
                {
                    Margin = new Thickness(0),
                    Spacing = 0
                };

                var frame = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 150,
                    HeightRequest = 78,
                    Padding = new Thickness(5),
                    Margin = new Thickness(5)
                };
                // Paths without an explicit source resolve against the item, so corner radius and
                // colors can differ per card.
                frame.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                frame.SetBinding(VisualElement.BackgroundColorProperty, "ФонColor");
                frame.SetBinding(Frame.BorderColorProperty, "РамкаColor");
                // A press animates for 250 milliseconds and pulses twice, and the native platform
                // animation is requested.
                frame.SetValue(TouchEffect.AnimationDurationProperty, 250);
                frame.SetValue(TouchEffect.PulseCountProperty, 2);
                frame.SetValue(TouchEffect.NativeAnimationProperty, true);
                frame.SetBinding(TouchEffect.NormalBackgroundColorProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Цвет");
                // Pressed state is black with alpha 224 of 255, so it is nearly opaque.
                frame.SetValue(TouchEffect.PressedBackgroundColorProperty, Color.FromRgba(0, 0, 0, 224));
                // An explicit source makes this path read the command from the page's
                // BindingContext rather than from the item.
                frame.SetBinding(TouchEffect.CommandProperty, new Binding("BindingContext.OnПредложениеПартнера", source: Page));
                // The "." path passes the whole item as the command parameter.
                frame.SetBinding(TouchEffect.CommandParameterProperty, new Binding("."));

                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var image = new Image
                {
                    HeightRequest = 70,
                    WidthRequest = 70,
                    Aspect = Aspect.AspectFill,
                    HorizontalOptions = LayoutOptions.Start
                };
                image.SetBinding(Image.SourceProperty, "Картинка.КартинкаЭлемента");
                row.Children.Add(image);

                var texts = new StackLayout
                {
                    Spacing = 0
                };

                // Title and summary use the same font size, centering and padding, and both take
                // their text color from the item.
                var title = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                title.SetBinding(Label.TextProperty, "НаименованиеПолное");
                title.SetBinding(Label.TextColorProperty, "ТекстColor");
                texts.Children.Add(title);

                var summary = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                summary.SetBinding(Label.TextProperty, "КраткоеСодержание");
                summary.SetBinding(Label.TextColorProperty, "ТекстColor");
                texts.Children.Add(summary);

                row.Children.Add(texts);
                // The frame holds the row, and the returned root stack wraps the frame with zero
                // margin and spacing.
                frame.Content = row;
                root.Children.Add(frame);
                return root;
            });
        }
    }
}
