/*
 * Builds a page with two list views whose cell layouts are set in code once the XAML has loaded,
 * and sends the hardware back button to the view model. Cells in the first list come from a
 * factory that binds two labels and a framed tile to each row item, including nested style paths.
 * The back handler casts BindingContext to the page's view model, so that type must be set as the
 * binding context.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class КарточкаОпросаPage : ContentPage
    {
		public КарточкаОпросаPage()
        {
			// This must run first, because it creates the list view fields that the next two lines
			// use.
			InitializeComponent();

			customListView.ItemTemplate = new DataTemplate(СоздатьЯчейкуОценки);
			// The second list gets its cells from a method of a new instance created here, passed
			// in as the template factory.
			customListView1.ItemTemplate = new DataTemplate(new hd().LoadDataTemplate);
		}

        /// <summary>
        /// Returning true consumes the hardware back press so the view model's Выход decides
        /// whether the page closes.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            (BindingContext as КарточкаОпросаViewModul).Выход();
            return true;
        }

		/// <summary>
		/// The DataTemplate calls this for each cell it creates. The bindings name no source, so
		/// they resolve against the row item that becomes the cell's BindingContext.
		/// </summary>
		private ViewCell СоздатьЯчейкуОценки()
		{
			var наименование = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Start,
				Padding = new Thickness(5, 0, 5, 5),
				VerticalOptions = LayoutOptions.Start
			};
			наименование.SetBinding(Label.TextProperty, "Наименование");
			наименование.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

			var результат = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Start,
				Padding = new Thickness(5, 0, 5, 5),
				VerticalOptions = LayoutOptions.Start
			};
			результат.SetBinding(Label.TextProperty, "РезультатОценки");
			результат.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
			Grid.SetColumn(результат, 1);

			var содержимое = new Grid();
			// Star widths of 80 and 20 split the width 4:1, so a 300-unit row gives the name 240
			// and the result 60.
			содержимое.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
			содержимое.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
			содержимое.Children.Add(наименование);
			содержимое.Children.Add(результат);

			var плитка = new Frame
			{
				HasShadow = true,
				WidthRequest = 150,
				HeightRequest = 60,
				Padding = new Thickness(0),
				Margin = new Thickness(5),
				Content = содержимое
			};
			плитка.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
			плитка.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
			плитка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

			var сетка = new Grid();
			сетка.Children.Add(плитка);

			var внутренний = new StackLayout
			{
				IsVisible = true,
				Margin = new Thickness(5, 0, 5, 0)
			};
			внутренний.Children.Add(сетка);

			var внешний = new StackLayout();
			внешний.Children.Add(внутренний);

			// The tile sits in a grid inside two stack layouts, and the inner layout adds the side
			// margins.
			return new ViewCell { View = внешний };
		}
	}
}
