/*
 * Builds, in code, the list cell for one message on the task card page. The cell is a bordered
 * frame holding up to four pictures with video icons and loading spinners, a state line, a date
 * and author header, the message text and a red badge. Every value and most visibility comes from
 * bindings on the cell's BindingContext, so the cell keeps no state of its own. Two empty spacers,
 * switched by DataTriggers on ТипСообщения, push the frame sideways. The whole row is then rotated
 * 180 degrees and wrapped in a ViewCell.
 */
using evdetro.ViewModels;
using System;
using Xamarin.Forms;

namespace evdetro.Views
{
    public partial class КарточкаЗадачиPage : ContentPage
    {
        private sealed partial class MessageCellTemplate
        {
            /// <summary>
            /// Each call builds a new control tree and returns it as a ViewCell, so cells never
            /// share controls. Nothing is read here: values arrive later through the bindings once
            /// the cell gets its BindingContext.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Hidden by default. When shown, this empty layout still takes its 50 + 10
                // horizontal margin, which offsets the frame next to it.
                var outgoingSpacer = new StackLayout
                {
                    Margin = new Thickness(50, 10, 10, 0),
                    IsVisible = false
                };
                // Two triggers cover both spellings of the type value. If neither matches,
                // IsVisible stays false from the initializer.
                outgoingSpacer.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "ТипСообщения", "Исходящая", true));
                outgoingSpacer.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "ТипСообщения", "Исходящие", true));

                var body = new StackLayout { Spacing = 0 };

                // Single picture
                var singlePicture = new AbsoluteLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0),
                    WidthRequest = 244
                };
                // The single-picture block and the two-row blocks below use separate visibility
                // bindings, so the view model decides which layouts appear.
                singlePicture.SetBinding(VisualElement.IsVisibleProperty, "КартинкаОдна");

                var picture1Large = new Image
                {
                    Aspect = Aspect.AspectFill,
                    WidthRequest = 244,
                    HeightRequest = 220
                };
                picture1Large.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка1");
                picture1Large.SetBinding(Image.SourceProperty, "Картинка1.КартинкаЭлемента");
                // With PositionProportional, x and y are fractions of the free space and width and
                // height are absolute units, so (0, 0) pins the picture to the top-left corner.
                singlePicture.Children.Add(picture1Large, new Rectangle(0, 0, 244, 244), AbsoluteLayoutFlags.PositionProportional);

                var video1Large = CreateVideoIcon("ЕстьКартинка1", "КартинкаВидео1.КартинкаЭлемента");
                video1Large.Aspect = Aspect.Fill;
                // A proportional x of 0.5 places the 64-unit icon at (244 - 64) * 0.5 = 90,
                // centred across the 244-wide layout; y 0.4 puts it slightly above the middle.
                singlePicture.Children.Add(video1Large, new Rectangle(0.5, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);

                // The spinner uses the same bounds as the video icon, so it draws on top of it
                // while ИдетЗагрузка1 is true.
                singlePicture.Children.Add(CreateLoadingIndicator("ИдетЗагрузка1"), new Rectangle(0.5, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);
                body.Children.Add(singlePicture);

                // Pictures 1 and 2
                var firstRow = new AbsoluteLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0),
                    WidthRequest = 244,
                    HeightRequest = 180
                };
                // The two-picture row is shown whenever a second picture exists.
                firstRow.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка2");

                // This binds to the КартинкаЭлемента0 variant of the image, while the single large
                // picture uses КартинкаЭлемента.
                var picture1 = CreatePicture("ЕстьКартинка1", "Картинка1.КартинкаЭлемента0", 122, 180);
                firstRow.Children.Add(picture1, new Rectangle(0, 0, 122, 180), AbsoluteLayoutFlags.PositionProportional);

                var video1 = CreateVideoIcon("ЕстьКартинка1", "КартинкаВидео1.КартинкаЭлемента");
                video1.Aspect = Aspect.Fill;
                // x 0.15 gives (244 - 64) * 0.15 = 27, so the icon centre sits at 59, close to the
                // 61 centre of the left 122-wide picture.
                firstRow.Children.Add(video1, new Rectangle(0.15, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);

                firstRow.Children.Add(CreateLoadingIndicator("ИдетЗагрузка1"), new Rectangle(0.15, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);

                var picture2 = CreatePicture("ЕстьКартинка2", "Картинка2.КартинкаЭлемента0", 122, 180);
                // x 1 places the picture at 244 - 122 = 122, filling the right half of the row.
                firstRow.Children.Add(picture2, new Rectangle(1, 0, 122, 180), AbsoluteLayoutFlags.PositionProportional);

                var video2 = CreateVideoIcon("ЕстьКартинка2", "КартинкаВидео2.КартинкаЭлемента");
                video2.WidthRequest = 64;
                video2.HeightRequest = 64;
                // x 0.85 gives 153, so the icon centre at 185 sits close to the 183 centre of the
                // right picture.
                firstRow.Children.Add(video2, new Rectangle(0.85, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);

                firstRow.Children.Add(CreateLoadingIndicator("ИдетЗагрузка2"), new Rectangle(0.85, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);
                body.Children.Add(firstRow);

                // Pictures 3 and 4
                var secondRow = new AbsoluteLayout
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 1, 0, 0),
                    WidthRequest = 244,
                    HeightRequest = 180
                };
                // The top margin of 1 leaves a one-unit gap under the first row. This row appears
                // once a third picture exists.
                secondRow.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка3");

                // The AbsoluteLayout sizes the picture from the bounds rectangle passed to
                // Children.Add (122 x 180), not from these requested sizes.
                var picture3 = CreatePicture("ЕстьКартинка3", "Картинка3.КартинкаЭлемента0", 180, 220);
                secondRow.Children.Add(picture3, new Rectangle(0, 0, 122, 180), AbsoluteLayoutFlags.PositionProportional);

                var video3 = CreateVideoIcon("ЕстьКартинка3", "КартинкаВидео3.КартинкаЭлемента");
                video3.Aspect = Aspect.Fill;
                secondRow.Children.Add(video3, new Rectangle(0.15, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);

                secondRow.Children.Add(CreateLoadingIndicator("ИдетЗагрузка3"), new Rectangle(0.15, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);

                var picture4 = CreatePicture("ЕстьКартинка4", "Картинка4.КартинкаЭлемента0", 180, 220);
                secondRow.Children.Add(picture4, new Rectangle(1, 0, 122, 180), AbsoluteLayoutFlags.PositionProportional);

                var video4 = CreateVideoIcon("ЕстьКартинка4", "КартинкаВидео4.КартинкаЭлемента");
                video4.WidthRequest = 64;
                video4.HeightRequest = 64;
                secondRow.Children.Add(video4, new Rectangle(0.85, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);

                secondRow.Children.Add(CreateLoadingIndicator("ИдетЗагрузка4"), new Rectangle(0.85, 0.4, 64, 64), AbsoluteLayoutFlags.PositionProportional);
                body.Children.Add(secondRow);

                var stateLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    Padding = new Thickness(3, 0, 5, 3),
                    HorizontalOptions = LayoutOptions.Start
                };
                // Shown above the date header, in the same micro size as the header labels.
                stateLabel.SetBinding(Label.TextProperty, "СостояниеИстория");
                body.Children.Add(stateLabel);

                // Horizontal header row. The date stays at the start and EndAndExpand pushes the
                // author label to the far end.
                var header = new StackLayout { Orientation = StackOrientation.Horizontal };

                var dateLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    Padding = new Thickness(3, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Start
                };
                dateLabel.SetBinding(Label.TextProperty, "Дата");
                header.Children.Add(dateLabel);

                var authorLabel = new Label
                {
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    Padding = new Thickness(0, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    IsVisible = true
                };
                authorLabel.SetBinding(Label.TextProperty, "Автор");
                header.Children.Add(authorLabel);
                body.Children.Add(header);

                // The grid has no row or column definitions, so the text and the badge share its
                // single cell and the badge overlays the text's top-right corner.
                var contentGrid = new Grid();

                var contentLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                    Padding = new Thickness(3, 0, 0, 0)
                };
                contentLabel.SetBinding(Label.TextProperty, "Содержание");
                contentGrid.Children.Add(contentLabel);

                // The badge is a Button styled as a small red circle showing the Новые count. It
                // has no initial IsVisible, so it stays visible unless one of its triggers
                // matches.
                var newBadge = new Button
                {
                    WidthRequest = 25,
                    CornerRadius = 20,
                    Padding = new Thickness(4),
                    FontAttributes = FontAttributes.Bold,
                    HeightRequest = 25,
                    BorderColor = Color.White,
                    BorderWidth = 2,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                    BackgroundColor = Color.Red,
                    Margin = new Thickness(0, 0, 0, 3)
                };
                newBadge.SetBinding(Button.TextProperty, "Новые");
                Grid.SetRow(newBadge, 0);
                // Новый is compared with the strings "true" and "false". A third trigger hides the
                // badge on outgoing messages.
                newBadge.Triggers.Add(CreateVisibilityTrigger(typeof(Button), "Новый", "true", true));
                newBadge.Triggers.Add(CreateVisibilityTrigger(typeof(Button), "Новый", "false", false));
                newBadge.Triggers.Add(CreateVisibilityTrigger(typeof(Button), "ТипСообщения", "Исходящие", false));
                contentGrid.Children.Add(newBadge);
                body.Children.Add(contentGrid);

                // The frame holds the whole message body. Its bottom padding of 10 keeps the text
                // off the border.
                var messageFrame = new Frame
                {
                    BorderColor = Color.Black,
                    CornerRadius = 10,
                    Margin = new Thickness(5, 10, 5, 0),
                    Padding = new Thickness(0, 0, 0, 10),
                    BackgroundColor = Color.White,
                    Content = body
                };

                // Mirror of the outgoing spacer. Its triggers cover three incoming spellings and
                // an empty type value.
                var incomingSpacer = new StackLayout
                {
                    Margin = new Thickness(50, 10, 10, 0),
                    IsVisible = false
                };
                incomingSpacer.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "ТипСообщения", "Входящий", true));
                incomingSpacer.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "ТипСообщения", "Входящие", true));
                incomingSpacer.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "ТипСообщения", "Входящая", true));
                incomingSpacer.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "ТипСообщения", "", true));

                // Spacer, frame, spacer: whichever spacer is visible decides which side the frame
                // is pushed toward.
                var row = new StackLayout { Orientation = StackOrientation.Horizontal };
                row.Children.Add(outgoingSpacer);
                row.Children.Add(messageFrame);
                row.Children.Add(incomingSpacer);

                // The 180-degree rotation turns the row upside down and swaps left and right. The
                // spacer on the left in code appears on the right on screen.
                var rotated = new StackLayout { Rotation = 180 };
                rotated.Children.Add(row);

                return new ViewCell { View = rotated };
            }

            /// <summary>
            /// Creates a black-backed image whose visibility and source are both bound to the given
            /// paths.
            /// </summary>
            private static Image CreatePicture(string visiblePath, string sourcePath, double width, double height)
            {
                var picture = new Image
                {
                    BackgroundColor = Color.Black,
                    WidthRequest = width,
                    HeightRequest = height
                };
                picture.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                picture.SetBinding(Image.SourceProperty, sourcePath);
                return picture;
            }

            /// <summary>
            /// The icon differs from CreatePicture only in its 1-unit margin and lack of a size.
            /// Callers set the aspect or size afterwards.
            /// </summary>
            private static Image CreateVideoIcon(string visiblePath, string sourcePath)
            {
                var icon = new Image { Margin = new Thickness(1) };
                icon.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                icon.SetBinding(Image.SourceProperty, sourcePath);
                return icon;
            }

            /// <summary>
            /// The same flag drives both visibility and animation, so a hidden spinner is also
            /// stopped.
            /// </summary>
            private static ActivityIndicator CreateLoadingIndicator(string path)
            {
                var indicator = new ActivityIndicator { Color = Color.Blue };
                indicator.SetBinding(VisualElement.IsVisibleProperty, path);
                indicator.SetBinding(ActivityIndicator.IsRunningProperty, path);
                return indicator;
            }

            /// <summary>
            /// Builds a DataTrigger that sets IsVisible to isVisible while the bound value equals
            /// the given string. When no trigger matches, the element keeps its own IsVisible
            /// value.
            /// </summary>
            private static DataTrigger CreateVisibilityTrigger(Type targetType, string path, string value, bool isVisible)
            {
                var trigger = new DataTrigger(targetType)
                {
                    Binding = new Binding(path),
                    Value = value
                };
                trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = isVisible });
                return trigger;
            }
        }
    }
}
