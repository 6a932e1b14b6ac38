/*
 * Builds the start page in code; matching ТекущаяСтраница values show one of four hidden panels.
 */
using evdetro.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    public partial class StartPage : ContentPage
    {
        private void InitializeComponent()
        {
            var darkRed = Color.FromHex("#600000");
            var ivory = Color.FromHex("#FFFFF0");

            Resources = new ResourceDictionary
            {
                { "Accent", Color.FromHex("#96D1FF") },
                { "CButton", Color.FromHex("#404040") },
                { "FON", Color.FromHex("#E0E0E0") }
            };

            this.SetBinding(TitleProperty, "ИмяКомплекса");
            Shell.SetTitleColor(this, Color.White);
            BackgroundColor = Color.FromHex("#EFEFFF");
            Shell.SetTabBarBackgroundColor(this, darkRed);
            Shell.SetBackgroundColor(this, darkRed);
            IconImageSource = "LogoMelrinorW.png";
            BindingContext = new StartViewModel();

            DataTrigger PageTrigger(string page)
            {
                var trigger = new DataTrigger(typeof(StackLayout))
                {
                    Binding = new Binding("ТекущаяСтраница"),
                    Value = page
                };
                trigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = true });
                return trigger;
            }

            Grid StarGrid(params double[] widths)
            {
                var grid = new Grid();
                foreach (var width in widths)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }
                return grid;
            }

            Button KeyButton(string text, int column, string command)
            {
                var button = new Button { Text = text };
                Grid.SetColumn(button, column);
                button.SetBinding(Button.CommandProperty, command);
                button.BackgroundColor = (Color)Resources["CButton"];
                return button;
            }

            var pagesLayout = new StackLayout();

            // Personal page
            var personalPage = new StackLayout
            {
                IsVisible = false,
                IsEnabled = true,
                BackgroundColor = ivory,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Fill
            };
            personalPage.Triggers.Add(PageTrigger("СтраницаЛичная"));
            var personalLogo = new Image
            {
                HeightRequest = 200,
                Margin = new Thickness(10, 0, 0, 0),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            personalLogo.SetBinding(Image.SourceProperty, "ЛоготипЦвет.КартинкаЭлемента");
            personalPage.Children.Add(personalLogo);
            pagesLayout.Children.Add(personalPage);

            // Welcome page
            var welcomePage = new StackLayout { IsVisible = false };
            welcomePage.Triggers.Add(PageTrigger("Страница1"));
            welcomePage.Children.Add(new Label
            {
                Text = "Добро пожаловать!!!",
                Padding = new Thickness(0, 15, 0, 15),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
                TextColor = Color.DarkBlue,
                FontAttributes = FontAttributes.Bold
            });
            welcomePage.Children.Add(new Label
            {
                Text = "Выберите вариант подключения.",
                Padding = new Thickness(0, 5, 0, 5),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.DarkBlue
            });
            var byCodeButton = new Button { Text = "По Коду" };
            byCodeButton.SetBinding(Button.CommandProperty, "OnВводКода");
            welcomePage.Children.Add(byCodeButton);
            var fromListButton = new Button { Text = "Из списка" };
            fromListButton.SetBinding(Button.CommandProperty, "OnМеню");
            fromListButton.CommandParameter = "Список";
            welcomePage.Children.Add(fromListButton);
            pagesLayout.Children.Add(welcomePage);

            // Services page
            var servicesPage = new StackLayout { IsVisible = false, BackgroundColor = ivory };
            servicesPage.Triggers.Add(PageTrigger("Страница3"));
            var servicesGrid = new Grid();
            var servicesContent = new StackLayout();

            var logoLayout = new StackLayout();
            logoLayout.SetValue(TouchEffect.AnimationDurationProperty, 250);
            logoLayout.SetValue(TouchEffect.PulseCountProperty, 2);
            logoLayout.SetValue(TouchEffect.NativeAnimationProperty, true);
            logoLayout.SetValue(TouchEffect.NormalBackgroundColorProperty, new Color(0, 0, 0, 0));
            logoLayout.SetValue(TouchEffect.PressedBackgroundColorProperty, Color.FromHex("#E0000000"));
            logoLayout.SetBinding(TouchEffect.CommandProperty, "OnМеню");
            logoLayout.SetValue(TouchEffect.CommandParameterProperty, "Логи");
            var logoFrame = new Frame
            {
                WidthRequest = 120,
                HeightRequest = 180,
                CornerRadius = 50,
                BorderColor = Color.Black,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(5, 5, 0, 0)
            };
            var logoImage = new Image { Aspect = Aspect.AspectFill, Margin = new Thickness(0, 0, 0, 0) };
            logoImage.SetBinding(Image.SourceProperty, "ЛоготипЦвет.КартинкаЭлемента");
            logoFrame.Content = logoImage;
            logoLayout.Children.Add(logoFrame);
            var versionLabel = new Label
            {
                Margin = new Thickness(0, 0, 5, 0),
                TextColor = darkRed,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            versionLabel.SetBinding(Label.TextProperty, "ВЕРСИЯ");
            Grid.SetColumn(versionLabel, 1);
            logoLayout.Children.Add(versionLabel);
            servicesContent.Children.Add(logoLayout);

            var currentServiceLayout = new StackLayout { IsVisible = false };
            currentServiceLayout.Children.Add(new Label
            {
                Text = "Последний используемый сервис",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.DarkBlue,
                Padding = new Thickness(0, 5, 0, 5),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            });
            var currentServiceButton = new Button
            {
                BackgroundColor = Color.DarkBlue,
                TextColor = Color.White,
                BorderColor = Color.DarkBlue,
                BorderWidth = 1,
                Margin = new Thickness(5, 0, 5, 0)
            };
            currentServiceButton.SetBinding(Button.TextProperty, "ТекущийСервис.NameConnect");
            currentServiceButton.SetBinding(Button.CommandProperty, "OnCurrentService");
            currentServiceLayout.Children.Add(currentServiceButton);
            servicesContent.Children.Add(currentServiceLayout);

            var listHeader = StarGrid(25, 40, 25);
            listHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            var listTitle = new Label
            {
                Text = "Список сервисов",
                TextColor = darkRed,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 20, 0, 0)
            };
            Grid.SetColumn(listTitle, 1);
            listHeader.Children.Add(listTitle);
            var addServiceButton = new Button
            {
                Text = "Добавить",
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                Margin = new Thickness(5, 0, 5, 0),
                BackgroundColor = darkRed,
                CornerRadius = 5
            };
            Grid.SetColumn(addServiceButton, 2);
            addServiceButton.SetBinding(Button.CommandProperty, "OnДобавитьСервис");
            listHeader.Children.Add(addServiceButton);
            servicesContent.Children.Add(listHeader);

            var servicesList = new ListView
            {
                SeparatorColor = darkRed,
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            servicesList.SetBinding(ListView.ItemsSourceProperty, "Items");
            servicesList.SetBinding(ListView.SelectedItemProperty, "SelectСервис", BindingMode.TwoWay);
            servicesList.ItemTemplate = new DataTemplate(new ServiceItemTemplate { root = this }.LoadDataTemplate);
            servicesContent.Children.Add(servicesList);

            var aboutButton = new Button { Text = "О программе", BackgroundColor = darkRed };
            aboutButton.SetBinding(Button.CommandProperty, "OnОПрограмме");
            servicesContent.Children.Add(aboutButton);

            servicesGrid.Children.Add(servicesContent);
            servicesPage.Children.Add(servicesGrid);
            pagesLayout.Children.Add(servicesPage);

            // Code entry page
            var codePage = new StackLayout { IsVisible = false, IsEnabled = true, BackgroundColor = ivory };
            codePage.Triggers.Add(PageTrigger("Страница2"));
            codePage.Children.Add(new Label
            {
                Text = "Введите код сервиса",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.DarkBlue,
                Padding = new Thickness(0, 5, 0, 5),
                FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            });
            var errorLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.Red,
                FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
            errorLabel.SetBinding(Label.TextProperty, "ТекстОшибки");
            errorLabel.SetBinding(IsVisibleProperty, "ЕстьОшибка");
            codePage.Children.Add(errorLabel);

            var codeGrid = StarGrid(25, 25, 25);
            var codeFrame = new Frame { BorderColor = Color.DarkBlue, Padding = new Thickness(0, 5, 0, 5) };
            Grid.SetColumn(codeFrame, 1);
            var codeLabel = new Label
            {
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 50
            };
            codeLabel.SetBinding(Label.TextProperty, "Код");
            codeFrame.Content = codeLabel;
            codeGrid.Children.Add(codeFrame);
            codePage.Children.Add(codeGrid);

            var keysRow1 = StarGrid(25, 25, 25);
            keysRow1.Children.Add(KeyButton("1", 0, "OnClick1"));
            keysRow1.Children.Add(KeyButton("2", 1, "OnClick2"));
            keysRow1.Children.Add(KeyButton("3", 2, "OnClick3"));
            codePage.Children.Add(keysRow1);

            var keysRow2 = StarGrid(25, 25, 25);
            keysRow2.Children.Add(KeyButton("4", 0, "OnClick4"));
            keysRow2.Children.Add(KeyButton("5", 1, "OnClick5"));
            keysRow2.Children.Add(KeyButton("6", 2, "OnClick6"));
            codePage.Children.Add(keysRow2);

            var keysRow3 = StarGrid(25, 25, 25);
            keysRow3.Children.Add(KeyButton("7", 0, "OnClick7"));
            keysRow3.Children.Add(KeyButton("8", 1, "OnClick8"));
            keysRow3.Children.Add(KeyButton("9", 2, "OnClick9"));
            codePage.Children.Add(keysRow3);

            var keysRow4 = StarGrid(25, 25, 25);
            keysRow4.Children.Add(KeyButton("0", 1, "OnClick0"));
            var clearButton = new Button
            {
                Text = "C",
                BackgroundColor = Color.Yellow,
                TextColor = Color.Black,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(clearButton, 2);
            clearButton.SetBinding(Button.CommandProperty, "OnClickС");
            keysRow4.Children.Add(clearButton);
            codePage.Children.Add(keysRow4);

            var actionsGrid = StarGrid(25, 25);
            actionsGrid.Padding = new Thickness(0, 10, 0, 0);
            actionsGrid.VerticalOptions = LayoutOptions.End;
            var cancelButton = new Button
            {
                Text = "Отменить",
                BackgroundColor = Color.DarkRed,
                TextColor = Color.White,
                ImageSource = "krest_beliy32.png",
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetColumn(cancelButton, 0);
            cancelButton.SetBinding(Button.CommandProperty, "OnClickClose");
            actionsGrid.Children.Add(cancelButton);
            var okButton = new Button
            {
                Text = "ОК",
                BackgroundColor = Color.DarkGreen,
                TextColor = Color.White,
                ImageSource = "ok.png",
                Margin = new Thickness(0, 0, 5, 0)
            };
            Grid.SetColumn(okButton, 1);
            okButton.SetBinding(Button.CommandProperty, "OnClickOK");
            actionsGrid.Children.Add(okButton);
            codePage.Children.Add(actionsGrid);
            pagesLayout.Children.Add(codePage);

            // Busy overlay
            var busyLayout = new StackLayout
            {
                BackgroundColor = Color.FromHex("#40000000"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            busyLayout.SetBinding(IsVisibleProperty, "IsBusy");
            var busyIndicator = new ActivityIndicator { Color = Color.Blue };
            busyIndicator.SetBinding(IsVisibleProperty, "IsBusy");
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyLayout.Children.Add(busyIndicator);

            var rootGrid = new Grid();
            rootGrid.Children.Add(pagesLayout);
            rootGrid.Children.Add(busyLayout);
            Content = rootGrid;
        }
    }
}
