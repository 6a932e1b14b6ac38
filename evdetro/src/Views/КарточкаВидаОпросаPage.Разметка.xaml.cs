/*
 * Builds the survey card page's visual tree in code instead of from markup. A title bar sits above
 * a grid, and the grid stacks its layers in the order they are added: the survey panel with its
 * question list, the question panel with its answer list, three dialogs, then a busy overlay on
 * top. Every Button sends the command OnМеню and names its action through the CommandParameter
 * string, while the exit ImageButton uses OnВыход. Styling comes from bindings under СтильДанные
 * on a view model that this page creates itself.
 */
using Xamarin.Forms;
using evdetro.ViewModels;

namespace evdetro.Views
{
    public partial class КарточкаВидаОпросаPage : ContentPage
    {
        /// <summary>
        /// Holds the question ListView once InitializeComponent has built it.
        /// </summary>
        private ListView customListView;
        /// <summary>
        /// Holds the answer ListView once InitializeComponent has built it.
        /// </summary>
        private ListView customListView1;

        /// <summary>
        /// Grid children get no row or column, so they all share one cell and each one added later
        /// draws over the earlier ones. Dialogs and the busy overlay therefore cover the lists only
        /// while their bound visibility flag is true. Each list's rows come from a loader hooked
        /// into DataTemplate.LoadTemplate. The loader gets an array that starts with the template
        /// and the list and then walks outward through the enclosing panels to the page. The list's
        /// selected item and items source are bound two-way.
        /// </summary>
        private void InitializeComponent()
        {
            var viewModel = new КарточкаВидаОпросаViewModel();
            Shell.SetNavBarIsVisible(this, false);
            BindingContext = viewModel;

            var корень = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // Title bar
            var титул = new StackLayout { Orientation = StackOrientation.Horizontal };
            титул.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ВысотаПлитки");
            титул.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Титул.ГрадиентФона.Значение");

            var кнопкаВыход = new ImageButton
            {
                BackgroundColor = new Color(0, 0, 0, 0),
                Padding = new Thickness(5, 5, 5, 5),
                HeightRequest = 40
            };
            кнопкаВыход.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.НазадЦвет.КартинкаЭлемента");
            кнопкаВыход.SetBinding(ImageButton.CommandProperty, "OnВыход");
            титул.Children.Add(кнопкаВыход);

            var марка = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Padding = new Thickness(10, 5, 0, 5),
                VerticalOptions = LayoutOptions.Center
            };
            марка.SetBinding(Label.TextProperty, "СтильДанные.ТорговаяМарка");
            марка.SetBinding(Label.TextColorProperty, "СтильДанные.Титул.Текст.Цвет.Значение");
            марка.SetBinding(Label.FontAttributesProperty, "СтильДанные.Титул.Текст.Написание");
            титул.Children.Add(марка);
            корень.Children.Add(титул);

            var рамкаТитула = new BoxView();
            рамкаТитула.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ТолщинаРамки");
            рамкаТитула.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.Титул.ЦветРамки.Значение");
            корень.Children.Add(рамкаТитула);

            var сетка = new Grid();
            сетка.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.ФормаГлавная.ГрадиентФона.Значение");

            // Survey card with the list of questions
            var панельОпроса = new StackLayout { Spacing = 0 };

            var панельСохранить = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            var кнопкаСохранить = КнопкаФормы("Сохранить", "Сохранить");
            кнопкаСохранить.SetBinding(Button.ImageSourceProperty, "СтильДанные.Иконки.ПрименитьЦветКнопкаНазад.КартинкаЭлемента");
            панельСохранить.Children.Add(кнопкаСохранить);
            панельОпроса.Children.Add(панельСохранить);

            var панельНаименования = new StackLayout();
            панельНаименования.Children.Add(ЗаголовокРаздела("Наименование опроса", "СтильДанные.ФормаГлавная.Цена.Цвет.Значение"));
            панельНаименования.Children.Add(ПолеВвода("Item.Наименование"));
            панельОпроса.Children.Add(панельНаименования);

