/*
 * Builds in code the list cell for one partner tile: a framed, styled label with a context menu
 * item whose text is Удалить. Everything except the menu command binds against each list item. The
 * frame sits inside a grid and two stacks, which become the ViewCell's view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.SaleModul.View
{
	public partial class ПартнерыКарточкаPage : ContentPage
	{
		private sealed class PartnerTileTemplate
		{
			/// <summary>
			/// Must be set before LoadDataTemplate runs, because its root.Page is read as the
			/// command's binding source.
			/// </summary>
			internal ПартнерыКарточкаPage root;

			internal object LoadDataTemplate()
			{
				var deleteItem = new MenuItem { Text = "Удалить" };
				// The command is taken from the page's binding context rather than the item's,
				// while the "." parameter on the next line passes the item itself to the handler.
				deleteItem.SetBinding(MenuItem.CommandProperty, new Binding("BindingContext.OnУдалитьМеню", source: root.Page));
				deleteItem.SetBinding(MenuItem.CommandParameterProperty, new Binding("."));

				var nameLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Center,
					Padding = new Thickness(5, 0, 5, 5),
					VerticalOptions = LayoutOptions.CenterAndExpand
				};
				nameLabel.SetBinding(Label.TextProperty, new Binding("Наименование"));
				nameLabel.SetBinding(Label.TextColorProperty, new Binding("СтильПлитки.Текст.Цвет.Значение"));

				var labelStack = new StackLayout();
				labelStack.Children.Add(nameLabel);

				var tileFrame = new Frame
				{
					HasShadow = true,
					WidthRequest = 150,
					HeightRequest = 80,
					Padding = new Thickness(0),
					Margin = new Thickness(5),
					Content = labelStack
				};
				// Rounding, background and border all come from the item's СтильПлитки path.
				tileFrame.SetBinding(Frame.CornerRadiusProperty, new Binding("СтильПлитки.Скругление"));
				tileFrame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("СтильПлитки.ГрадиентФона.Цвет"));
				tileFrame.SetBinding(Frame.BorderColorProperty, new Binding("СтильПлитки.ЦветРамки.Значение"));

				var grid = new Grid();
				grid.Children.Add(tileFrame);

				var innerStack = new StackLayout
				{
					IsVisible = true,
					Margin = new Thickness(5, 0, 5, 0)
				};
				innerStack.Children.Add(grid);

				var outerStack = new StackLayout();
				outerStack.Children.Add(innerStack);

				var cell = new ViewCell();
				cell.ContextActions.Add(deleteItem);
				cell.View = outerStack;
				// Returned as object, so the caller gets the ViewCell untyped.
				return cell;
			}
		}
	}
}
