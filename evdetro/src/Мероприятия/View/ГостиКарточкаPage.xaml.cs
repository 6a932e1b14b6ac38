/*
 * Builds the guest card page in code: a styled title bar, name and comment fields, tiles for the
 * responsible person and accommodation group, a partner list, and overlays bound to the view
 * model. Buttons and tiles send string parameters to OnМеню.
 */
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using evdetro.Мероприятия.ViewModel;

namespace evdetro.Мероприятия.View
{
    public partial class ГостиКарточкаPage : ContentPage
    {
        public ГостиКарточкаPage ()
        {
            InitializeComponent ();

            // Replaces the view model set in InitializeComponent; every binding then reads from
            // this instance.
            this.BindingContext = new ГостиКарточкаViewModel();
        }

        /// <summary>
        /// Builds the page tree in code; dialog and busy overlays are added to the grid last, so
        /// they draw on top.
        /// </summary>
        private void InitializeComponent()
        {
            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Page", this);

            Page = this;
            Shell.SetNavBarIsVisible(this, false);
            BindingContext = new ГостиКарточкаViewModel();

            Label FieldLabel()
            {
                var label = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    Margin = new Thickness(0),
                    Padding = new Thickness(3),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextColorProperty, "СтильДанные.ФормаГлавная.Цена.Цвет.Значение");
                return label;
            }

            Entry FieldEntry(string path)
            {
                var entry = new Entry
                {
                    BackgroundColor = Color.FromHex("#D0D0D0"),
                    TextColor = Color.Black
                };
                entry.SetBinding(Entry.TextProperty, path);
                return entry;
            }

            Frame MenuFrame(string normalColorPath, string parameter)
            {
                var frame = new Frame
                {
                    HasShadow = true,
                    WidthRequest = 400,
                    HeightRequest = 50,
                    Padding = new Thickness(0),
                    Margin = new Thickness(5)
                };
                frame.SetBinding(Frame.CornerRadiusProperty, "СтильДанные.КнопкаНазад.Скругление");
                frame.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Цвет");
                frame.SetBinding(Frame.BorderColorProperty, "СтильДанные.КнопкаНазад.ЦветРамки.Значение");
                frame.SetValue(TouchEffect.AnimationDurationProperty, 250);
                frame.SetValue(TouchEffect.PulseCountProperty, 2);
                frame.SetValue(TouchEffect.NativeAnimationProperty, true);
                frame.SetBinding(TouchEffect.NormalBackgroundColorProperty, normalColorPath);
                frame.SetValue(TouchEffect.PressedBackgroundColorProperty, Color.FromHex("#E0000000"));
                frame.SetBinding(TouchEffect.CommandProperty, "OnМеню");
                frame.SetValue(TouchEffect.CommandParameterProperty, parameter);
                return frame;
            }

