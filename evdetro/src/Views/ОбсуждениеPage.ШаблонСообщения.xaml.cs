/*
 * Builds in code the list cell for one discussion message. The cell is a grid turned by 180
 * degrees, holding a styled frame with a moderation stamp laid over it. Inside the frame, stacked
 * sections show, in order: the quoted base message with up to four thumbnails; a single large
 * picture or a two-row picture grid with video icons and loading spinners; a date, author and
 * reply row; and the message text rendered through an HTML converter. MessageItemTemplate keeps a
 * reference to the page and forwards LoadDataTemplate to the cell builder. Bindings and data
 * triggers on the item's properties control what each section shows.
 */
using evdetro.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using System.IO;
using evdetro;
using Xamarin.Forms.PlatformConfiguration;
using evdetro.Models;

namespace evdetro.Views {
    public partial class ОбсуждениеPage : ContentPage {
        private sealed class MessageItemTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// The page whose cell builder is called; it must be assigned before LoadDataTemplate
            /// runs, or that call dereferences null.
            /// </summary>
            internal ОбсуждениеPage root;

            /// <summary>
            /// Forwards to the page's builder on every call, so each invocation returns a new,
            /// separate cell.
            /// </summary>
            internal object LoadDataTemplate() => root.СоздатьЯчейкуСообщения();
        }

