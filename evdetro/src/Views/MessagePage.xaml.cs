/*
 * Builds a chat-style question page entirely in code, binding every element by path to
 * MessageViewModel. Data triggers on ИДОбъекта choose between two upside-down message lists, and
 * triggers on РежимНовогоВопроса switch the input area between new-question and reply modes. Both
 * modes share one picture list, one text and the same commands. An image viewer, a yes/no dialog
 * and a busy overlay are added after the content into the same grid cell, so they draw on top of
 * it when their bool properties turn true. Each item template gets its loader object and the chain
 * of views from the list up to the page.
 */
using System;
using Xamarin.Forms;
using evdetro.Services;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using System.ComponentModel;
using SkiaSharp;
using Image = Xamarin.Forms.Image;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagePage : ContentPage
    {
        private MessagePage Page;
        /// <summary>
        /// The two lists swap visibility: customListViewПр shows while ИДОбъекта is non-empty, and
        /// customListView shows while it is empty.
        /// </summary>
        private ListView customListViewПр;
        private ListView customListView;
        /// <summary>
        /// Lists the pictures of ВыбранноеСообщение inside the image viewer overlay.
        /// </summary>
        private SSListView customListView2;

        /// <summary>
        /// Builds the page in code rather than XAML. The view model is assigned last, so every
        /// binding set during layout resolves against it once it arrives.
        /// </summary>
        public MessagePage()
        {
            // The converter is registered before the layout is built, so any lookup of it during
            // construction finds it.
            Resources["HtmlLabelConverter"] = new HtmlLabelConverter();
            // Calls the hand-written builder below, which ends by setting Content.
            InitializeComponent();
            // The page draws its own title bar with a back button bound to OnВыход, so the Shell
            // bar would duplicate it.
            SetValue(Shell.NavBarIsVisibleProperty, false);
            BindingContext = new ViewModels.MessageViewModel();
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ViewModels.MessageViewModel).Выход();
            return true;
        }

        /// <summary>
        /// Builds the tree from the inside out: each view is created, bound, then added to its
        /// parent, and rootLayout becomes Content only at the end.
        /// </summary>
        private void InitializeComponent()
        {
            Page = this;

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            rootLayout.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.ФормаГлавная.ГрадиентФона.Значение");

            // Title bar
            var titleLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            titleLayout.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ВысотаПлитки");
            titleLayout.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Титул.ГрадиентФона.Значение");

            var backButton = new ImageButton
            {
                BackgroundColor = new Color(0, 0, 0, 0),
                Padding = new Thickness(5, 5, 5, 5),
                HeightRequest = 40
            };
            backButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.НазадЦвет.КартинкаЭлемента");
            backButton.SetBinding(ImageButton.CommandProperty, "OnВыход");
            titleLayout.Children.Add(backButton);

            var titleLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Padding = new Thickness(15, 5, 0, 5),
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(Label.TextProperty, "СтильДанные.ТорговаяМарка");
            titleLabel.SetBinding(Label.TextColorProperty, "СтильДанные.Титул.Текст.Цвет.Значение");
            titleLabel.SetBinding(Label.FontAttributesProperty, "СтильДанные.Титул.Текст.Написание");
            titleLayout.Children.Add(titleLabel);
            rootLayout.Children.Add(titleLayout);

            var titleLine = new BoxView();
            titleLine.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ТолщинаРамки");
            titleLine.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.Титул.ЦветРамки.Значение");
            rootLayout.Children.Add(titleLine);

            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            grid.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.ФормаГлавная.ГрадиентФона.Значение");

            var contentLayout = new StackLayout { Spacing = 0 };

            var headerLabel = new Label
            {
                Text = "Ваши вопросы",
                Margin = new Thickness(0, 3, 0, 0),
                Padding = new Thickness(3, 3, 3, 3),
                HorizontalTextAlignment = TextAlignment.Center
            };
            headerLabel.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            headerLabel.SetBinding(Label.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            contentLayout.Children.Add(headerLabel);

            // Original question
            var questionLayout = new StackLayout { Spacing = 0 };
            questionLayout.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "ИДОбъекта", "", false));

            var questionHeaderLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            questionHeaderLayout.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");

            var questionCaptionLabel = new Label
            {
                Text = "Изначальный вопрос",
                Margin = new Thickness(0, 3, 0, 0),
                Padding = new Thickness(3, 3, 3, 3),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            questionCaptionLabel.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            questionCaptionLabel.SetBinding(Label.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            questionHeaderLayout.Children.Add(questionCaptionLabel);

            var questionDateLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                Padding = new Thickness(0, 3, 0, 0),
                VerticalOptions = LayoutOptions.Center
            };
            questionDateLabel.SetBinding(Label.TextProperty, "Основание.Дата");
            questionDateLabel.SetBinding(Label.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            questionHeaderLayout.Children.Add(questionDateLabel);
            questionLayout.Children.Add(questionHeaderLayout);

            var questionFrame = new Frame { Padding = new Thickness(0), HeightRequest = 50 };
            questionFrame.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Группа.ГрадиентФона.Значение");
            questionFrame.SetBinding(Frame.BorderColorProperty, "СтильДанные.Группа.ЦветРамки.Значение");

            var questionTextLabel = new Label
            {
                IsVisible = true,
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            questionTextLabel.SetBinding(Label.TextProperty, "Основание.Содержание");
            questionTextLabel.SetBinding(Label.TextColorProperty, "СтильДанные.Группа.Текст.Цвет.Значение");
            questionFrame.Content = questionTextLabel;
            questionLayout.Children.Add(questionFrame);
            contentLayout.Children.Add(questionLayout);

            // Message lists
            var listsLayout = new StackLayout();
            listsLayout.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Каталог.ГрадиентФона.Значение");

            customListViewПр = new ListView
            {
                Rotation = 180,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                IsVisible = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            customListViewПр.SetBinding(ListView.SelectedItemProperty, "SelectedMessage0", BindingMode.TwoWay);
            customListViewПр.SetBinding(ListView.ItemsSourceProperty, "СписокСообщенийПереписка", BindingMode.TwoWay);
            customListViewПр.Triggers.Add(CreateVisibilityTrigger(typeof(ListView), "ИДОбъекта", "", false));
            var conversationLoader = new ConversationTemplate { root = this };
            var conversationTemplate = new DataTemplate(conversationLoader.LoadDataTemplate);
            conversationLoader.parentValues = new object[] { conversationTemplate, customListViewПр, listsLayout, contentLayout, grid, rootLayout, this };
            customListViewПр.ItemTemplate = conversationTemplate;
            listsLayout.Children.Add(customListViewПр);

            customListView = new ListView
            {
                Rotation = 180,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                IsVisible = false,
                SeparatorVisibility = SeparatorVisibility.None
            };
            customListView.SetBinding(ListView.SelectedItemProperty, "SelectedMessage", BindingMode.TwoWay);
            customListView.SetBinding(ListView.ItemsSourceProperty, "СписокСообщений", BindingMode.TwoWay);
            customListView.Triggers.Add(CreateVisibilityTrigger(typeof(ListView), "ИДОбъекта", "", true));
            var messageLoader = new MessageTemplate { root = this };
            var messageTemplate = new DataTemplate(messageLoader.LoadDataTemplate);
            messageLoader.parentValues = new object[] { messageTemplate, customListView, listsLayout, contentLayout, grid, rootLayout, this };
            customListView.ItemTemplate = messageTemplate;
            listsLayout.Children.Add(customListView);
            contentLayout.Children.Add(listsLayout);

            // Input area
            var inputFrame = new Frame
            {
                CornerRadius = 10f,
                Margin = new Thickness(5, 5, 5, 5),
                Padding = new Thickness(3),
                BorderColor = Color.Black
            };
            inputFrame.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");

            var inputLayout = new StackLayout { Spacing = 0 };

            var newQuestionLayout = new StackLayout();
            newQuestionLayout.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "РежимНовогоВопроса", "", false));

            var newQuestionContent = new StackLayout();

            var addQuestionGrid = new Grid { IsVisible = false };
            addQuestionGrid.Triggers.Add(CreateVisibilityTrigger(typeof(Grid), "РежимНовогоВопроса", "Вопрос", true));

            var addIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 25,
                Margin = new Thickness(10, 0, 0, 0)
            };
            addIcon.SetBinding(Image.SourceProperty, "СтильДанные.Иконки.ДобавитьЦвет.КартинкаЭлемента");
            addQuestionGrid.Children.Add(addIcon);

            var addQuestionButton = new Button
            {
                Text = "Добавить новый вопрос, обращение",
                BackgroundColor = new Color(0, 0, 0, 0),
                CommandParameter = "Вопрос",
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                HeightRequest = 80,
                Padding = new Thickness(30, 0, 30, 0)
            };
            addQuestionButton.SetBinding(Button.CommandProperty, "OnМеню");
            addQuestionButton.SetBinding(Button.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            addQuestionButton.SetBinding(Button.CornerRadiusProperty, "СтильДанные.КнопкаНазад.Скругление");
            addQuestionButton.SetBinding(Button.BorderColorProperty, "СтильДанные.КнопкаНазад.ЦветРамки.Значение");
            addQuestionButton.SetBinding(Button.FontAttributesProperty, "СтильДанные.КнопкаНазад.Текст.Написание");
            addQuestionButton.SetBinding(Button.TextTransformProperty, "СтильДанные.КнопкаНазад.Текст.СтильТекста");
            addQuestionButton.SetBinding(Button.BorderWidthProperty, "СтильДанные.КнопкаНазад.ТолщинаРамки");
            addQuestionGrid.Children.Add(addQuestionButton);
            newQuestionContent.Children.Add(addQuestionGrid);

            var newQuestionInput = new StackLayout
            {
                IsVisible = false,
                BackgroundColor = Color.White,
                Margin = new Thickness(2, 2, 2, 3),
                Spacing = 0
            };
            newQuestionInput.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "РежимНовогоВопроса", "Ввод", true));

            var newQuestionCaption = new Label
            {
                Text = "Добавить новый вопрос, обращение",
                Padding = new Thickness(5, 3, 0, 3),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.Fill
            };
            newQuestionCaption.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            newQuestionCaption.SetBinding(Label.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            newQuestionInput.Children.Add(newQuestionCaption);

            var newImagesLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 3, 0, 3)
            };
            newImagesLayout.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            newImagesLayout.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "СписокКартинок.Count", "0", false));

            var newImagesView = CreateImagesView(60);
            var newImageLoader = new NewMessageImageTemplate { root = this };
            var newImageTemplate = new DataTemplate(newImageLoader.LoadDataTemplate);
            newImageLoader.parentValues = new object[] { newImageTemplate, newImagesView, newImagesLayout, newQuestionInput, newQuestionContent, newQuestionLayout, inputLayout, inputFrame, contentLayout, grid, rootLayout, this };
            newImagesView.ItemTemplate = newImageTemplate;
            newImagesLayout.Children.Add(newImagesView);
            newQuestionInput.Children.Add(newImagesLayout);

            var newButtonsLayout = CreateInputButtons(new Thickness(0, 0, 3, 0));
            newButtonsLayout.Margin = new Thickness(0, 3, 0, 0);
            newQuestionInput.Children.Add(newButtonsLayout);

            newQuestionInput.Children.Add(CreateMessageEditor());
            newQuestionContent.Children.Add(newQuestionInput);
            newQuestionLayout.Children.Add(newQuestionContent);
            inputLayout.Children.Add(newQuestionLayout);

            var replyLayout = new StackLayout { Spacing = 0, IsVisible = false };
            replyLayout.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "РежимНовогоВопроса", "", true));

            var replyImagesLayout = new StackLayout { Margin = new Thickness(0, 5, 0, 5) };
            replyImagesLayout.Triggers.Add(CreateVisibilityTrigger(typeof(StackLayout), "СписокКартинок.Count", "0", false));

            var replyImagesView = CreateImagesView(80);
            var replyImageLoader = new ReplyImageTemplate { root = this };
            var replyImageTemplate = new DataTemplate(replyImageLoader.LoadDataTemplate);
            replyImageLoader.parentValues = new object[] { replyImageTemplate, replyImagesView, replyImagesLayout, replyLayout, inputLayout, inputFrame, contentLayout, grid, rootLayout, this };
            replyImagesView.ItemTemplate = replyImageTemplate;
            replyImagesLayout.Children.Add(replyImagesView);
            replyLayout.Children.Add(replyImagesLayout);

            var replyInput = new StackLayout
            {
                IsVisible = true,
                BackgroundColor = Color.White,
                Margin = new Thickness(2, 2, 2, 3)
            };
            replyInput.Children.Add(CreateInputButtons(new Thickness(0, 2, 3, 0)));
            replyInput.Children.Add(CreateMessageEditor());
            replyLayout.Children.Add(replyInput);
            inputLayout.Children.Add(replyLayout);

            inputFrame.Content = inputLayout;
            contentLayout.Children.Add(inputFrame);
            grid.Children.Add(contentLayout);

            // Image viewer overlay
            var imageViewer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(0, 0, 0, 160)
            };
            imageViewer.SetBinding(VisualElement.IsVisibleProperty, "ПросматриватьКартинок");

            var imageViewerFrame = new StackLayout
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(20, 0, 20, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var imageViewerContent = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            customListView2 = new SSListView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            customListView2.SetBinding(ListView.SelectedItemProperty, "SelectedКартинка0", BindingMode.TwoWay);
            customListView2.SetBinding(ListView.ItemsSourceProperty, "ВыбранноеСообщение.СписокКартинок");
            var viewerLoader = new ImageViewerTemplate { root = this };
            var viewerTemplate = new DataTemplate(viewerLoader.LoadDataTemplate);
            viewerLoader.parentValues = new object[] { viewerTemplate, customListView2, imageViewerContent, imageViewerFrame, imageViewer, grid, rootLayout, this };
            customListView2.ItemTemplate = viewerTemplate;
            imageViewerContent.Children.Add(customListView2);
            imageViewerFrame.Children.Add(imageViewerContent);
            imageViewer.Children.Add(imageViewerFrame);
            grid.Children.Add(imageViewer);

            // Question confirmation overlay
            var questionDialog = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(0, 0, 0, 160)
            };
            questionDialog.SetBinding(VisualElement.IsVisibleProperty, "ПоказыватьВопрос");

            var questionDialogFrame = new StackLayout
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(20, 0, 20, 0),
                HeightRequest = 250,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var questionDialogContent = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var questionDialogText = new Label
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            questionDialogText.SetBinding(Label.TextProperty, "ТекстВопроса");
            questionDialogContent.Children.Add(questionDialogText);

            var questionDialogButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(3, 0, 3, 3)
            };

            var noButton = new Button
            {
                Text = "Нет",
                TextColor = Color.White,
                BackgroundColor = Color.DarkRed,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            noButton.SetBinding(Button.CommandProperty, "OnЗакрытьВопрос");
            questionDialogButtons.Children.Add(noButton);

            var yesButton = new Button
            {
                Text = "Да",
                TextColor = Color.White,
                BackgroundColor = Color.DarkGreen,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            yesButton.SetBinding(Button.CommandProperty, "OnПрименитьВопрос");
            questionDialogButtons.Children.Add(yesButton);

            questionDialogContent.Children.Add(questionDialogButtons);
            questionDialogFrame.Children.Add(questionDialogContent);
            questionDialog.Children.Add(questionDialogFrame);
            grid.Children.Add(questionDialog);

            // Busy overlay
            var busyLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(0, 0, 0, 68)
            };
            busyLayout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            var busyIndicator = new ActivityIndicator { Color = Color.Blue };
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyLayout.Children.Add(busyIndicator);
            grid.Children.Add(busyLayout);

            rootLayout.Children.Add(grid);
            Content = rootLayout;
        }

        /// <summary>
        /// Sets IsVisible to the given value only while the bound path equals the value. Otherwise
        /// the element keeps its own IsVisible, so a trigger with false needs an initial true and
        /// one with true needs an initial false.
        /// </summary>
        private static DataTrigger CreateVisibilityTrigger(Type targetType, string path, object value, bool isVisible)
        {
            // The binding path resolves against the element's BindingContext, which it inherits
            // from the page.
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(path),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = isVisible });
            return trigger;
        }

        /// <summary>
        /// Both photo strips bind the same picture list and selection, so the new-question strip
        /// and the reply strip always show the same photos.
        /// </summary>
        private static CollectionView CreateImagesView(double height)
        {
            var imagesView = new CollectionView
            {
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal),
                HeightRequest = height,
                SelectionMode = SelectionMode.Single
            };
            // TwoWay lets changes made through the view flow back to the view model's picture list
            // and selection.
            imagesView.SetBinding(ItemsView.ItemsSourceProperty, "СписокКартинок", BindingMode.TwoWay);
            imagesView.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedКартинка", BindingMode.TwoWay);
            // The row setting only takes effect if the view is placed in a Grid. Its parents here
            // are StackLayouts.
            Grid.SetRow(imagesView, 1);
            return imagesView;
        }

        /// <summary>
        /// Builds a fresh set of buttons on each call, because a view can have only one parent. The
        /// new-question and reply inputs each get their own copy bound to the same commands.
        /// </summary>
        private static StackLayout CreateInputButtons(Thickness sendMargin)
        {
            // Spacing 15 separates delete, photo and send; photo's EndAndExpand takes the free
            // width, pushing photo and send to the right and leaving delete on the left.
            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 15
            };

            var deleteButton = new ImageButton
            {
                BackgroundColor = new Color(0, 0, 0, 0),
                HeightRequest = 32,
                WidthRequest = 32,
                CornerRadius = 5,
                Padding = new Thickness(3)
            };
            deleteButton.SetBinding(ImageButton.CommandProperty, "OnУдалитьСообщение");
            deleteButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.УдалитьЦвет1.КартинкаЭлемента");
            buttonsLayout.Children.Add(deleteButton);

            var photoButton = new ImageButton
            {
                BackgroundColor = new Color(0, 0, 0, 0),
                HeightRequest = 32,
                WidthRequest = 32,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            photoButton.SetBinding(ImageButton.CommandProperty, "OnНажатиеВыборКартинки");
            photoButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.ФОТОЦвет1.КартинкаЭлемента");
            buttonsLayout.Children.Add(photoButton);

            // sendMargin differs only at the top: 0 in the new-question input and 2 in the reply
            // input.
            var sendButton = new ImageButton
            {
                BackgroundColor = Color.Green,
                HeightRequest = 32,
                WidthRequest = 48,
                Padding = new Thickness(2),
                CornerRadius = 5,
                Margin = sendMargin,
                HorizontalOptions = LayoutOptions.End
            };
            // Both copies of the send button fire OnОтправить, so the view model decides by its
            // own mode whether a question or a reply is sent.
            sendButton.SetBinding(ImageButton.CommandProperty, "OnОтправить");
            sendButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.ОтправитьСообщениеЦвет.КартинкаЭлемента");
            buttonsLayout.Children.Add(sendButton);

            return buttonsLayout;
        }

        /// <summary>
        /// Each call returns a new editor bound to the same text, so both inputs edit one shared
        /// message.
        /// </summary>
        private static Editor CreateMessageEditor()
        {
            // TextChanges makes the editor grow in height as lines are typed instead of scrolling
            // inside a fixed box.
            var editor = new Editor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                TextColor = Color.Black
            };
            editor.SetBinding(Editor.TextProperty, "Содержание");
            return editor;
        }
    }
}
