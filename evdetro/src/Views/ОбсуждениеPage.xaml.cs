/*
 * Builds the discussion screen entirely in code: a header, the topic summary, a message list
 * rotated by 180 degrees, a composer, and dialog overlays stacked in one grid. Every control binds
 * to the view model created here. Item templates receive a parentValues chain of their containers
 * that ends at the page, whose name scope registers "Page".
 */
using evdetro.Models;
using evdetro.Services;
using evdetro.ViewModels;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ОбсуждениеPage : ContentPage
    {
        /// <summary>
        /// Builds the whole view tree in code; the view model is created here, so this page owns
        /// its own binding context.
        /// </summary>
        public ОбсуждениеPage()
        {
            // Sets the BindingContext that OnBackButtonPressed later casts to ОбсужденияViewModel,
            // so it must run before the page is shown.
            InitializeComponent();
        }

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as ОбсужденияViewModel).Выход();
            return true;
        }

        /// <summary>
        /// Grid children added later draw on top, so the overlays must stay after the main layout
        /// and the busy overlay last.
        /// </summary>
        private void InitializeComponent()
        {
            var transparent = new Color(0, 0, 0, 0);
            var overlayColor = Color.FromRgba(0, 0, 0, 160);
            double smallFont = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            double mediumFont = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            double microFont = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

            var viewModel = new ОбсужденияViewModel();
            var resources = new ResourceDictionary();
            resources.Add("HtmlLabelConverter", new HtmlLabelConverter());
            Resources = resources;
            Shell.SetNavBarIsVisible(this, false);
            BindingContext = viewModel;

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Page", this);
            if (StyleId == null)
            {
                StyleId = "Page";
            }
            Page = this;

            var rootLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            // Title bar
            var header = new StackLayout { Orientation = StackOrientation.Horizontal };
            header.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ВысотаПлитки");
            header.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Титул.ГрадиентФона.Значение");

            var backButton = new ImageButton
            {
                BackgroundColor = transparent,
                Padding = new Thickness(5, 5, 5, 5),
                HeightRequest = 40
            };
            backButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.НазадЦвет.КартинкаЭлемента");
            backButton.SetBinding(ImageButton.CommandProperty, "OnВыход");
            header.Children.Add(backButton);

            var titleLabel = new Label
            {
                Text = "Публичное обсуждения",
                FontSize = smallFont,
                Padding = new Thickness(15, 5, 0, 5),
                VerticalOptions = LayoutOptions.Center
            };
            titleLabel.SetBinding(Label.TextColorProperty, "СтильДанные.Титул.Текст.Цвет.Значение");
            titleLabel.SetBinding(Label.FontAttributesProperty, "СтильДанные.Титул.Текст.Написание");
            header.Children.Add(titleLabel);
            rootLayout.Children.Add(header);

            var headerBorder = new BoxView();
            headerBorder.SetBinding(VisualElement.HeightRequestProperty, "СтильДанные.Титул.ТолщинаРамки");
            headerBorder.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.Титул.ЦветРамки.Значение");
            rootLayout.Children.Add(headerBorder);

            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            grid.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.ФормаГлавная.ГрадиентФона.Значение");

            var mainLayout = new StackLayout { Spacing = 0 };

            // Topic summary
            var topicLayout = new StackLayout { Spacing = 0, IsVisible = true };
            var topicTap = new TapGestureRecognizer { CommandParameter = "ОткрытьСтатья" };
            topicTap.SetBinding(TapGestureRecognizer.CommandProperty, "OnМеню");
            topicLayout.GestureRecognizers.Add(topicTap);

            var topicFrame = new Frame { Padding = new Thickness(0), HeightRequest = 115 };
            topicFrame.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Группа.ГрадиентФона.Значение");
            topicFrame.SetBinding(Frame.BorderColorProperty, "СтильДанные.Группа.ЦветРамки.Значение");
            var noNoteFrameTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("Item.ПримечаниеОбсуждения"),
                Value = ""
            };
            noNoteFrameTrigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 72d });
            topicFrame.Triggers.Add(noNoteFrameTrigger);

            var topicContent = new StackLayout { Spacing = 0 };

            var summaryLabel = new Label
            {
                IsVisible = true,
                FontSize = mediumFont,
                HorizontalTextAlignment = TextAlignment.Center,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 10, 5)
            };
            summaryLabel.SetBinding(Label.TextProperty, "Item.КраткоеСодержание");
            summaryLabel.SetBinding(Label.TextColorProperty, "СтильДанные.Группа.Текст.Цвет.Значение");
            topicContent.Children.Add(summaryLabel);

            var summaryLine = new BoxView { HeightRequest = 1 };
            summaryLine.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            topicContent.Children.Add(summaryLine);

            var noteLabel = new Label
            {
                IsVisible = true,
                FontSize = smallFont,
                HeightRequest = 43,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            noteLabel.SetBinding(Label.TextProperty, "Item.ПримечаниеОбсуждения");
            noteLabel.SetBinding(Label.TextColorProperty, "СтильДанные.Группа.Текст.Цвет.Значение");
            var noNoteLabelTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Item.ПримечаниеОбсуждения"),
                Value = ""
            };
            noNoteLabelTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            noteLabel.Triggers.Add(noNoteLabelTrigger);
            topicContent.Children.Add(noteLabel);

            var moreLayout = new StackLayout { HeightRequest = 33, Padding = new Thickness(0) };
            var moreLabel = new Label
            {
                Text = "П О Д Р О Б Н Е Е",
                HorizontalTextAlignment = TextAlignment.Center,
                Padding = new Thickness(0, 5, 0, 8),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = microFont
            };
            moreLabel.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");
            moreLabel.SetBinding(Label.TextColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            moreLayout.Children.Add(moreLabel);

            var moreIcon = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(10, -30, 3, 3),
                VerticalOptions = LayoutOptions.End
            };
            moreIcon.SetBinding(Image.SourceProperty, "СтильДанные.Иконки.ЛупаПлюсЦвет.КартинкаЭлемента");
            moreLayout.Children.Add(moreIcon);
            topicContent.Children.Add(moreLayout);

            var moreLine = new BoxView { HeightRequest = 1 };
            moreLine.SetBinding(VisualElement.BackgroundColorProperty, "СтильДанные.КнопкаНазад.Текст.Цвет.Значение");
            topicContent.Children.Add(moreLine);

            topicFrame.Content = topicContent;
            topicLayout.Children.Add(topicFrame);
            mainLayout.Children.Add(topicLayout);

            // Messages
            var messagesLayout = new StackLayout { Margin = new Thickness(0, 7, 0, 0) };
            messagesLayout.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.Каталог.ГрадиентФона.Значение");

            var messagesList = new ListView
            {
                Rotation = 180,
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HasUnevenRows = true,
                IsVisible = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            messagesList.SetBinding(ListView.SelectedItemProperty, "SelectedMessage0", BindingMode.TwoWay);
            messagesList.SetBinding(ListView.ItemsSourceProperty, "СписокСообщенийПереписка", BindingMode.TwoWay);
            nameScope.RegisterName("customListViewПр", messagesList);
            if (messagesList.StyleId == null)
            {
                messagesList.StyleId = "customListViewПр";
            }
            customListViewПр = messagesList;

            var messageTemplate = new DataTemplate();
            var messageTemplateLoader = new MessageItemTemplate
            {
                parentValues = new object[] { messageTemplate, messagesList, messagesLayout, mainLayout, grid, rootLayout, this },
                root = this
            };
            ((IDataTemplate)messageTemplate).LoadTemplate = messageTemplateLoader.LoadDataTemplate;
            messagesList.ItemTemplate = messageTemplate;
            messagesLayout.Children.Add(messagesList);
            mainLayout.Children.Add(messagesLayout);

            // Composer
            var composerFrame = new Frame
            {
                CornerRadius = 10f,
                Margin = new Thickness(5, 5, 5, 5),
                Padding = new Thickness(3),
                BorderColor = Color.Black
            };
            composerFrame.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");

            var composerOuter = new StackLayout { Spacing = 0, IsVisible = true };
            var composerLayout = new StackLayout
            {
                IsVisible = true,
                BackgroundColor = Color.White,
                Margin = new Thickness(2, 2, 2, 3)
            };

            var basisLayout = new StackLayout
            {
                Margin = new Thickness(5, 5, 5, 0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0
            };
            basisLayout.SetBinding(VisualElement.IsVisibleProperty, "ЕстьОснование");

            var basisFrame = new Frame
            {
                CornerRadius = 5f,
                Padding = new Thickness(0, 0, 0, 5),
                BorderColor = Color.Black,
                HorizontalOptions = LayoutOptions.Fill
            };
            basisFrame.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");

            var basisContent = new StackLayout { Spacing = 0 };
            basisContent.SetBinding(VisualElement.BackgroundProperty, "СтильДанные.КнопкаНазад.ГрадиентФона.Значение");

            var basisHeader = new StackLayout { Orientation = StackOrientation.Horizontal };
            var basisAuthorLabel = new Label
            {
                FontSize = microFont,
                Padding = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            basisAuthorLabel.SetBinding(Label.TextProperty, "ОснованиеСообщения.АвторТХТ");
            basisAuthorLabel.SetBinding(Label.TextColorProperty, "СтильДанные.Меню.Текст.Цвет.Значение");
            basisHeader.Children.Add(basisAuthorLabel);

            var removeBasisButton = new ImageButton
            {
                BackgroundColor = transparent,
                CommandParameter = "УдалитьОснование"
            };
            removeBasisButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.УдалитьЦвет0.КартинкаЭлемента");
            removeBasisButton.SetBinding(ImageButton.CommandProperty, "OnМеню");
            basisHeader.Children.Add(removeBasisButton);
            basisContent.Children.Add(basisHeader);

            var basisImagesLayout = new StackLayout { Margin = new Thickness(0, 5, 0, 5) };
            basisImagesLayout.SetBinding(VisualElement.IsVisibleProperty, "ЕстьОснованиеКартинки");

            var basisImagesView = new CollectionView
            {
                ItemsLayout = LinearItemsLayout.Horizontal,
                HeightRequest = 40,
                SelectionMode = SelectionMode.Single
            };
            basisImagesView.SetBinding(ItemsView.ItemsSourceProperty, "ОснованиеСообщения.СписокКартинок", BindingMode.TwoWay);
            var basisImageTemplate = new DataTemplate();
            var basisImageTemplateLoader = new BasisImageTemplate
            {
                parentValues = new object[] { basisImageTemplate, basisImagesView, basisImagesLayout, basisContent, basisFrame, basisLayout, composerLayout, composerOuter, composerFrame, mainLayout, grid, rootLayout, this },
                root = this
            };
            ((IDataTemplate)basisImageTemplate).LoadTemplate = basisImageTemplateLoader.LoadDataTemplate;
            basisImagesView.ItemTemplate = basisImageTemplate;
            basisImagesLayout.Children.Add(basisImagesView);
            basisContent.Children.Add(basisImagesLayout);

            var basisTextLayout = new StackLayout
            {
                IsVisible = true,
                BackgroundColor = Color.FromRgb(240, 240, 240),
                Margin = new Thickness(2, 2, 2, 3)
            };
            var basisTextLabel = new Label
            {
                TextColor = Color.Black,
                FontSize = microFont,
                Padding = new Thickness(10, 5, 10, 5)
            };
            basisTextLabel.SetBinding(Label.TextProperty, "ОснованиеСообщения.Содержание");
            var noBasisTextTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ОснованиеСодержание.Содержание"),
                Value = ""
            };
            noBasisTextTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            basisTextLabel.Triggers.Add(noBasisTextTrigger);
            basisTextLayout.Children.Add(basisTextLabel);
            basisContent.Children.Add(basisTextLayout);

            basisFrame.Content = basisContent;
            basisLayout.Children.Add(basisFrame);
            composerLayout.Children.Add(basisLayout);

            var attachmentsLayout = new StackLayout { Margin = new Thickness(0, 5, 0, 5) };
            var noAttachmentsTrigger = new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("СписокКартинок.Count"),
                Value = "0"
            };
            noAttachmentsTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            attachmentsLayout.Triggers.Add(noAttachmentsTrigger);

            var attachmentsView = new CollectionView
            {
                ItemsLayout = LinearItemsLayout.Horizontal,
                HeightRequest = 80,
                SelectionMode = SelectionMode.Single
            };
            attachmentsView.SetBinding(ItemsView.ItemsSourceProperty, "СписокКартинок", BindingMode.TwoWay);
            attachmentsView.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedКартинка", BindingMode.TwoWay);
            Grid.SetRow(attachmentsView, 1);
            var attachmentTemplate = new DataTemplate();
            var attachmentTemplateLoader = new AttachmentImageTemplate
            {
                parentValues = new object[] { attachmentTemplate, attachmentsView, attachmentsLayout, composerLayout, composerOuter, composerFrame, mainLayout, grid, rootLayout, this },
                root = this
            };
            ((IDataTemplate)attachmentTemplate).LoadTemplate = attachmentTemplateLoader.LoadDataTemplate;
            attachmentsView.ItemTemplate = attachmentTemplate;
            attachmentsLayout.Children.Add(attachmentsView);
            composerLayout.Children.Add(attachmentsLayout);

            var buttonsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Fill,
                Spacing = 15
            };

            var clearButton = new ImageButton
            {
                CommandParameter = "ОчиститьСодержание",
                BackgroundColor = transparent,
                HeightRequest = 32,
                WidthRequest = 32,
                CornerRadius = 5,
                Padding = new Thickness(3)
            };
            clearButton.SetBinding(ImageButton.CommandProperty, "OnМеню");
            clearButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.УдалитьЦвет1.КартинкаЭлемента");
            buttonsLayout.Children.Add(clearButton);

            var pickImageButton = new ImageButton
            {
                BackgroundColor = transparent,
                HeightRequest = 32,
                WidthRequest = 32,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            pickImageButton.SetBinding(ImageButton.CommandProperty, "OnНажатиеВыборКартинки");
            pickImageButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.ФОТОЦвет1.КартинкаЭлемента");
            buttonsLayout.Children.Add(pickImageButton);

            var sendButton = new ImageButton
            {
                BackgroundColor = Color.Green,
                HeightRequest = 32,
                WidthRequest = 48,
                Padding = new Thickness(2),
                CornerRadius = 5,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 2, 3, 0)
            };
            sendButton.SetBinding(ImageButton.CommandProperty, "OnОтправить");
            sendButton.SetBinding(ImageButton.SourceProperty, "СтильДанные.Иконки.ОтправитьСообщениеЦвет.КартинкаЭлемента");
            buttonsLayout.Children.Add(sendButton);
            composerLayout.Children.Add(buttonsLayout);

            var messageEditor = new Editor
            {
                AutoSize = EditorAutoSizeOption.TextChanges,
                TextColor = Color.Black
            };
            messageEditor.SetBinding(Editor.TextProperty, "Содержание");
            composerLayout.Children.Add(messageEditor);

            composerOuter.Children.Add(composerLayout);
            composerFrame.Content = composerOuter;
            mainLayout.Children.Add(composerFrame);
            grid.Children.Add(mainLayout);

            // Image viewer
            var viewerOverlay = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = overlayColor
            };
            viewerOverlay.SetBinding(VisualElement.IsVisibleProperty, "ПросматриватьКартинок");

            var viewerOuter = new StackLayout
            {
                BackgroundColor = new Color(0, 0, 0, 1),
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var viewerInner = new StackLayout
            {
                BackgroundColor = Color.Black,
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var viewerImages = new CollectionView
            {
                SelectionMode = SelectionMode.Single,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 400,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal) { Span = 1 }
            };
            viewerImages.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedКартинка0", BindingMode.TwoWay);
            viewerImages.SetBinding(ItemsView.ItemsSourceProperty, "ВыбранноеСообщение.СписокКартинок");
            var viewerTemplate = new DataTemplate();
            var viewerTemplateLoader = new ViewerImageTemplate
            {
                parentValues = new object[] { viewerTemplate, viewerImages, viewerInner, viewerOuter, viewerOverlay, grid, rootLayout, this },
                root = this
            };
            ((IDataTemplate)viewerTemplate).LoadTemplate = viewerTemplateLoader.LoadDataTemplate;
            viewerImages.ItemTemplate = viewerTemplate;
            viewerInner.Children.Add(viewerImages);
            viewerOuter.Children.Add(viewerInner);
            viewerOverlay.Children.Add(viewerOuter);
            grid.Children.Add(viewerOverlay);

            // Question dialog
            var questionOverlay = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = overlayColor
            };
            questionOverlay.SetBinding(VisualElement.IsVisibleProperty, "ПоказыватьВопрос");

            var questionBorder = new StackLayout
            {
                BackgroundColor = new Color(0, 0, 0, 1),
                Margin = new Thickness(20, 0, 20, 0),
                HeightRequest = 250,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var questionContent = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var questionLabel = new Label
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.Black,
                FontSize = mediumFont
            };
            questionLabel.SetBinding(Label.TextProperty, "ТекстВопроса");
            questionContent.Children.Add(questionLabel);

            var questionButtons = new StackLayout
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
            questionButtons.Children.Add(noButton);

            var yesButton = new Button
            {
                Text = "Да",
                TextColor = Color.White,
                BackgroundColor = Color.DarkGreen,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            yesButton.SetBinding(Button.CommandProperty, "OnПрименитьВопрос");
            questionButtons.Children.Add(yesButton);

            questionContent.Children.Add(questionButtons);
            questionBorder.Children.Add(questionContent);
            questionOverlay.Children.Add(questionBorder);
            grid.Children.Add(questionOverlay);

            // Rejection reason dialog
            var rejectionOverlay = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = overlayColor
            };
            rejectionOverlay.SetBinding(VisualElement.IsVisibleProperty, "ПоказыватьПричинуОтказа");

            var rejectionBorder = new StackLayout
            {
                BackgroundColor = new Color(0, 0, 0, 1),
                Margin = new Thickness(20, 0, 20, 0),
                HeightRequest = 250,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var rejectionContent = new StackLayout
            {
                BackgroundColor = Color.White,
                Margin = new Thickness(3),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var rejectionTitle = new Label
            {
                Text = "Причина отказа публикации",
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.DarkRed,
                TextColor = Color.White,
                FontSize = mediumFont
            };
            rejectionContent.Children.Add(rejectionTitle);

            var rejectionText = new Label
            {
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                TextColor = Color.DarkRed,
                FontSize = mediumFont
            };
            rejectionText.SetBinding(Label.TextProperty, "ТекстВопроса");
            rejectionContent.Children.Add(rejectionText);

            var rejectionButtons = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(3, 0, 3, 3)
            };
            var closeButton = new Button
            {
                Text = "Закрыть",
                CommandParameter = "СкрытьПричинуОтказа",
                TextColor = Color.White,
                BackgroundColor = Color.DarkRed,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            closeButton.SetBinding(Button.CommandProperty, "OnМеню");
            rejectionButtons.Children.Add(closeButton);

            rejectionContent.Children.Add(rejectionButtons);
            rejectionBorder.Children.Add(rejectionContent);
            rejectionOverlay.Children.Add(rejectionBorder);
            grid.Children.Add(rejectionOverlay);

            // Busy indicator
            var busyOverlay = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromRgba(0, 0, 0, 68)
            };
            busyOverlay.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");

            var busyIndicator = new ActivityIndicator { Color = Color.Blue };
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            busyOverlay.Children.Add(busyIndicator);
            grid.Children.Add(busyOverlay);

            rootLayout.Children.Add(grid);
            Content = rootLayout;
        }
    }
}