            Label FrameLabel(string colorPath, NamedSize size)
            {
                var label = new Label
                {
                    FontSize = Device.GetNamedSize(size, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    Padding = new Thickness(2, 0, 5, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetBinding(Label.TextColorProperty, colorPath);
                return label;
            }

            Label DialogLabel()
            {
                return new Label
                {
                    Padding = new Thickness(5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    TextColor = Color.Black,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                };
            }

            Button DialogButton(string text, string parameter, Color background)
            {
                var button = new Button
                {
                    Text = text,
                    CommandParameter = parameter,
                    TextColor = Color.White,
                    BackgroundColor = background,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                button.SetBinding(Button.CommandProperty, "OnМеню");
                return button;
            }

            StackLayout Overlay(string visiblePath)
            {
                var overlay = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.FromHex("#A0000000")
                };
                overlay.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                return overlay;
            }

            StackLayout DialogBorder()
            {
                return new StackLayout
                {
                    BackgroundColor = Color.Black,
                    Margin = new Thickness(20, 0, 20, 0),
                    HeightRequest = 250,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
            }

            StackLayout DialogBody()
            {
                return new StackLayout
                {
                    BackgroundColor = Color.White,
                    Margin = new Thickness(3),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
            }

            var root = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // Title bar
            var titleBar = new StackLayout { Orientation = StackOrientation.Horizontal };
            titleBar.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ВысотаПлитки");
            titleBar.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Титул.ГрадиентФона.Значение");

            var backButton = new ImageButton
            {
                BackgroundColor = new Color(0, 0, 0, 0),
                Padding = new Thickness(5),
                HeightRequest = 40
            };
            backButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.НазадЦвет.КартинкаЭлемента");
            backButton.SetBinding(ImageButton.CommandProperty, "OnВыход");
            titleBar.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Карточка гостя",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Padding = new Thickness(10, 5, 0, 5),
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(Label.TextColorProperty, "СтильДанные.Титул.Текст.Цвет.Значение");
            titleLabel.SetBinding(Label.FontAttributesProperty, "СтильДанные.Титул.Текст.Написание");
            titleBar.Children.Add(titleLabel);
            root.Children.Add(titleBar);

            var titleBorder = new BoxView();
            titleBorder.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ТолщинаРамки");
            titleBorder.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.Титул.ЦветРамки.Значение");
            root.Children.Add(titleBorder);

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.ФормаГлавная.ГрадиентФона.Значение");

            var body = new StackLayout { Spacing = 0 };

            // Toolbar
            var toolbar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End
            };
            var saveButton = new Button
            {
                CommandParameter = "Сохранить",
                WidthRequest = 100,
                Text = "Сохранить",
                TextTransform = TextTransform.None,
                Margin = new Thickness(0, 5, 0, 0),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button))
            };
            saveButton.SetBinding(Button.CommandProperty, "OnМеню");
            saveButton.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            saveButton.SetBinding(Button.BorderColorProperty, "СтильДанные.КнопкаНазад.ЦветРамки.Значение");
            saveButton.SetBinding(Button.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            saveButton.SetBinding(Button.BorderWidthProperty, "СтильДанные.КнопкаНазад.ТолщинаРамки");
            saveButton.SetBinding(Button.CornerRadiusProperty, "СтильДанные.КнопкаНазад.Скругление");
            saveButton.SetBinding(Button.ImageSourceProperty, "СтильДанные.Иконки.ПрименитьЦветКнопкаНазад.КартинкаЭлемента");
            toolbar.Children.Add(saveButton);
            body.Children.Add(toolbar);

            var scroll = new ScrollView { Margin = new Thickness(0, 5, 0, 0) };
            var fields = new StackLayout { Spacing = 0 };

            // Name
            var nameLayout = new StackLayout();
            var nameLabel = FieldLabel();
            nameLabel.Text = "Наименование";
            nameLayout.Children.Add(nameLabel);
            nameLayout.Children.Add(FieldEntry("Item.Наименование"));
            fields.Children.Add(nameLayout);

            // Comment, editable in design mode
            var commentEditLayout = new StackLayout();
            commentEditLayout.SetBinding(VisualElement.IsVisibleProperty, "ЭтоДизайн");
            var commentEditLabel = FieldLabel();
            commentEditLabel.Text = "Комментарий";
            commentEditLayout.Children.Add(commentEditLabel);
            commentEditLayout.Children.Add(FieldEntry("Item.Комментарий"));
            fields.Children.Add(commentEditLayout);

            // Comment, read only outside design mode
            var commentViewLayout = new StackLayout { IsVisible = false };
            var commentTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("ЭтоДизайн"),
                Value = "false"
            };
            commentTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            commentViewLayout.Triggers.Add(commentTrigger);
            var commentViewLabel = FieldLabel();
            commentViewLabel.Text = "Комментарий";
            commentViewLayout.Children.Add(commentViewLabel);
            var commentValueLabel = FieldLabel();
            commentValueLabel.SetBinding(Label.TextProperty, "Item.Комментарий");
            commentViewLayout.Children.Add(commentValueLabel);
            fields.Children.Add(commentViewLayout);

            // Responsible person and accommodation group
            var choices = new StackLayout();

            var responsibleFrame = MenuFrame("СтильДанные.Кнопка.ГрадиентФона.Цвет", "Ответственный");
            var responsibleLayout = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var responsibleCaption = FrameLabel("СтильДанные.Кнопка.Текст.Цвет.Значение", NamedSize.Micro);
            responsibleCaption.Text = "Ответственный";
            responsibleLayout.Children.Add(responsibleCaption);
            var responsibleValue = FrameLabel("СтильДанные.Кнопка.Текст.Цвет.Значение", NamedSize.Small);
            responsibleValue.SetBinding(Label.TextProperty, "Item.Ответственный.Наименование");
            responsibleLayout.Children.Add(responsibleValue);
            responsibleFrame.Content = responsibleLayout;
            choices.Children.Add(responsibleFrame);

            var groupFrame = MenuFrame("СтильДанные.КнопкаНазад.ГрадиентФона.Цвет", "ГруппаРазмещения");
            var groupLayout = new StackLayout { Spacing = 0, HorizontalOptions = LayoutOptions.CenterAndExpand };
            var groupCaption = FrameLabel("СтильДанные.КнопкаНазад.Текст.Цвет.Значение", NamedSize.Micro);
            groupCaption.Text = "Группа размещения";
            groupLayout.Children.Add(groupCaption);
            var groupValue = FrameLabel("СтильДанные.КнопкаНазад.Текст.Цвет.Значение", NamedSize.Small);
            groupValue.SetBinding(Label.TextProperty, "Item.Родитель.Наименование");
            groupLayout.Children.Add(groupValue);
            groupFrame.Content = groupLayout;
            choices.Children.Add(groupFrame);
            fields.Children.Add(choices);

            // Partners
            customListView1 = new ListView
            {
                Margin = new Thickness(10, 5, 10, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            nameScope.RegisterName("customListView1", customListView1);
            customListView1.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.ФормаГлавная.ГрадиентФона.Значение");
            customListView1.SetBinding(ListView.SelectedItemProperty, new Binding("ВыделенныйПартнер", BindingMode.TwoWay));
            customListView1.SetBinding(ListView.ItemsSourceProperty, new Binding("СписокПартеров", BindingMode.TwoWay));
            var templateLoader = new t { root = this };
            var itemTemplate = new DataTemplate(templateLoader.LoadDataTemplate);
            templateLoader.parentValues = new object[] { itemTemplate, customListView1, fields, scroll, body, grid, root, this };
            customListView1.ItemTemplate = itemTemplate;
            fields.Children.Add(customListView1);

            scroll.Content = fields;
            body.Children.Add(scroll);
            grid.Children.Add(body);

            // Error dialog
            var errorOverlay = Overlay("ПоказатьОшибку");
            var errorBorder = DialogBorder();
            var errorBody = DialogBody();

            var errorTitle = DialogLabel();
            errorTitle.Text = "ОШИБКА";
            errorTitle.FontAttributes = FontAttributes.Bold;
            errorTitle.TextColor = Color.DarkRed;
            errorBody.Children.Add(errorTitle);

            var errorText = DialogLabel();
            errorText.SetBinding(Label.TextProperty, "ТекстОшибки");
            errorBody.Children.Add(errorText);

            var warningText = DialogLabel();
            warningText.SetBinding(Label.TextProperty, "ТекстПредупреждения");
            errorBody.Children.Add(warningText);

            var errorQuestion = DialogLabel();
            errorQuestion.SetBinding(Label.TextProperty, "ТекстВопроса");
            errorQuestion.FontAttributes = FontAttributes.Bold;
            errorBody.Children.Add(errorQuestion);

            var errorButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(3, 0, 3, 3)
            };
            errorButtons.Children.Add(DialogButton("Закрыть", "ЗакрытьОшибку", Color.DarkRed));
            var continueButton = DialogButton("Продолжить", "Продолжить", Color.DarkRed);
            continueButton.SetBinding(VisualElement.IsVisibleProperty, "ЭтоВопроса");
            errorButtons.Children.Add(continueButton);
            errorBody.Children.Add(errorButtons);

            errorBorder.Children.Add(errorBody);
            errorOverlay.Children.Add(errorBorder);
            grid.Children.Add(errorOverlay);

            // Unsaved changes dialog
            var changesOverlay = Overlay("ПоказатьЕстьИзменения");
            var changesBorder = DialogBorder();
            var changesBody = DialogBody();

            var changesTitle = DialogLabel();
            changesTitle.Text = "Предупреждение";
            changesTitle.FontAttributes = FontAttributes.Bold;
            changesTitle.TextColor = Color.DarkRed;
            changesBody.Children.Add(changesTitle);

            var changesText = DialogLabel();
            changesText.Text = "Имеются несохраненные изменения!!!";
            changesBody.Children.Add(changesText);

            var lostText = DialogLabel();
            lostText.Text = "Они будут утеряны!!!";
            changesBody.Children.Add(lostText);

            var changesQuestion = DialogLabel();
            changesQuestion.SetBinding(Label.TextProperty, "ТекстВопроса");
            changesQuestion.FontAttributes = FontAttributes.Bold;
            changesBody.Children.Add(changesQuestion);

            var changesButtons = new Grid { Margin = new Thickness(3, 0, 3, 3) };
            changesButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            changesButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            changesButtons.Children.Add(DialogButton("Отменить", "ЗакрытьИзменения", Color.DarkGreen));
            var leaveButton = DialogButton("Продолжить", "ПродолжитьВыход", Color.DarkRed);
            Grid.SetColumn(leaveButton, 1);
            changesButtons.Children.Add(leaveButton);
            changesBody.Children.Add(changesButtons);

            changesBorder.Children.Add(changesBody);
            changesOverlay.Children.Add(changesBorder);
            grid.Children.Add(changesOverlay);

            // Busy indicator
            var busyOverlay = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#44000000")
            };
            busyOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            var busyIndicator = new ActivityIndicator { Color = Color.Blue };
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyOverlay.Children.Add(busyIndicator);
            grid.Children.Add(busyOverlay);

            root.Children.Add(grid);
            Content = root;
        }
    }

}
