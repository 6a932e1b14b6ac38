/*
 * Builds three Xamarin.Forms item templates in code for pictures: a small 40-high thumbnail, a
 * 120-high picture with two overlay buttons, and a large 400-wide picture. Each template binds its
 * Image to the item's "КартинкаЭлемента" property. The button template routes both buttons to the
 * page's BindingContext command, and a string parameter tells which action was pressed.
 */
using evdetro.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using SkiaSharp;

namespace evdetro.Views
{
	public partial class ОбсуждениеПолитикPage : ContentPage
	{
		/// <summary>
		/// AspectFit scales the whole picture down to fit inside the 40 height, so nothing is
		/// cropped.
		/// </summary>
		DataTemplate СоздатьШаблонМалойКартинки()
		{
			return new DataTemplate(() =>
			{
				var сетка = new Grid
				{
					Padding = new Thickness(3, 0, 3, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				var картинка = new Image
				{
					Aspect = Aspect.AspectFit,
					HeightRequest = 40
				};
				картинка.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
				сетка.Children.Add(картинка);
				return сетка;
			});
		}

		DataTemplate СоздатьШаблонКартинкиСКнопками()
		{
			return new DataTemplate(() =>
			{
				var сетка = new Grid
				{
					Padding = new Thickness(3, 0, 3, 0),
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};

				var картинка = new Image
				{
					Aspect = Aspect.AspectFit,
					HeightRequest = 120
				};
				картинка.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
				сетка.Children.Add(картинка);

				// Both buttons share the image's single Grid cell, so they sit on top of it: this
				// one centred, the delete button top-right. An alpha of 64 of 255 gives a
				// translucent backdrop.
				var кнопкаПросмотр = new ImageButton
				{
					BackgroundColor = Color.FromRgba(0, 0, 0, 64),
					WidthRequest = 25,
					HeightRequest = 25,
					CommandParameter = "Просмотр",
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				кнопкаПросмотр.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.НайтиЦвет.КартинкаЭлемента");
				// The source is the page, not the item, so the command comes from the page's
				// BindingContext and receives "Просмотр" or "Удалить".
				кнопкаПросмотр.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
				// Shown only while the item's Выделен is true.
				кнопкаПросмотр.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
				сетка.Children.Add(кнопкаПросмотр);

				var кнопкаУдалить = new ImageButton
				{
					BackgroundColor = Color.FromRgba(0, 0, 0, 64),
					WidthRequest = 25,
					HeightRequest = 25,
					CommandParameter = "Удалить",
					VerticalOptions = LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.End
				};
				кнопкаУдалить.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.УдалитьЦвет2.КартинкаЭлемента");
				кнопкаУдалить.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
				кнопкаУдалить.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
				сетка.Children.Add(кнопкаУдалить);

				return сетка;
			});
		}

		DataTemplate СоздатьШаблонБольшойКартинки()
		{
			return new DataTemplate(() =>
			{
				var стек = new StackLayout
				{
					VerticalOptions = LayoutOptions.CenterAndExpand,
					WidthRequest = 400
				};
				// AspectFill fills the requested width and crops any overflow.
				var картинка = new Image
				{
					Margin = new Thickness(50, 0, 50, 0),
					WidthRequest = 400,
					Aspect = Aspect.AspectFill,
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				картинка.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
				стек.Children.Add(картинка);
				return стек;
			});
		}
	}
}
