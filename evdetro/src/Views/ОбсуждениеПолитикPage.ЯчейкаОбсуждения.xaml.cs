/*
 * Builds, in code, the view tree of one discussion list cell, so the page can use it as an item
 * template without XAML. СоздатьЯчейкуОбсуждения assembles a quoted base block, a single large
 * picture, two rows of picture pairs, an author line with status icons, the message text and a
 * refusal stamp. Every value and most visibility comes from string-path bindings, resolved against
 * the BindingContext the list gives the cell. The static helpers build the repeated pieces:
 * triggers, pictures, video icons, loading spinners and captions. НайтиКонвертер resolves the HTML
 * converter from resources while the cell is being built.
 */
using System;
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.Net.NetworkInformation;
using Шифрование0;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;

using evdetro;
using evdetro.Views;
using evdetro.ViewModels;
using evdetro.Services;

namespace evdetro.Views
{
	public partial class ОбсуждениеПолитикPage : ContentPage
	{
		/// <summary>
		/// Colour of the base block's author and text labels, which sit on a fixed LightGray
		/// background rather than the tile style.
		/// </summary>
		private static readonly Color ЦветТекстаОснования = Color.FromHex("#404040");
		/// <summary>
		/// Fully transparent colour (alpha 0), used so icon buttons and the refusal stamp do not
		/// cover the tile behind them.
		/// </summary>
		private static readonly Color Прозрачный = new Color(0d, 0d, 0d, 0d);

		/// <summary>
		/// Creates a fresh cell each time it is called; nothing is shared between cells except the
		/// two static colours, so each list item gets its own controls and bindings.
		/// </summary>
		private ViewCell СоздатьЯчейкуОбсуждения()
		{
			var ячейка = new ViewCell();
			// Appearing and Disappearing are wired to the page's handlers, so those handlers
			// receive every cell built here.
			ячейка.Appearing += ViewCell_Appearing;
			ячейка.Disappearing += ViewCell_Disappearing;

			// Rotation 180 draws the whole cell upside down; it reads correctly only when its
			// container is rotated the same way.
			var сетка = new Grid { Rotation = 180d, Padding = new Thickness(0d) };

			var рамка = new Frame
			{
				Margin = new Thickness(0d, 5d, 0d, 10d),
				Padding = new Thickness(0d),
				WidthRequest = 300d,
				VerticalOptions = LayoutOptions.Fill
			};
			Grid.SetRow(рамка, 0);
			// Border, background and corner radius all follow СтильПлитки of the bound item, so a
			// tile restyles itself when that object changes.
			рамка.SetBinding(Frame.BorderColorProperty, "СтильПлитки.ЦветРамки.Значение");
			рамка.SetBinding(VisualElement.BackgroundColorProperty, "СтильПлитки.ГрадиентФона.Цвет");
			рамка.SetBinding(Frame.CornerRadiusProperty, "СтильПлитки.Скругление");

			var содержимое = new StackLayout
			{
				Spacing = 0d,
				Padding = new Thickness(0d),
				Margin = new Thickness(0d, 0d, 0d, 0d)
			};

			// Основание сообщения
			var основание = new StackLayout
			{
				BackgroundColor = Color.LightGray,
				Margin = new Thickness(0d, 0d, 0d, 0d)
			};
			// Hides the whole base block while ИДОбъекта equals an empty string; when the value
			// changes the trigger lets go and the block shows again.
			основание.Triggers.Add(ТриггерВидимости(typeof(StackLayout), "ИДОбъекта", "", false));

			var авторОснования = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				TextColor = ЦветТекстаОснования,
				Padding = new Thickness(10d, 0d, 0d, 0d)
			};
			авторОснования.SetBinding(Label.TextProperty, "ОснованиеАвторТХТ");
			основание.Children.Add(авторОснования);

