/*
 * Builds, in code, the ViewCell that MessagePage uses as a data template for message items. Two
 * nested holder classes pass their parentValues to gg, whose LoadDataTemplate assembles and
 * returns the cell. The cell is a horizontal row made of a spacer, a framed bubble and a second
 * spacer, and DataTriggers on ТипСообщения choose which spacer shows and the bubble's colour and
 * alignment. Inside the bubble, up to four pictures with video icons and loading indicators sit
 * above date and author labels and the message text, all bound to the item's BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.Services;
using evdetro.ViewModels;

namespace evdetro.Views {
	public partial class MessagePage : ContentPage {
		/// <summary>
		/// Both this holder and MessageTemplate build an identical cell by handing parentValues to
		/// a new gg, so cell changes belong in gg.
		/// </summary>
		private sealed class ConversationTemplate {
			internal object[] parentValues;
			internal MessagePage root;

			internal object LoadDataTemplate() => new gg { parentValues = parentValues }.LoadDataTemplate();
		}

		private sealed class MessageTemplate {
			internal object[] parentValues;
			internal MessagePage root;

			internal object LoadDataTemplate() => new gg { parentValues = parentValues }.LoadDataTemplate();
		}

		private sealed partial class gg {
			/// <summary>
			/// Ancestor objects searched in order for the HtmlLabelConverter resource; it must be
			/// non-null because the loop over it has no null check.
			/// </summary>
			internal object[] parentValues;

			/// <summary>
			/// Creates a fresh visual tree on every call. No item data is set here: every value
			/// arrives later through bindings and triggers once the cell gets its BindingContext.
			/// </summary>
			internal object LoadDataTemplate() {
				var cell = new ViewCell();
				// The whole cell content is turned 180 degrees, so it only reads upright inside a
				// container rotated the same way.
				var root = new StackLayout { Rotation = 180d };
				var row = new StackLayout { Orientation = StackOrientation.Horizontal };

				// Hidden by default and shown only for the Исходящая value, where it takes the
				// left side so the bubble sits on the right.
				var outgoingSpacer = new StackLayout { Margin = new Thickness(50, 10, 10, 0), IsVisible = false };
				outgoingSpacer.Triggers.Add(CreateTrigger(typeof(StackLayout), "ТипСообщения", "Исходящая",
					new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));
				row.Children.Add(outgoingSpacer);

				// Without a matching trigger the bubble keeps its black border and default
				// background and alignment.
				var bubble = new Frame {
					BorderColor = Color.Black,
					CornerRadius = 10f,
					Margin = new Thickness(20, 10, 10, 0),
					Padding = new Thickness(0, 0, 0, 3)
				};
				// Both incoming spellings, Входящий and Входящая, get the same green colour and
				// left alignment, so the two triggers must stay in step.
				bubble.Triggers.Add(CreateTrigger(typeof(Frame), "ТипСообщения", "Входящий",
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#d0ffd0") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start }));
				bubble.Triggers.Add(CreateTrigger(typeof(Frame), "ТипСообщения", "Входящая",
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#d0ffd0") },
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start }));
				bubble.Triggers.Add(CreateTrigger(typeof(Frame), "ТипСообщения", "",
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffd0") }));
				// EndAndExpand together with the visible left spacer pushes outgoing bubbles to
				// the right edge.
				bubble.Triggers.Add(CreateTrigger(typeof(Frame), "ТипСообщения", "Исходящая",
					new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.EndAndExpand },
					new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#ffffd0") }));

				var content = new StackLayout { Margin = new Thickness(0), Spacing = 0 };

				// A single picture
				var singlePicture = new AbsoluteLayout {
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Margin = new Thickness(0),
					WidthRequest = 244
				};
				singlePicture.SetBinding(VisualElement.IsVisibleProperty, "КартинкаОдна");
				var picture = new Image { Aspect = Aspect.AspectFill, WidthRequest = 244, HeightRequest = 220 };
				picture.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка1");
				// With PositionProportional, X and Y are fractions of the free space and width and
				// height are absolute. Here X=0 and Y=0 pin the image to the top left.
				AbsoluteLayout.SetLayoutBounds(picture, new Rectangle(0, 0, 244, 244));
				AbsoluteLayout.SetLayoutFlags(picture, AbsoluteLayoutFlags.PositionProportional);
				picture.SetBinding(Image.SourceProperty, "Картинка1.КартинкаЭлемента");
				singlePicture.Children.Add(picture);
				// The icon is centred horizontally: in a 244-wide parent, X = (244 − 64) × 0.5 =
				// 90.
				singlePicture.Children.Add(CreateVideoIcon(new Rectangle(0.5, 0.4, 64, 64), true, "ЕстьКартинка1", "КартинкаВидео1.КартинкаЭлемента"));
				singlePicture.Children.Add(CreateLoadingIndicator(new Rectangle(0.5, 0.4, 64, 64), "ИдетЗагрузка1"));
				content.Children.Add(singlePicture);

				// First pair of pictures
				var firstPair = new AbsoluteLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
				// This row appears once a second picture exists and then also redraws picture 1 at
				// half width on the left.
				firstPair.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка2");
				firstPair.Margin = new Thickness(0);
				firstPair.WidthRequest = 244;
				firstPair.HeightRequest = 180;
				// X=1 on the second picture gives (244 − 122) × 1 = 122, so the two 122-wide
				// images split the 244-wide row exactly.
				firstPair.Children.Add(CreatePicture(new Rectangle(0, 0, 122, 180), "ЕстьКартинка1", "Картинка1.КартинкаЭлемента0", 122, 180, new Thickness(0, 0, 1, 0)));
				// X=0.15 places the icon at (244 − 64) × 0.15 = 27 over the left half, and 0.85
				// places it at 153 over the right half.
				firstPair.Children.Add(CreateVideoIcon(new Rectangle(0.15, 0.4, 64, 64), true, "ЕстьКартинка1", "КартинкаВидео1.КартинкаЭлемента"));
				firstPair.Children.Add(CreateLoadingIndicator(new Rectangle(0.15, 0.4, 64, 64), "ИдетЗагрузка1"));
				firstPair.Children.Add(CreatePicture(new Rectangle(1, 0, 122, 180), "ЕстьКартинка2", "Картинка2.КартинкаЭлемента0", 122, 180, new Thickness(1, 0, 0, 0)));
				firstPair.Children.Add(CreateVideoIcon(new Rectangle(0.85, 0.4, 64, 64), false, "ЕстьКартинка2", "КартинкаВидео2.КартинкаЭлемента"));
				firstPair.Children.Add(CreateLoadingIndicator(new Rectangle(0.85, 0.4, 64, 64), "ИдетЗагрузка2"));
				content.Children.Add(firstPair);

				// Second pair of pictures
				var secondPair = new AbsoluteLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
				// Holds pictures 3 and 4 and is shown when a third picture exists. The top margin
				// of 1 leaves a thin gap under the first pair.
				secondPair.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка3");
				secondPair.Margin = new Thickness(0, 1, 0, 0);
				secondPair.WidthRequest = 244;
				secondPair.HeightRequest = 180;
				secondPair.Children.Add(CreatePicture(new Rectangle(0, 0, 122, 180), "ЕстьКартинка3", "Картинка3.КартинкаЭлемента0", 180, 220, new Thickness(0, 0, 1, 0)));
				secondPair.Children.Add(CreateVideoIcon(new Rectangle(0.15, 0.4, 64, 64), true, "ЕстьКартинка3", "КартинкаВидео3.КартинкаЭлемента"));
				secondPair.Children.Add(CreateLoadingIndicator(new Rectangle(0.15, 0.4, 64, 64), "ИдетЗагрузка3"));
				secondPair.Children.Add(CreatePicture(new Rectangle(1, 0, 122, 180), "ЕстьКартинка4", "Картинка4.КартинкаЭлемента0", 180, 220, new Thickness(1, 0, 0, 0)));
				secondPair.Children.Add(CreateVideoIcon(new Rectangle(0.85, 0.4, 64, 64), false, "ЕстьКартинка4", "КартинкаВидео4.КартинкаЭлемента"));
				secondPair.Children.Add(CreateLoadingIndicator(new Rectangle(0.85, 0.4, 64, 64), "ИдетЗагрузка4"));
				content.Children.Add(secondPair);

				// Date and author
				var info = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Fill };
				// Date at X=0. The author label at X=0.4 is placed at (W − 150) × 0.4 for an info
				// row of width W.
				info.Children.Add(CreateInfoLabel(new Rectangle(0, 0, 100, 20), "Дата"));
				info.Children.Add(CreateInfoLabel(new Rectangle(0.4, 0, 150, 20), "Автор"));
				content.Children.Add(info);

				// Message text
				object htmlConverter = null;
				// Takes the first ancestor resource dictionary that defines HtmlLabelConverter, so
				// a nearer ancestor wins over a farther one.
				foreach (var parent in parentValues) {
					if (parent is VisualElement element && element.Resources.TryGetValue("HtmlLabelConverter", out htmlConverter))
						break;
				}
				// Falls back to application-level resources only if no ancestor supplied the
				// converter.
				if (htmlConverter == null && Application.Current != null)
					Application.Current.Resources.TryGetValue("HtmlLabelConverter", out htmlConverter);

				var text = new Label { Padding = new Thickness(5, 0, 0, 0) };
				// If no converter was found, the cast yields null and Содержание is bound without
				// conversion.
				text.SetBinding(Label.FormattedTextProperty, new Binding("Содержание", converter: htmlConverter as IValueConverter));
				text.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
				text.TextColor = Color.Black;
				text.VerticalOptions = LayoutOptions.Center;
				text.WidthRequest = 240;
				// Hides the text label when Содержание is an empty string, so picture-only
				// messages show no blank line.
				text.Triggers.Add(CreateTrigger(typeof(Label), "Содержание", "",
					new Setter { Property = VisualElement.IsVisibleProperty, Value = false }));
				content.Children.Add(text);

				bubble.Content = content;
				row.Children.Add(bubble);

				// Visible for incoming items, where it fills the right side so the left-aligned
				// bubble stays on the left.
				var incomingSpacer = new StackLayout { Margin = new Thickness(50, 10, 10, 0), IsVisible = false };
				incomingSpacer.Triggers.Add(CreateTrigger(typeof(StackLayout), "ТипСообщения", "Входящий",
					new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));
				incomingSpacer.Triggers.Add(CreateTrigger(typeof(StackLayout), "ТипСообщения", "Входящая",
					new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));
				incomingSpacer.Triggers.Add(CreateTrigger(typeof(StackLayout), "ТипСообщения", "",
					new Setter { Property = VisualElement.IsVisibleProperty, Value = true }));
				row.Children.Add(incomingSpacer);

				root.Children.Add(row);
				// The rotated root, not the row, becomes the cell's view, so the rotation applies
				// to everything above.
				cell.View = root;
				return cell;
			}

			/// <summary>
			/// Binds the trigger to path and applies every given setter while the bound value
			/// equals value. Setters are added in the order passed.
			/// </summary>
			private static DataTrigger CreateTrigger(Type targetType, string path, string value, params Setter[] setters) {
				var trigger = new DataTrigger(targetType) { Binding = new Binding(path), Value = value };
				foreach (var setter in setters)
					trigger.Setters.Add(setter);
				return trigger;
			}

			/// <summary>
			/// Picture with a black background behind the bound source; visiblePath controls
			/// visibility and sourcePath supplies the image, with the size request and margin taken
			/// from the caller.
			/// </summary>
			private static Image CreatePicture(Rectangle bounds, string visiblePath, string sourcePath, double width, double height, Thickness margin) {
				var image = new Image();
				image.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
				AbsoluteLayout.SetLayoutBounds(image, bounds);
				AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.PositionProportional);
				image.BackgroundColor = Color.Black;
				image.SetBinding(Image.SourceProperty, sourcePath);
				image.WidthRequest = width;
				image.HeightRequest = height;
				image.Margin = margin;
				return image;
			}

			/// <summary>
			/// When stretch is false the icon requests 64×64. When it is true no size is requested
			/// and Aspect.Fill lets the image fill the 64×64 bounds.
			/// </summary>
			private static Image CreateVideoIcon(Rectangle bounds, bool stretch, string visiblePath, string sourcePath) {
				var image = new Image();
				AbsoluteLayout.SetLayoutBounds(image, bounds);
				if (!stretch) {
					image.WidthRequest = 64;
					image.HeightRequest = 64;
				}
				AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.PositionProportional);
				if (stretch)
					image.Aspect = Aspect.Fill;
				image.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
				image.SetBinding(Image.SourceProperty, sourcePath);
				image.Margin = new Thickness(1);
				return image;
			}

			/// <summary>
			/// Binding visibility and IsRunning to the same path means the spinner only animates
			/// while it is shown.
			/// </summary>
			private static ActivityIndicator CreateLoadingIndicator(Rectangle bounds, string loadingPath) {
				var indicator = new ActivityIndicator { Color = Color.Blue };
				AbsoluteLayout.SetLayoutBounds(indicator, bounds);
				AbsoluteLayout.SetLayoutFlags(indicator, AbsoluteLayoutFlags.PositionProportional);
				indicator.SetBinding(VisualElement.IsVisibleProperty, loadingPath);
				indicator.SetBinding(ActivityIndicator.IsRunningProperty, loadingPath);
				return indicator;
			}

			/// <summary>
			/// Small, centred caption text with bottom padding, bound to textPath.
			/// </summary>
			private static Label CreateInfoLabel(Rectangle bounds, string textPath) {
				var label = new Label();
				AbsoluteLayout.SetLayoutBounds(label, bounds);
				AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
				label.SetBinding(Label.TextProperty, textPath);
				label.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
				label.TextColor = Color.Black;
				label.HorizontalTextAlignment = TextAlignment.Center;
				label.VerticalTextAlignment = TextAlignment.Start;
				label.Padding = new Thickness(5, 0, 5, 5);
				return label;
			}
		}
	}
}
