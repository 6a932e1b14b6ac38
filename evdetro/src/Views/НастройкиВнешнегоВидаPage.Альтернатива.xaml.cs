/*
 * Builds the appearance-settings page in code on top of the XAML layout. For the
 * "НастрВнеш_Закладки" and "НастрВнеш_Меню" settings, it places a font button and a sample label
 * in grd1. Their text, font attributes, family and size are bound to the Значение, Значение2,
 * Значение4 and Значение3 properties of that setting, through converters on НастройкиВМ. Tapping a
 * button opens a file picker, and a picked file ending in "ttf" is written into that button's
 * setting. Labels in grd2 and grd3 take their text color from Значение2 of three settings, and
 * ListBox lists Значения of НастройкиVM.Настройки.
 */
using System;
using evdetro.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НастройкиВнешнегоВидаPage : ContentPage
    {
        /// <summary>
        /// Item template giving a 50-unit-high label whose Background (a brush) is bound to the
        /// item's Значение.
        /// </summary>
        private readonly DataTemplate backgroundTemplate = new DataTemplate(() =>
        {
            Label label = new Label
            {
                HeightRequest = 50
            };

            label.SetBinding(VisualElement.BackgroundProperty, new Binding("Значение"));

            return label;
        });

        /// <summary>
        /// Same as backgroundTemplate, but binds BackgroundColor, so Значение is applied as a Color
        /// rather than a brush.
        /// </summary>
        private readonly DataTemplate backgroundColorTemplate = new DataTemplate(() =>
        {
            Label label = new Label
            {
                HeightRequest = 50
            };

            label.SetBinding(VisualElement.BackgroundColorProperty, new Binding("Значение"));

            return label;
        });

        public НастройкиВнешнегоВидаPage()
        {
            // Must run first, because grd1, grd2, grd3 and ListBox are created by the XAML and are
            // used below.
            InitializeComponent();

            {
                // Create the first font button.
                Button fontButton = new Button
                {
                    Text = "Select a Font",
                    WidthRequest = 40,
                    Margin = new Thickness(0, 10, 0, 10)
                };

                // The button shows the setting's Значение, which the click handler overwrites with
                // the chosen font string.
                fontButton.SetBinding(Button.TextProperty,
                    new Binding("Значение",
                    source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Закладки")]));

                fontButton.SetBinding(Button.FontAttributesProperty,
                    new Binding("Значение2",
                    source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Закладки")],
                    converter: НастройкиVM.FontAttributesConverter));


                // The preview label for the same setting takes its font family from Значение4 and
                // its size from Значение3.
                Label label = new Label
                {
                    Text = "Sample text.",
                    Margin = new Thickness(0, 10, 0, 10)
                };

                label.SetBinding(Label.FontFamilyProperty,
                    new Binding("Значение4", source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Закладки")],
                        converter: НастройкиVM.FontFamilyConverter));

                label.SetBinding(Label.FontSizeProperty,
                    new Binding("Значение3", source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Закладки")],
                        converter: НастройкиVM.FontSizeConverter));



                Button fontButton2 = new Button
                {
                    Text = "Select a Font",
                    WidthRequest = 40,
                    Margin = new Thickness(0, 10, 0, 10)
                };

                fontButton2.SetBinding(Button.TextProperty,
                    new Binding("Значение",
                    source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Меню")]));

                fontButton2.SetBinding(Button.FontAttributesProperty,
                    new Binding("Значение2",
                    source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Меню")],
                    converter: НастройкиVM.FontAttributesConverter));


                Label label2 = new Label
                {
                    Text = "Sample text.",
                    Margin = new Thickness(0, 10, 0, 10)
                };

                label2.SetBinding(Label.FontFamilyProperty,
                    new Binding("Значение4", source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Меню")],
                    converter: НастройкиVM.FontFamilyConverter));

                label2.SetBinding(Label.FontSizeProperty,
                    new Binding("Значение3", source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Меню")],
                    converter: НастройкиVM.FontSizeConverter));



                // Grid.Children.Add takes the column and then the row. Buttons go in column 0 and
                // previews in column 1; row 0 is Закладки and row 1 is Меню.
                grd1.Children.Add(fontButton, 0,0);
                grd1.Children.Add(label, 1,0);

                grd1.Children.Add(fontButton2, 0,1);
                grd1.Children.Add(label2, 1,1);


                // Both buttons share one handler, which tells them apart by comparing the sender
                // with the captured locals.
                fontButton.Clicked += OnFont_Book;
                fontButton2.Clicked += OnFont_Book;

                // A local async void handler, so it can capture fontButton and fontButton2 from
                // this block.
                async void OnFont_Book(object sender, EventArgs args)
                {
                    Button bt = sender as Button;

                    FileResult result;
                    try
                    {
                        // Any exception from the picker ends the handler and leaves the settings
                        // unchanged.
                        result = await FilePicker.PickAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    // PickAsync returns null when the user cancels, so nothing is written in that
                    // case.
                    if (result != null)
                    {
                        // Only the suffix is checked, ignoring case. "Arial.TTF" passes, but so
                        // does a name like "myttf" with no dot.
                        if (
                            result.FileName.EndsWith("ttf", StringComparison.OrdinalIgnoreCase))


                        {
                            {
                                if (bt == fontButton)
                                {
                                    // Only the file name is stored, not the path. Picking
                                    // "Arial.ttf" sets Значение to "Font.ttf#Arial.ttf".
                                    НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Закладки")].Значение =
                                               "Font.ttf#" + result.FileName;
                                }

                                // A separate check, so a sender that matches neither button writes
                                // nothing.
                                if (bt == fontButton2)
                                {
                                    НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Меню")].Значение =
                                               "Font.ttf#" + result.FileName;
                                }


                            }

                        }
                    }




                }

            }

            {
                // TextColor starts as White until the binding below supplies the converted
                // Значение2.
                Label label1 = new Label
                {
                    Text = "Цвет зоны Закладки",
                    BackgroundColor = Color.Transparent,
                    TextColor = Color.White
                };

                label1.SetBinding(Label.TextColorProperty, new Binding("Значение2",
                    source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Закладки")],
                    converter: НастройкиVM.ColorToZВК));




                Label label2 = new Label
                {
                    Text = "Цвет зоны Меню",
                    BackgroundColor = Color.Transparent,
                    TextColor = Color.White
                };

                label2.SetBinding(Label.TextColorProperty, new Binding("Значение2",
                    source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_Меню")],
                    converter: НастройкиVM.ColorToZВК));


                // grd2 holds the Закладки and Меню color labels in rows 0 and 1 of column 0.
                grd2.Children.Add(label1, 0,0);
                grd2.Children.Add(label2, 0, 1);


                Label label3 = new Label
                {
                    Text = "Цвет СТРО",
                    BackgroundColor = Color.Transparent,
                    TextColor = Color.White
                };

                label3.SetBinding(Label.TextColorProperty, new Binding("Значение2",
                    source: НастройкиVM.Настройки[loaderFromUnd.Инструмент.ЮТР("НастрВнеш_СТРО")],
                    converter: НастройкиVM.ColorToZВК));

                // grd3 holds only the СТРО color label.
                grd3.Children.Add(label3, 0, 0);

            }

            {
                // The binding context is the settings collection itself, so "Значения" is resolved
                // on НастройкиVM.Настройки rather than on one setting.
                ListBox.BindingContext = НастройкиVM.Настройки;
                ListBox.SetBinding(ItemsView.ItemsSourceProperty, new Binding("Значения"));
            }
        }

    }

}