			var картинкиОснования = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Margin = new Thickness(1d),
				HeightRequest = 92d,
				WidthRequest = 244d,
				Padding = new Thickness(0d)
			};
			// All four base pictures share one visibility flag, ЕстьКартинкаОснование1, so they
			// appear or vanish together.
			картинкиОснования.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинкаОснование1");
			// With PositionProportional, x = (244 - 60) × proportion, so the four 60-wide pictures
			// land at 0, 46, 92 and 184 if the layout gets its requested 244 width.
			картинкиОснования.Children.Add(КартинкаОснования(0d, "КартинкаОснование1.КартинкаЭлемента0"));
			картинкиОснования.Children.Add(КартинкаОснования(0.25, "КартинкаОснование2.КартинкаЭлемента0"));
			картинкиОснования.Children.Add(КартинкаОснования(0.5, "КартинкаОснование3.КартинкаЭлемента0"));
			картинкиОснования.Children.Add(КартинкаОснования(1d, "КартинкаОснование4.КартинкаЭлемента0"));
			основание.Children.Add(картинкиОснования);

			var текстОснования = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				TextColor = ЦветТекстаОснования,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Start,
				Padding = new Thickness(5d, 0d, 5d, 5d),
				VerticalOptions = LayoutOptions.Start
			};
			текстОснования.SetBinding(Label.TextProperty, "ОснованиеСодержание");
			основание.Children.Add(текстОснования);
			содержимое.Children.Add(основание);

			// Одна картинка
			var однаКартинка = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0d),
				WidthRequest = 300d
			};
			// Single-picture block; it shows only when КартинкаОдна is true, and the pair rows
			// below have flags of their own.
			однаКартинка.SetBinding(VisualElement.IsVisibleProperty, "КартинкаОдна");

			var большаяКартинка = new Image
			{
				Aspect = Aspect.AspectFill,
				WidthRequest = 300d,
				HeightRequest = 220d,
				BackgroundColor = Color.Black
			};
			// Bounds size is in device units and only the position is proportional, so the picture
			// is laid out 300 by 244 at the top-left corner.
			AbsoluteLayout.SetLayoutBounds(большаяКартинка, new Rectangle(0d, 0d, 300d, 244d));
			AbsoluteLayout.SetLayoutFlags(большаяКартинка, AbsoluteLayoutFlags.PositionProportional);
			большаяКартинка.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка1");
			большаяКартинка.SetBinding(Image.SourceProperty, "Картинка1.КартинкаЭлемента");
			однаКартинка.Children.Add(большаяКартинка);

			var значокВидео = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1d) };
			// Proportional centre: x = (300 - 64) × 0.5 = 118, so the 64-unit video icon is
			// centred horizontally, 40% of the free height down.
			AbsoluteLayout.SetLayoutBounds(значокВидео, new Rectangle(0.5, 0.4, 64d, 64d));
			AbsoluteLayout.SetLayoutFlags(значокВидео, AbsoluteLayoutFlags.PositionProportional);
			значокВидео.SetBinding(VisualElement.IsVisibleProperty, "ЕстьКартинка1");
			значокВидео.SetBinding(Image.SourceProperty, "КартинкаВидео1.КартинкаЭлемента");
			однаКартинка.Children.Add(значокВидео);

			// The spinner shares the icon's bounds, so it is drawn over the same spot while
			// ИдетЗагрузка1 is true.
			однаКартинка.Children.Add(ИндикаторЗагрузки(new Rectangle(0.5, 0.4, 64d, 64d), "ИдетЗагрузка1"));
			содержимое.Children.Add(однаКартинка);

			// Картинки 1 и 2
			var перваяПара = ПараКартинок("ЕстьКартинка2");
			// In a 300-wide pair row, x 0 and x 1 place the two 150-wide pictures at 0 and 150;
			// the 1-unit inner margins leave a thin gap between them.
			перваяПара.Children.Add(КартинкаПары(0d, "ЕстьКартинка1", "Картинка1.КартинкаЭлемента0", new Thickness(0d, 0d, 1d, 0d)));
			// Icon x = (300 - 64) × 0.15 ≈ 35 here and × 0.85 ≈ 201 for the right picture, putting
			// each icon over its own picture.
			перваяПара.Children.Add(СтатусВидео(0.15, "ЕстьКартинка1", "Картинка1.СтатусВидео", false));
			перваяПара.Children.Add(ИндикаторЗагрузки(new Rectangle(0.15, 0.4, 64d, 64d), "Картинка1.ИдетЗагрузка"));
			перваяПара.Children.Add(КартинкаПары(1d, "ЕстьКартинка2", "Картинка2.КартинкаЭлемента0", new Thickness(1d, 0d, 0d, 0d)));
			перваяПара.Children.Add(СтатусВидео(0.85, "ЕстьКартинка2", "Картинка2.СтатусВидео", true));
			перваяПара.Children.Add(ИндикаторЗагрузки(new Rectangle(0.85, 0.4, 64d, 64d), "Картинка2.ИдетЗагрузка"));
			содержимое.Children.Add(перваяПара);

			// Картинки 3 и 4
			var втораяПара = ПараКартинок("ЕстьКартинка3");
			втораяПара.Children.Add(КартинкаПары(0d, "ЕстьКартинка3", "Картинка3.КартинкаЭлемента0", new Thickness(0d, 0d, 1d, 0d)));
			втораяПара.Children.Add(СтатусВидео(0.15, "ЕстьКартинка3", "Картинка3.СтатусВидео", false));
			втораяПара.Children.Add(ИндикаторЗагрузки(new Rectangle(0.15, 0.4, 64d, 64d), "Картинка3.ИдетЗагрузка"));
			втораяПара.Children.Add(КартинкаПары(1d, "ЕстьКартинка4", "Картинка4.КартинкаЭлемента0", new Thickness(1d, 0d, 0d, 0d)));
			втораяПара.Children.Add(СтатусВидео(0.85, "ЕстьКартинка4", "Картинка4.СтатусВидео", true));
			втораяПара.Children.Add(ИндикаторЗагрузки(new Rectangle(0.85, 0.4, 64d, 64d), "Картинка4.ИдетЗагрузка"));
			содержимое.Children.Add(втораяПара);

			// Дата, автор и значки
			var строкаАвтора = new AbsoluteLayout { HorizontalOptions = LayoutOptions.Fill };

			var дата = ПодписьПлитки(new Rectangle(0d, 0d, 105d, 20d), "Дата");
			строкаАвтора.Children.Add(дата);

			// Author caption sits at 48% of the free row width, between the date and the icons.
			var автор = ПодписьПлитки(new Rectangle(0.48, 0d, 150d, 20d), "Автор");
			строкаАвтора.Children.Add(автор);

			// Starts hidden, so it shows only when a trigger below sets it visible.
			var внимание = new ImageButton
			{
				HeightRequest = 20d,
				WidthRequest = 20d,
				BackgroundColor = Прозрачный,
				Margin = new Thickness(2d, 0d, 2d, 5d),
				IsVisible = false
			};
			AbsoluteLayout.SetLayoutBounds(внимание, new Rectangle(0.8, 0d, 25d, 25d));
			AbsoluteLayout.SetLayoutFlags(внимание, AbsoluteLayoutFlags.PositionProportional);
			внимание.SetBinding(ImageButton.SourceProperty, "СтильОбщий.Иконки.ВниманиеЦвет0.КартинкаЭлемента");
			// Shown while the moderation status is "0", but the next trigger hides it for
			// moderators, so both conditions act on the same IsVisible.
			внимание.Triggers.Add(ТриггерВидимости(typeof(ImageButton), "СтатусМодерацииЧисло", "0", true));
			внимание.Triggers.Add(ТриггерВидимости(typeof(ImageButton), "ЭтоМодератор", "true", false));
			строкаАвтора.Children.Add(внимание);

			var статусОбсуждения = new ImageButton
			{
				HeightRequest = 20d,
				WidthRequest = 20d,
				BackgroundColor = Прозрачный,
				Margin = new Thickness(2d, 0d, 2d, 5d)
			};
			AbsoluteLayout.SetLayoutBounds(статусОбсуждения, new Rectangle(0.9, 0d, 25d, 25d));
			AbsoluteLayout.SetLayoutFlags(статусОбсуждения, AbsoluteLayoutFlags.PositionProportional);
			статусОбсуждения.SetBinding(ImageButton.SourceProperty, "СтатусОбсуждениеКартинка.КартинкаЭлемента");
			// The discussion status icon is shown only to users for whom ЭтоИзбиратель is true.
			статусОбсуждения.SetBinding(VisualElement.IsVisibleProperty, "ЭтоИзбиратель");
			строкаАвтора.Children.Add(статусОбсуждения);

			// The negative top margin lifts the large Title-size envelope glyph back into the
			// 20-unit row.
			var конверт = new Label
			{
				Text = "✉",
				FontSize = Device.GetNamedSize(NamedSize.Title, typeof(Label)),
				Margin = new Thickness(0d, -12d, 5d, 0d)
			};
			AbsoluteLayout.SetLayoutBounds(конверт, new Rectangle(1d, 0d, 25d, 25d));
			AbsoluteLayout.SetLayoutFlags(конверт, AbsoluteLayoutFlags.PositionProportional);
			конверт.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
			строкаАвтора.Children.Add(конверт);
			содержимое.Children.Add(строкаАвтора);

			// Текст сообщения
			var текст = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				Padding = new Thickness(5d, 0d, 5d, 10d)
			};
			// The converter is looked up once, while the cell is built; if the key is found in
			// neither resource set, a null converter is passed and the binding applies no
			// conversion.
			текст.SetBinding(Label.FormattedTextProperty, new Binding("Содержание", converter: НайтиКонвертер("HtmlLabelConverter")));
			текст.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
			// An empty Содержание hides the label, so a message without text takes no space.
			текст.Triggers.Add(ТриггерВидимости(typeof(Label), "Содержание", "", false));
			содержимое.Children.Add(текст);

			рамка.Content = содержимое;
			// The frame goes into the grid first; the stamp added later to the same cell is drawn
			// over it.
			сетка.Children.Add(рамка);

			// Отметка об отказе в публикации
			var отказ = new Grid
			{
				Rotation = -10d,
				IsVisible = false,
				HeightRequest = 40d,
				WidthRequest = 250d,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center
			};
			// The tilted "refused" stamp appears only when the moderation status is "1".
			отказ.Triggers.Add(ТриггерВидимости(typeof(Grid), "СтатусМодерацииЧисло", "1", true));
			отказ.Children.Add(new Frame { BackgroundColor = Прозрачный, BorderColor = Color.Red });
			отказ.Children.Add(new Label
			{
				Text = "ОТКАЗАНО в ПУБЛИКАЦИИ",
				TextColor = Color.Red,
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = Прозрачный,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
			});
			сетка.Children.Add(отказ);

			ячейка.View = сетка;
			return ячейка;
		}

		/// <summary>
		/// Builds a trigger that sets IsVisible to видимость while the bound path equals значение;
		/// тип is the element type it will be attached to.
		/// </summary>
		private static DataTrigger ТриггерВидимости(Type тип, string путь, string значение, bool видимость)
		{
			var триггер = new DataTrigger(тип) { Binding = new Binding(путь), Value = значение };
			триггер.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = видимость });
			return триггер;
		}

		/// <summary>
		/// Makes one 60 by 90 base picture whose x is a proportion of the free width and whose
		/// source comes from путь.
		/// </summary>
		private static Image КартинкаОснования(double x, string путь)
		{
			var картинка = new Image { Margin = new Thickness(1d) };
			AbsoluteLayout.SetLayoutBounds(картинка, new Rectangle(x, 0d, 60d, 90d));
			AbsoluteLayout.SetLayoutFlags(картинка, AbsoluteLayoutFlags.PositionProportional);
			картинка.SetBinding(Image.SourceProperty, путь);
			return картинка;
		}

		/// <summary>
		/// Makes a 300 by 154 row for two 150-unit pictures, visible only while путьВидимости is
		/// true.
		/// </summary>
		private static AbsoluteLayout ПараКартинок(string путьВидимости)
		{
			var слой = new AbsoluteLayout
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0d),
				HeightRequest = 154d,
				WidthRequest = 300d
			};
			слой.SetBinding(VisualElement.IsVisibleProperty, путьВидимости);
			return слой;
		}

		private static Image КартинкаПары(double x, string путьВидимости, string путьКартинки, Thickness отступ)
		{
			var картинка = new Image
			{
				Aspect = Aspect.AspectFill,
				BackgroundColor = Color.Black,
				WidthRequest = 150d,
				HeightRequest = 150d,
				Margin = отступ
			};
			AbsoluteLayout.SetLayoutBounds(картинка, new Rectangle(x, 0d, 150d, 150d));
			AbsoluteLayout.SetLayoutFlags(картинка, AbsoluteLayoutFlags.PositionProportional);
			картинка.SetBinding(VisualElement.IsVisibleProperty, путьВидимости);
			картинка.SetBinding(Image.SourceProperty, путьКартинки);
			return картинка;
		}

		/// <summary>
		/// When заданРазмер is true the icon asks for 64 by 64; otherwise it only stretches its
		/// image with Aspect.Fill inside the same 64 by 64 bounds.
		/// </summary>
		private static Image СтатусВидео(double x, string путьВидимости, string путьКартинки, bool заданРазмер)
		{
			var картинка = new Image { Margin = new Thickness(1d) };
			if (заданРазмер)
			{
				картинка.WidthRequest = 64d;
				картинка.HeightRequest = 64d;
			}
			else
			{
				картинка.Aspect = Aspect.Fill;
			}
			AbsoluteLayout.SetLayoutBounds(картинка, new Rectangle(x, 0.4, 64d, 64d));
			AbsoluteLayout.SetLayoutFlags(картинка, AbsoluteLayoutFlags.PositionProportional);
			картинка.SetBinding(VisualElement.IsVisibleProperty, путьВидимости);
			картинка.SetBinding(Image.SourceProperty, путьКартинки);
			return картинка;
		}

		/// <summary>
		/// Visibility and running state use the same path, so the spinner turns only while it is
		/// shown.
		/// </summary>
		private static ActivityIndicator ИндикаторЗагрузки(Rectangle границы, string путь)
		{
			var индикатор = new ActivityIndicator { Color = Color.Blue };
			AbsoluteLayout.SetLayoutBounds(индикатор, границы);
			AbsoluteLayout.SetLayoutFlags(индикатор, AbsoluteLayoutFlags.PositionProportional);
			индикатор.SetBinding(VisualElement.IsVisibleProperty, путь);
			индикатор.SetBinding(ActivityIndicator.IsRunningProperty, путь);
			return индикатор;
		}

		/// <summary>
		/// Makes a small centred caption whose text comes from путь and whose colour follows the
		/// tile text style.
		/// </summary>
		private static Label ПодписьПлитки(Rectangle границы, string путь)
		{
			var подпись = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Start,
				Padding = new Thickness(5d, 0d, 5d, 5d)
			};
			AbsoluteLayout.SetLayoutBounds(подпись, границы);
			AbsoluteLayout.SetLayoutFlags(подпись, AbsoluteLayoutFlags.PositionProportional);
			подпись.SetBinding(Label.TextProperty, путь);
			подпись.SetBinding(Label.TextColorProperty, "СтильПлитки.Текст.Цвет.Значение");
			return подпись;
		}

		/// <summary>
		/// Checks the page's resources first, then the application's; a value stored under the key
		/// that is not a converter also gives null.
		/// </summary>
		private IValueConverter НайтиКонвертер(string ключ)
		{
			if (Resources != null && Resources.TryGetValue(ключ, out var значение))
				return значение as IValueConverter;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(ключ, out значение))
				return значение as IValueConverter;
			return null;
		}
	}
}
