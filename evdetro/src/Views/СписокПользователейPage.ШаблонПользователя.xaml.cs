/*
 * Builds the list cell template: each item's name is centered in a shadowed 150×60 frame, and its
 * text color, corner radius, background and border come from the item's tile style through
 * bindings.
 */
using Xamarin.Forms;

namespace evdetro.Views
{
	public partial class СписокПользователейPage : ContentPage
	{
		private DataTemplate CreateItemTemplate()
		{
			// The factory runs once per created cell, so every cell gets its own label, frame and
			// layouts.
			return new DataTemplate(() =>
			{
				var label = new Label
				{
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					Padding = new Thickness(5, 5, 5, 5),
					VerticalOptions = LayoutOptions.Center
				};
				// Needs the label instance, so it is set after construction.
				label.FontSize = Device.GetNamedSize(NamedSize.Medium, label);
				label.SetBinding(Label.TextProperty, "Наименование");
				label.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");

				var content = new StackLayout();
				content.Children.Add(label);

				var frame = new Frame
				{
					HasShadow = true,
					WidthRequest = 150,
					HeightRequest = 60,
					Padding = new Thickness(0),
					Margin = new Thickness(5),
					Content = content
				};
				frame.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");
				frame.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
				frame.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");

				var container = new StackLayout
				{
					Margin = new Thickness(5, 0, 5, 0)
				};
				container.Children.Add(frame);

				// Wrapped in a ViewCell because list templates must produce a Cell.
				return new ViewCell { View = container };
			});
		}
	}
}