            var сеткаВопросов = new Grid { Margin = new Thickness(0, 15, 0, 0) };
            var фонЗаголовкаВопросов = new StackLayout { Spacing = 0, Padding = new Thickness(2) };
            фонЗаголовкаВопросов.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            фонЗаголовкаВопросов.Children.Add(ЗаголовокРаздела("Список вопросов", "СтильДанные.ФормаГлавная.Цена.Цвет.Значение"));
            сеткаВопросов.Children.Add(фонЗаголовкаВопросов);
            var панельДобавитьВопрос = new StackLayout { Orientation = StackOrientation.Horizontal };
            панельДобавитьВопрос.Children.Add(КнопкаДобавить("Добавить Вопрос", new Thickness(1, 1, 1, 4)));
            сеткаВопросов.Children.Add(панельДобавитьВопрос);
            панельОпроса.Children.Add(сеткаВопросов);

            панельОпроса.Children.Add(РазделительГруппы());

            var списокВопросов = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            списокВопросов.SetBinding(ListView.SelectedItemProperty, "ВыбранныйЭлемент", BindingMode.TwoWay);
            списокВопросов.SetBinding(ListView.ItemsSourceProperty, "СписокВопросов", BindingMode.TwoWay);
            var шаблонВопроса = new DataTemplate();
            var загрузчикВопроса = new ШаблонВопроса();
            загрузчикВопроса.parentValues = new object[] { шаблонВопроса, списокВопросов, панельОпроса, сетка, корень, this };
            загрузчикВопроса.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)шаблонВопроса).LoadTemplate = загрузчикВопроса.LoadDataTemplate;
            списокВопросов.ItemTemplate = шаблонВопроса;
            панельОпроса.Children.Add(списокВопросов);
            сетка.Children.Add(панельОпроса);
            customListView = списокВопросов;

            // Question card with the list of answers
            var панельВопроса = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            панельВопроса.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.ФормаГлавная.ГрадиентФона.Значение");
            панельВопроса.SetBinding(VisualElement.IsVisibleProperty, "ПоказатьВопрос");

            var содержимоеВопроса = new StackLayout { Spacing = 0 };

            var шапкаВопроса = new StackLayout { Orientation = StackOrientation.Horizontal };
            var кнопкаНазад = КнопкаФормы("Назад", "НазадВопрос");
            кнопкаНазад.HorizontalOptions = LayoutOptions.End;
            шапкаВопроса.Children.Add(кнопкаНазад);
            var заголовокВопроса = ЗаголовокРаздела("Вопрос", "СтильДанные.ФормаГлавная.Цена.Цвет.Значение");
            заголовокВопроса.VerticalTextAlignment = TextAlignment.End;
            заголовокВопроса.VerticalOptions = LayoutOptions.End;
            заголовокВопроса.HorizontalOptions = LayoutOptions.CenterAndExpand;
            шапкаВопроса.Children.Add(заголовокВопроса);
            var кнопкаУдалитьВопрос = КнопкаФормы("Удалить", "Удалить вопрос");
            кнопкаУдалитьВопрос.SetBinding(Button.ImageSourceProperty, "СтильДанные.Иконки.УдалитьЦвет1.КартинкаЭлемента");
            кнопкаУдалитьВопрос.HorizontalOptions = LayoutOptions.End;
            шапкаВопроса.Children.Add(кнопкаУдалитьВопрос);
            содержимоеВопроса.Children.Add(шапкаВопроса);

            var панельТекстаВопроса = new StackLayout { Margin = new Thickness(0, 5, 0, 0) };
            панельТекстаВопроса.Children.Add(ПолеВвода("ТекущийЭлемент.Наименование"));
            содержимоеВопроса.Children.Add(панельТекстаВопроса);

            var сеткаОтветов = new Grid
            {
                HeightRequest = 40,
                Margin = new Thickness(0, 10, 0, 0)
            };
            сеткаОтветов.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            сеткаОтветов.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            сеткаОтветов.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            сеткаОтветов.Children.Add(ЗаголовокРаздела("Ответ", "СтильДанные.КнопкаНазад.Текст.Цвет.Значение"));
            var заголовокОценки = ЗаголовокРаздела("Оценка", "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            Grid.SetColumn(заголовокОценки, 1);
            сеткаОтветов.Children.Add(заголовокОценки);
            var панельДобавитьОтвет = new StackLayout { Orientation = StackOrientation.Horizontal };
            панельДобавитьОтвет.Children.Add(КнопкаДобавить("Добавить ответ", new Thickness(6, 1, 1, 4)));
            сеткаОтветов.Children.Add(панельДобавитьОтвет);
            содержимоеВопроса.Children.Add(сеткаОтветов);

            содержимоеВопроса.Children.Add(РазделительГруппы());

            var списокОтветов = new ListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            списокОтветов.SetBinding(ListView.SelectedItemProperty, "ВыбранныйОтвет", BindingMode.TwoWay);
            списокОтветов.SetBinding(ListView.ItemsSourceProperty, "СписокОтветов", BindingMode.TwoWay);
            var шаблонОтвета = new DataTemplate();
            var загрузчикОтвета = new ШаблонОтвета();
            загрузчикОтвета.parentValues = new object[] { шаблонОтвета, списокОтветов, содержимоеВопроса, панельВопроса, сетка, корень, this };
            загрузчикОтвета.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)шаблонОтвета).LoadTemplate = загрузчикОтвета.LoadDataTemplate;
            списокОтветов.ItemTemplate = шаблонОтвета;
            содержимоеВопроса.Children.Add(списокОтветов);
            панельВопроса.Children.Add(содержимоеВопроса);
            сетка.Children.Add(панельВопроса);
            customListView1 = списокОтветов;

            // Answer editing dialog
            var затемнениеОтвета = Затемнение("ПоказатьОтвет");
            var рамкаОтвета = new StackLayout
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(20, 0, 20, 3),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var окноОтвета = ПанельОкна();

            var кнопкаУдалитьОтвет = new Button
            {
                CommandParameter = "Удалить ответ",
                WidthRequest = 85,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
                HorizontalOptions = LayoutOptions.End,
                Text = "Удалить",
                TextTransform = TextTransform.None,
                Margin = new Thickness(1),
                CornerRadius = 5
            };
            кнопкаУдалитьОтвет.SetBinding(Button.CommandProperty, "OnМеню");
            кнопкаУдалитьОтвет.SetBinding(Button.ImageSourceProperty, "СтильДанные.Иконки.УдалитьЦвет0.КартинкаЭлемента");
            окноОтвета.Children.Add(кнопкаУдалитьОтвет);

            var текстВопросаОтвета = ТекстОкна(Color.DarkRed);
            текстВопросаОтвета.SetBinding(Label.TextProperty, "ТекущийЭлемент.Наименование");
            текстВопросаОтвета.FontAttributes = FontAttributes.Bold;
            окноОтвета.Children.Add(текстВопросаОтвета);

            var подписьОтвета = ТекстОкна(Color.DarkRed);
            подписьОтвета.Text = "Ответ на вопрос";
            окноОтвета.Children.Add(подписьОтвета);
            окноОтвета.Children.Add(ПолеВвода("ТекущийОтвет.Ответ"));

            var подписьОценки = ТекстОкна(Color.Black);
            подписьОценки.Text = "Оценка";
            окноОтвета.Children.Add(подписьОценки);
            var полеОценки = ПолеВвода("ТекущийОтвет.Значение");
            полеОценки.Keyboard = Keyboard.Numeric;
            окноОтвета.Children.Add(полеОценки);

            var кнопкаЗакрытьОтвет = new Button
            {
                Text = "Закрыть",
                TextTransform = TextTransform.None,
                BorderColor = Color.White,
                BorderWidth = 1,
                CommandParameter = "ЗакрытьОтвет",
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#606060"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            кнопкаЗакрытьОтвет.SetBinding(Button.ImageSourceProperty, "СтильДанные.Иконки.УдалитьЦвет0.КартинкаЭлемента");
            кнопкаЗакрытьОтвет.SetBinding(Button.CommandProperty, "OnМеню");
            окноОтвета.Children.Add(кнопкаЗакрытьОтвет);
            рамкаОтвета.Children.Add(окноОтвета);
            затемнениеОтвета.Children.Add(рамкаОтвета);
            сетка.Children.Add(затемнениеОтвета);

            // Error dialog
            var затемнениеОшибки = Затемнение("ПоказатьОшибку");
            var рамкаОшибки = РамкаОкна();
            var окноОшибки = ПанельОкна();

            var заголовокОшибки = ТекстОкна(Color.DarkRed);
            заголовокОшибки.Text = "ОШИБКА";
            заголовокОшибки.FontAttributes = FontAttributes.Bold;
            окноОшибки.Children.Add(заголовокОшибки);

            var текстОшибки = ТекстОкна(Color.Black);
            текстОшибки.SetBinding(Label.TextProperty, "ТекстОшибки");
            окноОшибки.Children.Add(текстОшибки);

            var текстПредупреждения = ТекстОкна(Color.Black);
            текстПредупреждения.SetBinding(Label.TextProperty, "ТекстПредупреждения");
            окноОшибки.Children.Add(текстПредупреждения);

            var текстВопросаОшибки = ТекстОкна(Color.Black);
            текстВопросаОшибки.SetBinding(Label.TextProperty, "ТекстВопроса");
            текстВопросаОшибки.FontAttributes = FontAttributes.Bold;
            окноОшибки.Children.Add(текстВопросаОшибки);

            var кнопкиОшибки = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(3, 0, 3, 3)
            };
            кнопкиОшибки.Children.Add(КнопкаОкна("Закрыть", "ЗакрытьОшибку", Color.DarkRed));
            var кнопкаПродолжить = КнопкаОкна("Продолжить", "Продолжить", Color.DarkRed);
            кнопкаПродолжить.SetBinding(VisualElement.IsVisibleProperty, "ЭтоВопроса");
            кнопкиОшибки.Children.Add(кнопкаПродолжить);
            окноОшибки.Children.Add(кнопкиОшибки);
            рамкаОшибки.Children.Add(окноОшибки);
            затемнениеОшибки.Children.Add(рамкаОшибки);
            сетка.Children.Add(затемнениеОшибки);

            // Unsaved changes dialog
            var затемнениеИзменений = Затемнение("ПоказатьЕстьИзменения");
            var рамкаИзменений = РамкаОкна();
            var окноИзменений = ПанельОкна();

            var заголовокИзменений = ТекстОкна(Color.DarkRed);
            заголовокИзменений.Text = "Предупреждение";
            заголовокИзменений.FontAttributes = FontAttributes.Bold;
            окноИзменений.Children.Add(заголовокИзменений);

            var текстИзменений = ТекстОкна(Color.Black);
            текстИзменений.Text = "Имеются несохраненные изменения!!!";
            окноИзменений.Children.Add(текстИзменений);

            var текстПотери = ТекстОкна(Color.Black);
            текстПотери.Text = "Они будут утеряны!!!";
            окноИзменений.Children.Add(текстПотери);

            var текстВопросаИзменений = ТекстОкна(Color.Black);
            текстВопросаИзменений.SetBinding(Label.TextProperty, "ТекстВопроса");
            текстВопросаИзменений.FontAttributes = FontAttributes.Bold;
            окноИзменений.Children.Add(текстВопросаИзменений);

            var кнопкиИзменений = new Grid { Margin = new Thickness(3, 0, 3, 3) };
            кнопкиИзменений.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            кнопкиИзменений.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            кнопкиИзменений.Children.Add(КнопкаОкна("Отменить", "ЗакрытьИзменения", Color.DarkGreen));
            var кнопкаПродолжитьВыход = КнопкаОкна("Продолжить", "ПродолжитьВыход", Color.DarkRed);
            Grid.SetColumn(кнопкаПродолжитьВыход, 1);
            кнопкиИзменений.Children.Add(кнопкаПродолжитьВыход);
            окноИзменений.Children.Add(кнопкиИзменений);
            рамкаИзменений.Children.Add(окноИзменений);
            затемнениеИзменений.Children.Add(рамкаИзменений);
            сетка.Children.Add(затемнениеИзменений);

            // Busy indicator
            var панельЗагрузки = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#44000000")
            };
            панельЗагрузки.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            var индикатор = new ActivityIndicator { Color = Color.Blue };
            индикатор.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            индикатор.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            панельЗагрузки.Children.Add(индикатор);
            сетка.Children.Add(панельЗагрузки);

            корень.Children.Add(сетка);
            Content = корень;
        }

        /// <summary>
        /// Makes the header buttons (save, back, delete question), all styled from the
        /// СтильДанные.КнопкаНазад paths.
        /// </summary>
        private static Button КнопкаФормы(string текст, string параметр)
        {
            var кнопка = new Button
            {
                CommandParameter = параметр,
                WidthRequest = 100,
                Text = текст,
                TextTransform = TextTransform.None,
                Margin = new Thickness(0, 5, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button))
            };
            кнопка.SetBinding(Button.CommandProperty, "OnМеню");
            кнопка.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            кнопка.SetBinding(Button.BorderColorProperty, "СтильДанные.КнопкаНазад.ЦветРамки.Значение");
            кнопка.SetBinding(Button.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            кнопка.SetBinding(Button.BorderWidthProperty, "СтильДанные.КнопкаНазад.ТолщинаРамки");
            кнопка.SetBinding(Button.CornerRadiusProperty, "СтильДанные.КнопкаНазад.Скругление");
            return кнопка;
        }

        /// <summary>
        /// Makes a centred caption whose text colour is bound to the style path the caller passes
        /// in.
        /// </summary>
        private static Label ЗаголовокРаздела(string текст, string путьЦвета)
        {
            var заголовок = new Label
            {
                Text = текст,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(3, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            заголовок.SetBinding(Label.TextColorProperty, путьЦвета);
            return заголовок;
        }

        /// <summary>
        /// Makes a square 40 by 40 "+" button over a faint translucent white fill; callers pass
        /// different margins to line it up inside their header grid.
        /// </summary>
        private static Button КнопкаДобавить(string параметр, Thickness отступ)
        {
            var кнопка = new Button
            {
                Text = "+",
                FontSize = 20,
                Padding = new Thickness(0),
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                CornerRadius = 5,
                Background = new SolidColorBrush(Color.FromHex("#20ffffff")),
                Margin = отступ,
                CommandParameter = параметр,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 40
            };
            кнопка.SetBinding(Button.CommandProperty, "OnМеню");
            кнопка.SetBinding(Button.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            return кнопка;
        }

        /// <summary>
        /// Makes the thin line under a section header. It borrows the title border thickness for
        /// its height and the group border colour.
        /// </summary>
        private static BoxView РазделительГруппы()
        {
            var разделитель = new BoxView();
            разделитель.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ТолщинаРамки");
            разделитель.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.Группа.ЦветРамки.Значение");
            // The trigger sets IsVisible to true while РежимВыбора matches the string "false", and
            // drops that value again when it stops matching.
            var триггер = new DataTrigger(typeof(BoxView))
            {
                Binding = new Binding("РежимВыбора"),
                Value = "false"
            };
            триггер.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            разделитель.Triggers.Add(триггер);
            return разделитель;
        }

        /// <summary>
        /// Makes a grey text field bound to the given path; the rating field turns on the numeric
        /// keyboard after this call.
        /// </summary>
        private static Entry ПолеВвода(string путь)
        {
            var поле = new Entry
            {
                BackgroundColor = Color.FromHex("#D0D0D0"),
                TextColor = Color.Black
            };
            поле.SetBinding(Entry.TextProperty, путь);
            return поле;
        }

        /// <summary>
        /// Makes a full-cell dimming layer whose visibility is bound to the given flag; a dialog
        /// frame is added inside it.
        /// </summary>
        private static StackLayout Затемнение(string путьВидимости)
        {
            var затемнение = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#A0000000")
            };
            затемнение.SetBinding(VisualElement.IsVisibleProperty, путьВидимости);
            return затемнение;
        }

        /// <summary>
        /// Makes a dialog frame 250 high; the black fill showing around the 3-unit margin of
        /// ПанельОкна looks like a 3-unit border.
        /// </summary>
        private static StackLayout РамкаОкна()
        {
            return new StackLayout
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(20, 0, 20, 0),
                HeightRequest = 250,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
        }

        private static StackLayout ПанельОкна()
        {
            return new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// Makes a centred dialog line of text in the given colour and medium size.
        /// </summary>
        private static Label ТекстОкна(Color цвет)
        {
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

        /// <summary>
        /// Makes a dialog action button that sends OnМеню with the given parameter and fills the
        /// width it is given.
        /// </summary>
        private static Button КнопкаОкна(string текст, string параметр, Color фон)
        {
            var кнопка = new Button
            {
                Text = текст,
                CommandParameter = параметр,
                TextColor = Color.White,
                BackgroundColor = фон,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            кнопка.SetBinding(Button.CommandProperty, "OnМеню");
            return кнопка;
        }
    }
}