        // Each call builds a fresh tile, so no view is shared between cells. Every binding path
        // below resolves against the list item the cell is showing, not against the page's view
        // model.
        private ViewCell СоздатьЯчейкуСообщения()
            {
                // Turns the whole tile, and everything in it, by 180 degrees. If the hosting list
                // is itself rotated by 180, the two turns cancel and the tile reads upright.
                // Without that, the tile appears upside down.
                Grid gridframe = new Grid() {
                    Rotation = 180,
                    Padding=0,
                    WidthRequest = 300
                };
                // Margins and sizes here are in the tile's own, rotated coordinates, so the 5-unit
                // top and 10-unit bottom gaps trade places on screen relative to an unrotated
                // parent.
                Frame frame = new Frame
                {
                    Margin = new Thickness(0,5,0,10),
                    Padding=0,
                    WidthRequest = 300
                };
                // Row 0 is also where the moderation stamp lands by default, so the two overlap.
                // The stamp is added later and is drawn on top.
                Grid.SetRow(frame, 0);
                // These three paths reach into the item's style object. If any link in a path is
                // null, the binding yields nothing and the frame keeps the property's default
                // value.
                frame.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");
                frame.SetBinding(Frame.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
                frame.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
                frame.VerticalOptions = LayoutOptions.Fill;
                // The vertical column holding every section in display order. Hidden children take
                // no room in a StackLayout, and zero spacing keeps the visible sections flush
                // against each other.
                StackLayout stackpositions = new StackLayout
                {
                    Spacing = 0,
                    Padding = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    WidthRequest = 300
                };
                frame.Content = stackpositions;

                // Block for the quoted base message, drawn on a gray background to set it apart
                // from the reply itself.
                StackLayout stackObj = new StackLayout();
                stackObj.BackgroundColor = Color.LightGray;
                // Hides the whole base block only when ИДОбъекта equals the empty string. A null
                // value does not match, so the block stays visible for null.
                stackObj.Triggers.Add(new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding(path: "ИДОбъекта"),
                    Value = String.Empty,
                    Setters = { new Setter { Property = VisualElement.IsVisibleProperty,
                                Value = false } }
                });

                // Base author line, kept at micro size in dark gray so it reads as secondary to
                // the main author row further down.
                Label oснование_Автор = new Label { };
                oснование_Автор.SetBinding(Label.TextProperty, "ОснованиеАвторТХТ");
                oснование_Автор.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                oснование_Автор.TextColor = Color.FromHex("#404040");
                stackObj.Children.Add(oснование_Автор);

                // Row of up to four base thumbnails. Only ЕстьКартинкаОснование1 controls the row;
                // each image inside simply shows nothing while its bound source is unset.
                AbsoluteLayout alaout1Osn = new AbsoluteLayout();
                alaout1Osn.HorizontalOptions = LayoutOptions.StartAndExpand;
                alaout1Osn.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинкаОснование1");
                alaout1Osn.Margin = 1;
                alaout1Osn.HeightRequest = 92;
                alaout1Osn.WidthRequest = 244;
                alaout1Osn.Padding = 0;

                Image image1Osn = new Image { Margin = 1 };
                // PositionProportional makes X and Y fractions of the free space, while width and
                // height stay absolute. In the requested 244-wide row with 60-wide images, the
                // free width is 184. X values of 0, .25, .5 and 1 therefore place the four
                // thumbnails at 0, 46, 92 and 184.
                AbsoluteLayout.SetLayoutBounds(image1Osn, new Rectangle(0, 0, 60, 90));
                AbsoluteLayout.SetLayoutFlags(image1Osn, AbsoluteLayoutFlags.PositionProportional);
                image1Osn.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаОснование1.КартинкаЭлемента0",
                    });
                alaout1Osn.Children.Add(image1Osn);

                Image image2Osn = new Image();
                image2Osn.Margin = 1;
                AbsoluteLayout.SetLayoutBounds(image2Osn, new Rectangle(.25, 0, 60, 90));
                AbsoluteLayout.SetLayoutFlags(image2Osn, AbsoluteLayoutFlags.PositionProportional);
                image2Osn.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаОснование2.КартинкаЭлемента0",
                    });
                alaout1Osn.Children.Add(image2Osn);

                Image image3Osn = new Image { Margin = 1 };
                AbsoluteLayout.SetLayoutBounds(image3Osn, new Rectangle(.5, 0, 60, 90));
                AbsoluteLayout.SetLayoutFlags(image3Osn, AbsoluteLayoutFlags.PositionProportional);
                image3Osn.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаОснование3.КартинкаЭлемента0",
                    });
                alaout1Osn.Children.Add(image3Osn);

                Image image4Osn = new Image { Margin = 1 };
                AbsoluteLayout.SetLayoutBounds(image4Osn, new Rectangle(1, 0, 60, 90));
                AbsoluteLayout.SetLayoutFlags(image4Osn, AbsoluteLayoutFlags.PositionProportional);
                image4Osn.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаОснование4.КартинкаЭлемента0",
                    });
                alaout1Osn.Children.Add(image4Osn);

                stackObj.Children.Add(alaout1Osn);

                // Base message text, centred, with extra bottom padding separating it from the
                // sections below.
                Label основаниеСодержанИзменено = new Label()
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    TextColor = Color.FromHex("#404040"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(5, 0, 5, 5),
                    VerticalOptions = LayoutOptions.Start
                };

                основаниеСодержанИзменено.SetBinding(Label.TextProperty, "ОснованиеСодержание");

                // Only an exact empty string hides this label. A null ОснованиеСодержание leaves
                // it visible with no text.
                основаниеСодержанИзменено.Triggers.Add(new DataTrigger(typeof(Label))
                {
                    Binding = new Binding(path: "ОснованиеСодержание"),
                    Value = "",
                    Setters = { new Setter { Property = VisualElement.IsVisibleProperty,
                                Value = false } }
                });
                stackObj.Children.Add(основаниеСодержанИзменено);

                // The base block goes first in the column, above all picture layouts.
                stackpositions.Children.Add(stackObj);

                // Large single-picture layout, shown only when КартинкаОдна is true. It is
                // independent of the ЕстьКартинка flags that drive the grid layouts, so the item
                // must keep these flags consistent to avoid showing both.
                AbsoluteLayout aout1 = new AbsoluteLayout();
                aout1.HorizontalOptions = LayoutOptions.CenterAndExpand;
                aout1.SetBinding(VisualElement.IsVisibleProperty, "КартинкаОдна");
                aout1.Margin = 0;
                Image image1 = new Image();
                image1.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка1");
                image1.Aspect = Aspect.AspectFill;
                // With an absolute size in the layout bounds, the picture occupies 300 by 244 in
                // this layout. The width and height requests set just below are separate values.
                AbsoluteLayout.SetLayoutBounds(image1, new Rectangle(0, 0, 300, 244));
                AbsoluteLayout.SetLayoutFlags(image1, AbsoluteLayoutFlags.PositionProportional);
                image1.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "Картинка1.КартинкаЭлемента",
                    });
                image1.WidthRequest = 300;
                image1.HeightRequest = 220;
                aout1.Children.Add(image1);

                // Video icon drawn over the picture. Proportional X .5 and Y .4 in a layout about
                // 300 by 244 give (300-64)*.5 = 118 and (244-64)*.4 = 72, which sits near the
                // middle, slightly high. It is drawn only when КартинкаВидео1 supplies a source.
                Image aoutkartinka1video = new Image();
                AbsoluteLayout.SetLayoutBounds(aoutkartinka1video, new Rectangle(.5, .4, 64, 64));
                AbsoluteLayout.SetLayoutFlags(aoutkartinka1video, AbsoluteLayoutFlags.PositionProportional);
                aoutkartinka1video.Aspect = Aspect.Fill;
                aoutkartinka1video.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка1");
                aoutkartinka1video.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаВидео1.КартинкаЭлемента",
                    });
                aoutkartinka1video.Margin = 1;
                aout1.Children.Add(aoutkartinka1video);

                // Sits at the same spot as the video icon and is added after it, so it draws over
                // the icon. IsVisible and IsRunning share one flag, so a hidden spinner is never
                // left animating.
                ActivityIndicator aout1Видеокартинка1ИдетЗагрузка = new ActivityIndicator() { Color = Color.Blue };
                AbsoluteLayout.SetLayoutBounds(aout1Видеокартинка1ИдетЗагрузка, new Rectangle(.5, .4, 64, 64));
                AbsoluteLayout.SetLayoutFlags(aout1Видеокартинка1ИдетЗагрузка, AbsoluteLayoutFlags.PositionProportional);
                aout1Видеокартинка1ИдетЗагрузка.SetBinding(VisualElement.IsVisibleProperty, "ИдетЗагрузка1");
                aout1Видеокартинка1ИдетЗагрузка.SetBinding(ActivityIndicator.IsRunningProperty, "ИдетЗагрузка1");
                aout1.Children.Add(aout1Видеокартинка1ИдетЗагрузка);

                stackpositions.Children.Add(aout1);

                // First row of the picture grid, holding pictures 1 and 2. It is shown when
                // ЕстьКартинка2 is true. With four pictures, this row and the aout3x1 row below
                // are both visible and form a 2 by 2 grid.
                AbsoluteLayout aout2x1 = new AbsoluteLayout();
                aout2x1.HorizontalOptions = LayoutOptions.CenterAndExpand;
                aout2x1.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка2");
                aout2x1.Margin = 0;
                aout2x1.HeightRequest = 154;
                aout2x1.WidthRequest = 300;
                aout2x1.Padding = 0;

                Image aout2x1картинка1 = new Image();
                aout2x1картинка1.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка1");
                aout2x1картинка1.Aspect = Aspect.AspectFill;
                // At X 0 the left tile starts at 0. The right tile, at X 1, starts at 300-150 =
                // 150. The 154 row height leaves a little room under the 150-high tiles.
                AbsoluteLayout.SetLayoutBounds(aout2x1картинка1, new Rectangle(0, 0, 150, 150));
                AbsoluteLayout.SetLayoutFlags(aout2x1картинка1, AbsoluteLayoutFlags.PositionProportional);
                aout2x1картинка1.BackgroundColor = Color.Black;
                aout2x1картинка1.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "Картинка1.КартинкаЭлемента0",
                    });
                aout2x1картинка1.WidthRequest = 150;
                aout2x1картинка1.HeightRequest = 150;
                // The 1-unit inner margin here, together with the matching one on the right tile,
                // leaves a thin seam between the two pictures.
                aout2x1картинка1.Margin = new Thickness(0, 0, 1, 0);
                aout2x1.Children.Add(aout2x1картинка1);

                Image aoutkartinka1video5 = new Image {  };
                // X .15 in a 300-wide row gives (300-64)*.15 ≈ 35, and Y .4 in a 154-high row
                // gives (154-64)*.4 = 36. This puts the icon near the centre of the left tile.
                AbsoluteLayout.SetLayoutBounds(aoutkartinka1video5, new Rectangle(0.15, 0.4, 64, 64));
                AbsoluteLayout.SetLayoutFlags(aoutkartinka1video5, AbsoluteLayoutFlags.PositionProportional);
                aoutkartinka1video5.Aspect = Aspect.Fill;
                aoutkartinka1video5.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка1");
                aoutkartinka1video5.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаВидео1.КартинкаЭлемента",
                    });
                aoutkartinka1video5.Margin = 1;
                aout2x1.Children.Add(aoutkartinka1video5);

                // Spinner for picture 1 in this row, placed on the left video icon's spot and tied
                // to the same ИдетЗагрузка1 flag as the single-picture spinner.
                ActivityIndicator aout2x1Видеокартинка1ИдетЗагрузка = new ActivityIndicator()
                {
                    Color = Color.Blue
                };
                AbsoluteLayout.SetLayoutBounds(aout2x1Видеокартинка1ИдетЗагрузка, new Rectangle(0.15, 0.4, 64, 64));
                AbsoluteLayout.SetLayoutFlags(aout2x1Видеокартинка1ИдетЗагрузка, AbsoluteLayoutFlags.PositionProportional);

                aout2x1Видеокартинка1ИдетЗагрузка.SetBinding(VisualElement.IsVisibleProperty, "ИдетЗагрузка1");
                aout2x1Видеокартинка1ИдетЗагрузка.SetBinding(ActivityIndicator.IsRunningProperty, "ИдетЗагрузка1");
                aout2x1.Children.Add(aout2x1Видеокартинка1ИдетЗагрузка);

                // Right tile of the first row. Its own visibility flag lets a one-picture item
                // leave this side empty while the row is shown.
                Image aout2x1картинка2 = new Image { Margin = new Thickness(0, 0, 0, 0) };
                aout2x1картинка2.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка2");
                aout2x1картинка2.Aspect = Aspect.AspectFill;
                AbsoluteLayout.SetLayoutBounds(aout2x1картинка2, new Rectangle(1, 0, 150, 150));
                AbsoluteLayout.SetLayoutFlags(aout2x1картинка2, AbsoluteLayoutFlags.PositionProportional);
                aout2x1картинка2.BackgroundColor = Color.Black;
                aout2x1картинка2.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "Картинка2.КартинкаЭлемента0",
                    });
                aout2x1картинка2.WidthRequest = 150;
                aout2x1картинка2.HeightRequest = 150;
                aout2x1картинка2.Margin = new Thickness(1, 0, 0, 0);
                aout2x1.Children.Add(aout2x1картинка2);

                Image aoutkartinka2video2 = new Image { Margin = new Thickness(0, 0, 0, 0) };
                // X .85 gives (300-64)*.85 ≈ 201, which mirrors the left icon's position over the
                // right tile.
                AbsoluteLayout.SetLayoutBounds(aoutkartinka2video2, new Rectangle(.85, .4, 64, 64));
                aoutkartinka2video2.WidthRequest = 64;
                aoutkartinka2video2.HeightRequest = 64;
                AbsoluteLayout.SetLayoutFlags(aoutkartinka2video2, AbsoluteLayoutFlags.PositionProportional);
                aoutkartinka2video2.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка2");
                aoutkartinka2video2.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаВидео2.КартинкаЭлемента",
                    });
                aoutkartinka2video2.Margin = 1;
                aout2x1.Children.Add(aoutkartinka2video2);

                // Spinner for picture 2, on the same spot as the right video icon and added after
                // it so it draws on top.
                ActivityIndicator aout2x1Видеокартинка2ИдетЗагрузка = new ActivityIndicator() { Color = Color.Blue };
                AbsoluteLayout.SetLayoutBounds(aout2x1Видеокартинка2ИдетЗагрузка, new Rectangle(.85, .4, 64, 64));
                AbsoluteLayout.SetLayoutFlags(aout2x1Видеокартинка2ИдетЗагрузка, AbsoluteLayoutFlags.PositionProportional);

                aout2x1Видеокартинка2ИдетЗагрузка.SetBinding(VisualElement.IsVisibleProperty, "ИдетЗагрузка2");
                aout2x1Видеокартинка2ИдетЗагрузка.SetBinding(ActivityIndicator.IsRunningProperty, "ИдетЗагрузка2");
                aout2x1.Children.Add(aout2x1Видеокартинка2ИдетЗагрузка);
                stackpositions.Children.Add(aout2x1);

                // Second grid row, holding pictures 3 and 4. It is shown when ЕстьКартинка3 is
                // true and uses the same 300 by 154 geometry as the first row.
                AbsoluteLayout aout3x1 = new AbsoluteLayout();
                aout3x1.HorizontalOptions = LayoutOptions.CenterAndExpand;
                aout3x1.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка3");
                aout3x1.Margin = 0;
                aout3x1.HeightRequest = 154;
                aout3x1.WidthRequest = 300;

                // Left tile of the second row. It shows Картинка3 and is hidden with the same
                // ЕстьКартинка3 flag as its row.
                Image aout3x1картинка1 = new Image();
                aout3x1картинка1.Aspect = Aspect.AspectFill;
                AbsoluteLayout.SetLayoutBounds(aout3x1картинка1, new Rectangle(0, 0, 150, 150));
                AbsoluteLayout.SetLayoutFlags(aout3x1картинка1, AbsoluteLayoutFlags.PositionProportional);
                aout3x1картинка1.BackgroundColor = Color.Black;
                aout3x1картинка1.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка3");
                aout3x1картинка1.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "Картинка3.КартинкаЭлемента0",
                    });
                aout3x1картинка1.WidthRequest = 150;
                aout3x1картинка1.HeightRequest = 150;
                aout3x1картинка1.Margin = new Thickness(0, 0, 1, 0);
                aout3x1.Children.Add(aout3x1картинка1);

                Image aoutkartinka2video3 = new Image {  };
                AbsoluteLayout.SetLayoutBounds(aoutkartinka2video3, new Rectangle(0.15, 0.4, 64, 64));
                AbsoluteLayout.SetLayoutFlags(aoutkartinka2video3, AbsoluteLayoutFlags.PositionProportional);
                aoutkartinka2video3.Aspect = Aspect.Fill;
                aoutkartinka2video3.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка3");
                aoutkartinka2video3.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаВидео3.КартинкаЭлемента",
                    });
                aoutkartinka2video3.Margin = 1;
                aout3x1.Children.Add(aoutkartinka2video3);

                // Spinner for picture 3, sharing the left icon's spot and driven by ИдетЗагрузка3
                // for both visibility and animation.
                ActivityIndicator aout3x1Видеокартинка3ИдетЗагрузка = new ActivityIndicator() { Color = Color.Blue };
                AbsoluteLayout.SetLayoutBounds(aout3x1Видеокартинка3ИдетЗагрузка, new Rectangle(0.15, 0.4, 64, 64));
                AbsoluteLayout.SetLayoutFlags(aout3x1Видеокартинка3ИдетЗагрузка, AbsoluteLayoutFlags.PositionProportional);

                aout3x1Видеокартинка3ИдетЗагрузка.SetBinding(VisualElement.IsVisibleProperty, "ИдетЗагрузка3");
                aout3x1Видеокартинка3ИдетЗагрузка.SetBinding(ActivityIndicator.IsRunningProperty, "ИдетЗагрузка3");
                aout3x1.Children.Add(aout3x1Видеокартинка3ИдетЗагрузка);

                // Right tile of the second row. It shows Картинка4 and is controlled by
                // ЕстьКартинка4.
                Image aout3x1картинка2 = new Image { };
                AbsoluteLayout.SetLayoutBounds(aout3x1картинка2, new Rectangle(1, 0, 150, 150));
                aout3x1картинка2.Aspect = Aspect.AspectFill;
                AbsoluteLayout.SetLayoutFlags(aout3x1картинка2, AbsoluteLayoutFlags.PositionProportional);
                aout3x1картинка2.BackgroundColor = Color.Black;
                aout3x1картинка2.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка4");
                aout3x1картинка2.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "Картинка4.КартинкаЭлемента0",
                    });
                aout3x1картинка2.WidthRequest = 150;
                aout3x1картинка2.HeightRequest = 150;
                aout3x1картинка2.Margin = new Thickness(1, 0, 0, 0);
                aout3x1.Children.Add(aout3x1картинка2);

                Image aoutkartinka3video4 = new Image { Margin = new Thickness(0, 0, 0, 0) };
                AbsoluteLayout.SetLayoutBounds(aoutkartinka3video4, new Rectangle(.85, .4, 64, 64));
                aoutkartinka3video4.WidthRequest = 64;
                aoutkartinka3video4.HeightRequest = 64;
                AbsoluteLayout.SetLayoutFlags(aoutkartinka3video4, AbsoluteLayoutFlags.PositionProportional);
                aoutkartinka3video4.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка4");
                aoutkartinka3video4.SetBinding(Image.SourceProperty,
                    new Binding
                    {
                        Path = "КартинкаВидео4.КартинкаЭлемента",
                    });
                aoutkartinka3video4.Margin = 1;
                aout3x1.Children.Add(aoutkartinka3video4);

                // Spinner for picture 4, placed over the right video icon of the second row.
                ActivityIndicator aout3x1Видеокартинка4ИдетЗагрузка = new ActivityIndicator() { Color = Color.Blue };
                AbsoluteLayout.SetLayoutBounds(aout3x1Видеокартинка4ИдетЗагрузка, new Rectangle(.85, .4, 64, 64));
                AbsoluteLayout.SetLayoutFlags(aout3x1Видеокартинка4ИдетЗагрузка, AbsoluteLayoutFlags.PositionProportional);

                aout3x1Видеокартинка4ИдетЗагрузка.SetBinding(VisualElement.IsVisibleProperty, "ИдетЗагрузка4");
                aout3x1Видеокартинка4ИдетЗагрузка.SetBinding(ActivityIndicator.IsRunningProperty, "ИдетЗагрузка4");
                aout3x1.Children.Add(aout3x1Видеокартинка4ИдетЗагрузка);
                stackpositions.Children.Add(aout3x1);

                // Row holding date, author and reply icon. It fills the frame's width, so the
                // proportional positions below scale with that width.
                AbsoluteLayout aoutДатаАвтор = new AbsoluteLayout();
                aoutДатаАвтор.HorizontalOptions = LayoutOptions.Fill;

                Label label_дата = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(4, 0, 5, 0)
                };
                // The date sits at the left edge, in a 120 by 20 box.
                AbsoluteLayout.SetLayoutBounds(label_дата, new Rectangle(0, 0, 120, 20));
                AbsoluteLayout.SetLayoutFlags(label_дата, AbsoluteLayoutFlags.PositionProportional);

                label_дата.SetBinding(Label.TextProperty, "Дата");
                label_дата.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
                aoutДатаАвтор.Children.Add(label_дата);

                Label АвторТХТ = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    Padding = new Thickness(5, 0, 5, 0)
                };
                // X .5 centres the 150-wide box. In a 300-wide row it starts at (300-150)*.5 = 75.
                AbsoluteLayout.SetLayoutBounds(АвторТХТ, new Rectangle(0.5, 0, 150, 20));
                AbsoluteLayout.SetLayoutFlags(АвторТХТ, AbsoluteLayoutFlags.PositionProportional);

                АвторТХТ.SetBinding(Label.TextProperty, "АвторТХТ");
                АвторТХТ.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
                aoutДатаАвтор.Children.Add(АвторТХТ);

                // Reply icon. Its colour follows the tile's text colour, the same as the date and
                // author.
                Label labelМенюЯ = new Label
                {
                    Text = "✉"
                };
                // X .97 with a width of 25 gives .97*(300-25) ≈ 267 in a 300-wide row, which keeps
                // the icon just inside the right edge.
                AbsoluteLayout.SetLayoutBounds(labelМенюЯ, new Rectangle(0.97, 0, 25, 25));
                AbsoluteLayout.SetLayoutFlags(labelМенюЯ, AbsoluteLayoutFlags.PositionProportional);
                labelМенюЯ.FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label));
                labelМенюЯ.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
                // The negative top margin lifts the larger title-sized glyph so it lines up with
                // the micro-sized text beside it.
                labelМенюЯ.Margin = new Thickness(0, -12, 0, 0);
                // The tap runs the item's OnМеню command with the string "Ответ" as its parameter.
                // The recognizer takes its binding context from the label, so the path resolves on
                // the list item. If OnМеню is missing or null, the tap does nothing.
                TapGestureRecognizer tapМеню = new TapGestureRecognizer()
                {
                    CommandParameter = "Ответ"
                };
                tapМеню.SetBinding(TapGestureRecognizer.CommandProperty, "OnМеню");
                labelМенюЯ.GestureRecognizers.Add(tapМеню);
                aoutДатаАвтор.Children.Add(labelМенюЯ);

                stackpositions.Children.Add(aoutДатаАвтор);

                Label labelСодержание = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(10, 0, 10, 3)
                };
                // The converter is looked up each time a cell is built. The page's own resources
                // are checked first, then the application's. If neither holds
                // "HtmlLabelConverter", the application indexer throws KeyNotFoundException and
                // cell creation fails.
                labelСодержание.SetBinding(Label.FormattedTextProperty, new Binding()
                {
                    Path = "Содержание",
                    Converter = (Resources.TryGetValue("HtmlLabelConverter", out object htmlConverter)
                        ? htmlConverter
                        : Application.Current.Resources["HtmlLabelConverter"]) as IValueConverter,
                });
                labelСодержание.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

                // Message text is the last section in the column, below the date row.
                stackpositions.Children.Add(labelСодержание);

                // Stamp shown over the message. It starts hidden and appears only when
                // СтатусМодерации matches "1". The -10 rotation tilts it across the tile.
                Grid gridМодераторскаяПометка = new Grid()
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 300,
                    HeightRequest = 40,
                    Rotation = -10,
                    IsVisible = false,
                    Triggers = { new DataTrigger(typeof(Grid))
                     {
                          Binding=new Binding(path:"СтатусМодерации"),
                          Value="1",

                            Setters = { new Setter { Property = VisualElement.IsVisibleProperty,
                                Value = true } }
                     } }
                };
                // Transparent frame whose red border outlines the stamp. The label is added after
                // it, so it draws over the frame's interior.
                Frame frameВнутренняя = new Frame
                {
                    BackgroundColor = new Color(0, 0, 0, 0),
                    BorderColor = Color.Red
                };

                Label labelВнутр = new Label
                {
                    Text = "ОТКАЗАНО в ПУБЛИКАЦИИ",
                    TextColor = Color.Red,
                    FontAttributes = FontAttributes.Bold,
                    BackgroundColor = new Color(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };

                // Frame first and label second, so the text draws over the border box.
                gridМодераторскаяПометка.Children.Add(frameВнутренняя);
                gridМодераторскаяПометка.Children.Add(labelВнутр);

                // The order matters: the frame goes first and the stamp second, so a rejection
                // stamp covers the message content rather than sitting under it.
                gridframe.Children.Add(frame);
                gridframe.Children.Add(gridМодераторскаяПометка);
                // The cell owns only this grid, so the views are not shared with any other cell.
                ViewCell viewcell = new ViewCell();
                viewcell.View = gridframe;
                return viewcell;
            }
    }
}
