/*
 * Builds a task-list screen entirely in code and binds each visual to a СписокЗадачViewModel. The
 * screen has a title bar, an optional period filter and basis line, a row of ownership buttons, a
 * row of status buttons, the task list, and error and busy overlays. The buttons have no handlers
 * of their own: each binds its Command to the view model's OnМеню and passes a string parameter
 * that chooses the action. Highlighting comes from DataTriggers on the view model's flag
 * properties. Counter labels sit on the same grid columns as the buttons they count.
 */
namespace evdetro.Views
{
    using System;
    using Xamarin.Forms;

    using evdetro.ViewModels;
    using Xamarin.Essentials;
    using evdetro.Services;

    public partial class СписокЗадачPage : ContentPage
    {
        string сервер { get; set; } = "";

        /// <summary>
        /// Holds the view model the constructor makes the BindingContext, so bindings and this
        /// field refer to the same instance.
        /// </summary>
        СписокЗадачViewModel vm;

        private СписокЗадачPage Page;
        /// <summary>
        /// Its ItemsSource binds two-way to Список and its SelectedItem to ВыбранныйСотрудник; rows
        /// come from ШаблонСтроки.
        /// </summary>
        private ListView customListView;

        /// <summary>
        /// These are binding paths relative to the page's BindingContext, not literal values. They
        /// are shared by the menu buttons, the counters and the highlight border.
        /// </summary>
        const string ЦветТекстаКнопок = "СтильДанные.КнопкаНазад.Текст.Цвет.Значение";
        /// <summary>
        /// Both button rows take their background from the back-button style, not from a style of
        /// their own.
        /// </summary>
        const string ГрадиентКнопок = "СтильДанные.КнопкаНазад.ГрадиентФона.Значение";
        /// <summary>
        /// This colour is shared by the basis text and the period captions.
        /// </summary>
        const string ЦветЦены = "СтильДанные.ФормаГлавная.Цена.Цвет.Значение";
        const string НаписаниеЦены = "СтильДанные.ФормаГлавная.Цена.Написание";

        public СписокЗадачPage()
        {
            // This calls the code-built layout method defined below in this class.
            InitializeComponent();

            // The view model created here replaces the one InitializeComponent assigned, so every
            // binding in the layout resolves against this instance, which is kept in vm.
            vm = new СписокЗадачViewModel();
            BindingContext = vm;
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as СписокЗадачViewModel).Выход();
            return true;
        }

        /// <summary>
        /// The layout is built in code. Children added later to the same grid cell draw on top, so
        /// the error overlay covers the list and the busy overlay covers both. Keep that order when
        /// adding layers.
        /// </summary>
        private void InitializeComponent()
        {
            Page = this;
            Shell.SetNavBarIsVisible(this, false);
            SetBinding(TitleProperty, new Binding("Title"));
            BindingContext = new СписокЗадачViewModel();

            var страница = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // Заголовок
            var титул = new StackLayout { Orientation = StackOrientation.Horizontal };
            титул.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ВысотаПлитки");
            титул.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Титул.ГрадиентФона.Значение");

            var назад = new ImageButton
            {
                BackgroundColor = new Color(0, 0, 0, 0),
                Padding = new Thickness(5),
                HeightRequest = 40
            };
            назад.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.НазадЦвет.КартинкаЭлемента");
            назад.SetBinding(ImageButton.CommandProperty, "OnВыход");
            титул.Children.Add(назад);

            var заголовок = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Padding = new Thickness(10, 5, 0, 5),
                VerticalOptions = LayoutOptions.Center
            };
            заголовок.SetBinding(Label.TextProperty, "Title");
            заголовок.SetBinding(Label.TextColorProperty, "СтильДанные.Титул.Текст.Цвет.Значение");
            заголовок.SetBinding(Label.FontAttributesProperty, "СтильДанные.Титул.Текст.Написание");
            титул.Children.Add(заголовок);
            страница.Children.Add(титул);

            var рамкаТитула = new BoxView();
            рамкаТитула.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ТолщинаРамки");
            рамкаТитула.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.Титул.ЦветРамки.Значение");
            страница.Children.Add(рамкаТитула);

            var сетка = new Grid();
            сетка.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.ФормаГлавная.ГрадиентФона.Значение");

