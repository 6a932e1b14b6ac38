/*
 * Builds a page of tappable rows for articles, partners and events, each row running a command on
 * the ShopViewModul that serves as BindingContext. The constructor registers ОбновитьЭлементы as
 * the view model's refresh callback and, if partner data is already present, builds the rows at
 * once. ОбновитьЭлементы walks each list that is not null and passes every item to ДобавитьМеню,
 * which appends an optional divider and then a row with an icon and a name to the given container.
 * The back button first goes to Выход, then climbs a level, unless viewing mode is on.
 */
using KlientDB;

using evdetro.ViewModels;

using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Шифрование0;
using Xamarin.Forms.Shapes;
using evdetro.Data;
using evdetro.Мероприятия.Data;
using Xamarin.CommunityToolkit.Effects;
using System.Windows.Input;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShopPage : ContentPage
    {


        public ShopPage()
        {
            // InitializeComponent runs first because the lock below uses BindingContext as its
            // monitor, and lock throws on a null value.
            InitializeComponent();
            // The view model's requests may have answered already: the tiles are then built here.
            lock (BindingContext)
            {
                (BindingContext as ShopViewModul).ОбновитьЭлементы = new Событие(ОбновитьЭлементы);
                // Only the partner list is tested here; ОбновитьЭлементы itself skips any list
                // that is still null, and it ignores both string arguments.
                if ((BindingContext as ShopViewModul).СписокПартнеров != null) ОбновитьЭлементы("", "");
            }
        }



        /// <summary>
        /// Returning true consumes the press, while false leaves it to the default back handling.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // While СтраницаМеню is non-empty, the press goes to Выход and stops there.
            if ((BindingContext as ShopViewModul).СтраницаМеню != "")
            {
                (BindingContext as ShopViewModul).Выход();
                return true;
            }
            // In РежимПросмотра the default back behaviour runs instead of НаУровеньВыше.
            if ((BindingContext as ShopViewModul).РежимПросмотра)
            {
                return false;
            }
            (BindingContext as ShopViewModul).НаУровеньВыше();
            return true;
        }

        /// <summary>
        /// Fades the tapped layout out and back in, about 900 ms in all (200 + 250 + 200 + 250).
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var stack = sender as StackLayout;
            await Task.Delay(200);
            await stack.FadeTo(0, 250);
            await Task.Delay(200);
            await stack.FadeTo(1, 250);
        }
        /// <summary>
        /// Rows are only appended: children already in Statii, partneri or meropriyatia are not
        /// removed first.
        /// </summary>
        public void ОбновитьЭлементы(string данные, string ошибка)
        {
            if ((BindingContext as ShopViewModul).СписокСтатей != null)
            {
                foreach (Статьи c in (BindingContext as ShopViewModul).СписокСтатей)
                {
                    ДобавитьМеню(c, (BindingContext as ShopViewModul).OnМенюСтатья, Statii, (BindingContext as ShopViewModul).СтильДанные.Иконки.ЗвездаЦвет.КартинкаЭлемента);
                }
            }
            if ((BindingContext as ShopViewModul).СписокПартнеров != null)
            {
                // The flag is false for the first partner only, so dividers fall between partner
                // rows: three partners give three rows and two dividers. Articles and events keep
                // the default true, so each of their rows, the first included, gets a divider.
                bool ЕстьРазделитель = false;
                foreach (Партнеры c in (BindingContext as ShopViewModul).СписокПартнеров)
                {
                    ДобавитьМеню(c, (BindingContext as ShopViewModul).OnМенюПартнеры, partneri, (BindingContext as ShopViewModul).СтильДанные.Иконки.ПользователиЦвет.КартинкаЭлемента, ЕстьРазделитель);
                    ЕстьРазделитель = true;
                }
                // ЕстьПартнеры is set only for a non-empty list and is never set back to false
                // here.
                if ((BindingContext as ShopViewModul).СписокПартнеров.Count != 0)
                {
                    (BindingContext as ShopViewModul).ЕстьПартнеры = true;
                }

            }
            if ((BindingContext as ShopViewModul).СписокМероприятий != null)
            {
                foreach (evdetro.Мероприятия.Data.Мероприятия c in (BindingContext as ShopViewModul).СписокМероприятий)
                {
                    ДобавитьМеню(c, (BindingContext as ShopViewModul).OnМенюМероприятие, meropriyatia, (BindingContext as ShopViewModul).СтильДанные.Иконки.МероприятияЦвет.КартинкаЭлемента);
                }

            }
        }
        public void ДобавитьМеню(object Объект, ICommand команда, StackLayout контейнер, ImageSource image, bool ЕстьРазделитель = true)
        {
            if (ЕстьРазделитель)
            {
                BoxView box = new BoxView();
                // The divider is a 1-unit line in the back-button text colour, inset by 5 on each
                // side.
                box.BackgroundColor = (BindingContext as ShopViewModul).СтильДанные.КнопкаНазад.Текст.Цвет.Значение;
                box.HeightRequest = 1;
                box.Margin = new Thickness(5, 0, 5, 0);
                контейнер.Children.Add(box);
            }
            StackLayout СтекслойПриложенияСтатью = new StackLayout();
            СтекслойПриложенияСтатью.HeightRequest = 40;

            СтекслойПриложенияСтатью.Orientation = StackOrientation.Horizontal;


            TouchEffect.SetAnimationDuration(СтекслойПриложенияСтатью, 250);
            TouchEffect.SetPulseCount(СтекслойПриложенияСтатью, 2);
            TouchEffect.SetNativeAnimation(СтекслойПриложенияСтатью, true);
            TouchEffect.SetNormalBackgroundColor(СтекслойПриложенияСтатью, new Color(0, 0, 0, 0));
            TouchEffect.SetPressedBackgroundColor(СтекслойПриложенияСтатью, new Color(0, 0, 0, 224));
            // A tap runs команда with the item itself as its parameter, so the view model learns
            // which entry was chosen.
            TouchEffect.SetCommand(СтекслойПриложенияСтатью, команда);
            TouchEffect.SetCommandParameter(СтекслойПриложенияСтатью, Объект);





            Image image2 = new Image();
            image2.Source = image;
            image2.WidthRequest = 25;
            image2.HeightRequest = 25;
            image2.Margin = new Thickness(10, 0, 0, 0);


            СтекслойПриложенияСтатью.Children.Add(image2);
            Label НаименованиеСтатьи = new Label();
            // Объект is read as Справочник; any other type yields null here and the property
            // access throws.
            НаименованиеСтатьи.Text = (Объект as Справочник).НаименованиеПолное;
            НаименованиеСтатьи.TextColor = (BindingContext as ShopViewModul).СтильДанные.КнопкаНазад.Текст.Цвет.Значение;
            // Colour, weight and case of the name follow the back-button text style.
            НаименованиеСтатьи.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            НаименованиеСтатьи.FontAttributes = (BindingContext as ShopViewModul).СтильДанные.КнопкаНазад.Текст.Написание;
            НаименованиеСтатьи.TextTransform = (BindingContext as ShopViewModul).СтильДанные.КнопкаНазад.Текст.СтильТекста;
            НаименованиеСтатьи.HorizontalOptions = LayoutOptions.Start;
            НаименованиеСтатьи.VerticalOptions = LayoutOptions.Center;
            НаименованиеСтатьи.Margin = new Thickness(10, 0, 0, 0);

            СтекслойПриложенияСтатью.Children.Add(НаименованиеСтатьи);

            контейнер.Children.Add(СтекслойПриложенияСтатью);

        }

        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {


        }
    }
}