            var основной = new StackLayout { Spacing = 0, Margin = new Thickness(0, 3, 0, 0) };

            // Период
            var период = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 5, 5, 5) };
            период.SetBinding(VisualElement.IsVisibleProperty, "ТолькоИстория");
            период.Children.Add(ПодписьПериода("Период с", TextAlignment.Center));
            период.Children.Add(ПолеДаты("ДатаНачала"));
            период.Children.Add(ПодписьПериода("по", TextAlignment.End));
            период.Children.Add(ПолеДаты("ДатаКонца"));
            основной.Children.Add(период);

            // Основание
            var основание = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(0, 0, 0, 2) };
            основание.SetBinding(VisualElement.IsVisibleProperty, "ЕстьОснование");
            var текстОснования = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(2, 5, 5, 0)
            };
            текстОснования.SetBinding(Label.TextProperty, "ОснованиеЗадачи.Содержание");
            текстОснования.SetBinding(Label.TextColorProperty, ЦветЦены);
            основание.Children.Add(текстОснования);
            основной.Children.Add(основание);

            // Чьи задачи
            var меню = new Grid();
            меню.SetBinding(VisualElement.BackgroundProperty, ГрадиентКнопок);
            for (int i = 0; i < 3; i++)
                меню.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            меню.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45) });

            var задачиВам = КнопкаМеню(0, "Поставленные Вам", "Задачи Вам", new Thickness(5, 1, 0, 1));
            задачиВам.Triggers.Add(Выделение(typeof(Button), "ФлагЗадачиВам", Button.BorderColorProperty, Button.BorderWidthProperty));
            меню.Children.Add(задачиВам);

            var задачиОтВас = КнопкаМеню(1, "Поставленные Вами", "Ваши задачи", new Thickness(0, 1, 0, 1));
            задачиОтВас.Triggers.Add(Выделение(typeof(Button), "ФлагЗадачиОтВас", Button.BorderColorProperty, Button.BorderWidthProperty));
            меню.Children.Add(задачиОтВас);

            меню.Children.Add(КнопкаМеню(2, "Все", "Все", new Thickness(0, 1, 5, 1)));

            меню.Children.Add(Счётчик(0, "КоличествоВам"));
            меню.Children.Add(Счётчик(1, "КоличествоОтВас"));
            меню.Children.Add(Счётчик(2, "КоличествоВсе"));
            основной.Children.Add(меню);

            // Состояния
            var состояния = new Grid { HeightRequest = 50, Margin = new Thickness(0, 5, 0, 0) };
            состояния.SetBinding(VisualElement.BackgroundProperty, ГрадиентКнопок);
            for (int i = 0; i < 7; i++)
                состояния.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            состояния.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var создать = new Button
            {
                Text = "+",
                FontSize = 20,
                Padding = new Thickness(0, 0, 0, 2),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 5,
                Background = new SolidColorBrush(Color.FromHex("#20ffffff")),
                Margin = new Thickness(1, 1, 1, 4),
                CommandParameter = "Создать",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40
            };
            Grid.SetColumn(создать, 0);
            создать.SetBinding(Button.CommandProperty, "OnМеню");
            создать.SetBinding(Button.TextColorProperty, ЦветТекстаКнопок);
            состояния.Children.Add(создать);

            состояния.Children.Add(КнопкаСостояния(1, "СтильДанные.Иконки.ЗадачаНоваяЦвет.КартинкаЭлемента", "ФлагНовые"));
            состояния.Children.Add(КнопкаСостояния(2, "СтильДанные.Иконки.ВРаботеЦвет.КартинкаЭлемента", "ФлагРабочие"));
            состояния.Children.Add(КнопкаСостояния(3, "СтильДанные.Иконки.ЗадачаУточнитьЦвет.КартинкаЭлемента", "ФлагУточнить"));
            состояния.Children.Add(КнопкаСостояния(4, "СтильДанные.Иконки.СтопЦвет.КартинкаЭлемента", "ФлагНаДоработку"));
            состояния.Children.Add(КнопкаСостояния(5, "СтильДанные.Иконки.ЗадачаНаПроверкуЦвет.КартинкаЭлемента", "ФлагВыполненые"));
            состояния.Children.Add(КнопкаСостояния(6, "СтильДанные.Иконки.ПрименитьЦветКнопкаНазад.КартинкаЭлемента", "ФлагЗакрытые"));

            состояния.Children.Add(Счётчик(1, "КоличествоНовыеЗадачи"));
            состояния.Children.Add(Счётчик(2, "КоличествоВРаботе"));
            состояния.Children.Add(Счётчик(3, "КоличествоВУточнение"));
            состояния.Children.Add(Счётчик(4, "КоличествоТребуетсяДоработка"));
            состояния.Children.Add(Счётчик(5, "КоличествоВГотовые"));
            состояния.Children.Add(Счётчик(6, "КоличествоЗакрытые"));
            основной.Children.Add(состояния);

            var рамкаГруппы = new BoxView();
            рамкаГруппы.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ТолщинаРамки");
            рамкаГруппы.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.Группа.ЦветРамки.Значение");
            рамкаГруппы.Triggers.Add(new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("РежимВыбора"),
                Value = "false",
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
            });
            основной.Children.Add(рамкаГруппы);

            // Список
            customListView = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            customListView.SetBinding(ListView.SelectedItemProperty, new Binding("ВыбранныйСотрудник", BindingMode.TwoWay));
            customListView.SetBinding(ListView.ItemsSourceProperty, new Binding("Список", BindingMode.TwoWay));
            var шаблон = new DataTemplate();
            var строка = new ШаблонСтроки();
            строка.parentValues = new object[] { шаблон, customListView, основной, сетка, страница, this };
            строка.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)шаблон).LoadTemplate = строка.LoadDataTemplate;
            customListView.ItemTemplate = шаблон;
            основной.Children.Add(customListView);
            сетка.Children.Add(основной);

            // Ошибка
            var затемнение = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#A0000000")
            };
            затемнение.SetBinding(VisualElement.IsVisibleProperty, "ПоказатьОшибку");

            var окно = new StackLayout
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(20, 0, 20, 0),
                HeightRequest = 250,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var содержимое = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var ошибка = СтрокаОшибки(Color.DarkRed);
            ошибка.Text = "ОШИБКА";
            ошибка.FontAttributes = FontAttributes.Bold;
            содержимое.Children.Add(ошибка);

            var текстОшибки = СтрокаОшибки(Color.Black);
            текстОшибки.SetBinding(Label.TextProperty, "ТекстОшибки");
            содержимое.Children.Add(текстОшибки);

            var повторите = СтрокаОшибки(Color.Black);
            повторите.Text = "Повторите операцию позднее.";
            содержимое.Children.Add(повторите);

            var вопрос = СтрокаОшибки(Color.Black);
            вопрос.SetBinding(Label.TextProperty, "ТекстВопроса");
            вопрос.FontAttributes = FontAttributes.Bold;
            содержимое.Children.Add(вопрос);

            var кнопки = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(3, 0, 3, 3)
            };
            var закрыть = new Button
            {
                Text = "Закрыть",
                CommandParameter = "ЗакрытьОшибку",
                TextColor = Color.White,
                BackgroundColor = Color.DarkRed,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            закрыть.SetBinding(Button.CommandProperty, "OnМеню");
            кнопки.Children.Add(закрыть);
            содержимое.Children.Add(кнопки);
            окно.Children.Add(содержимое);
            затемнение.Children.Add(окно);
            сетка.Children.Add(затемнение);

            // Ожидание
            var ожидание = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#44000000")
            };
            ожидание.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            var индикатор = new ActivityIndicator { Color = Color.Blue };
            индикатор.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            индикатор.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            ожидание.Children.Add(индикатор);
            сетка.Children.Add(ожидание);

            страница.Children.Add(сетка);
            Content = страница;
        }

        /// <summary>
        /// The alignment parameter separates the captions: "Период с" is centred, while "по" is
        /// end-aligned against the following date picker.
        /// </summary>
        static Label ПодписьПериода(string текст, TextAlignment выравнивание)
        {
            var подпись = new Label
            {
                Text = текст,
                HorizontalTextAlignment = выравнивание,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                VerticalOptions = LayoutOptions.Center
            };
            подпись.SetBinding(Label.TextColorProperty, ЦветЦены);
            подпись.SetBinding(Label.FontAttributesProperty, НаписаниеЦены);
            return подпись;
        }

        /// <summary>
        /// DatePicker.Date binds two-way by default, so choosing a date writes back to the period
        /// bound property.
        /// </summary>
        static DatePicker ПолеДаты(string путь)
        {
            var поле = new DatePicker
            {
                BackgroundColor = Color.White,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(DatePicker)),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            // The path is either ДатаНачала or ДатаКонца, so both ends of the period go through
            // this one helper.
            поле.SetBinding(DatePicker.DateProperty, путь);
            return поле;
        }

        /// <summary>
        /// The parameter string is what OnМеню receives to tell the buttons apart. The flag buttons
        /// below pass their flag name the same way.
        /// </summary>
        static Button КнопкаМеню(int колонка, string текст, string параметр, Thickness отступ)
        {
            // TextTransform.None keeps the caption in the case given, instead of any platform
            // default casing.
            var кнопка = new Button
            {
                Text = текст,
                Padding = new Thickness(0),
                CommandParameter = параметр,
                TextTransform = TextTransform.None,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                BackgroundColor = Color.FromHex("#20FFFFFF"),
                CornerRadius = 5,
                Margin = отступ
            };
            // The menu grid has three columns and a single row, so valid columns are 0 to 2 and
            // the row defaults to 0.
            Grid.SetColumn(кнопка, колонка);
            кнопка.SetBinding(Button.CommandProperty, "OnМеню");
            кнопка.SetBinding(Button.TextColorProperty, ЦветТекстаКнопок);
            return кнопка;
        }

        /// <summary>
        /// The flag string has two jobs: it is the command parameter and the trigger's binding
        /// path. The view model's flag property must therefore carry exactly the name that OnМеню
        /// receives, for example ФлагНовые.
        /// </summary>
        static ImageButton КнопкаСостояния(int колонка, string иконка, string флаг)
        {
            var кнопка = new ImageButton
            {
                Padding = new Thickness(10),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 5,
                BackgroundColor = Color.FromHex("#20FFFFFF"),
                Margin = new Thickness(1, 1, 1, 4),
                CommandParameter = флаг,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 40
            };
            Grid.SetColumn(кнопка, колонка);
            кнопка.SetBinding(ImageButton.SourceProperty, иконка);
            кнопка.SetBinding(ImageButton.CommandProperty, "OnМеню");
            // Each status button highlights only while its own flag is true, so any number of
            // statuses can appear selected together.
            кнопка.Triggers.Add(Выделение(typeof(ImageButton), флаг, ImageButton.BorderColorProperty, ImageButton.BorderWidthProperty));
            return кнопка;
        }

        /// <summary>
        /// The trigger fires when the flag property's value matches "true". It then gives the
        /// button a 1-unit border in the same colour as the button text.
        /// </summary>
        static DataTrigger Выделение(Type тип, string флаг, BindableProperty цветРамки, BindableProperty толщинаРамки)
        {
            // The colour setter holds a Binding rather than a fixed colour, so the border follows
            // style changes while the trigger is active.
            return new DataTrigger(тип)
            {
                Binding = new Binding(флаг),
                Value = "true",
                Setters =
                {
                    new Setter { Property = цветРамки, Value = new Binding(ЦветТекстаКнопок) },
                    new Setter { Property = толщинаРамки, Value = 1d }
                }
            };
        }

        /// <summary>
        /// A counter sits in the same grid cell as its button and is pinned to the top-right corner
        /// over it. The column index must match that button's column, or the count will label a
        /// different status.
        /// </summary>
        static Label Счётчик(int колонка, string путь)
        {
            var метка = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 5, 5, 0)
            };
            // Status counters use columns 1 to 6 only. Column 0 holds the "+" create button, which
            // has no count.
            Grid.SetColumn(метка, колонка);
            метка.SetBinding(Label.TextProperty, путь);
            метка.SetBinding(Label.TextColorProperty, ЦветТекстаКнопок);
            return метка;
        }

        static Label СтрокаОшибки(Color цвет)
        {
            // FillAndExpand lets the error lines share the window's spare height with the button
            // row, and centred text keeps each line in the middle of its share.
            return new Label
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = цвет,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
        }
    }
}
