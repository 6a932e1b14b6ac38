/*
 * A Xamarin.Forms view that lists a document's lines in the list named lst and, outside edit mode,
 * shows a tapped line's picture. Setting ItemSource, in code or through a binding, fills the list
 * from the document's Строки. A binding that clears SelectItem also clears the list's selection.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using evdetro.Data;
using evdetro.ViewModels;

namespace evdetro.CaldeLin.ViewDoc
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ViewDoc : ContentView
	{
		/// <summary>
		/// The change callback routes binding updates through the ItemSource setter, so the list is
		/// refilled from the new document.
		/// </summary>
		public static readonly BindableProperty ItemSourceProperty = BindableProperty.Create(nameof(ItemSource), typeof(ДокументПросмотр), typeof(ViewDoc), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(SetItemCollectionProperty));
		public static readonly BindableProperty RegimProperty = BindableProperty.Create(nameof(RegimEdit), typeof(bool), typeof(ViewDoc), false, BindingMode.TwoWay, null, null, null, null, null);
		public static readonly BindableProperty SelectItemProperty = BindableProperty.Create(nameof(SelectItem), typeof(ДокументСтрока), typeof(ViewDoc), null, BindingMode.TwoWay, null, new BindableProperty.BindingPropertyChangedDelegate(SetItemProperty), null, null, null);
		public bool RegimEdit
		{
			get
			{
				return (bool)GetValue(RegimProperty);
			}
			set
			{
				SetValue(RegimProperty, value);
			}
		}

		public ДокументСтрока SelectItem
		{
			get
			{
				return (ДокументСтрока)GetValue(SelectItemProperty);
			}
			set
			{
				SetValue(SelectItemProperty, value);
			}
		}
		public ДокументПросмотр ItemSource
		{
			get 
			{
				// Each read also reassigns lst.ItemsSource from the stored document; a null value
				// leaves the list as it was.
				if ((ДокументПросмотр)GetValue(ItemSourceProperty) != null)
				{
					lst.ItemsSource = ((ДокументПросмотр)GetValue(ItemSourceProperty)).Строки;
				}
				return (ДокументПросмотр)GetValue(ItemSourceProperty); 
			}
			set
			{
				SetValue(ItemSourceProperty, value);
				// Assigning null keeps the previous lines in the list.
				if (value != null)
				{
					lst.ItemsSource = ItemSource.Строки;
				}
			}
		}

		private Data.Картинка текущаяКартинка;

		public Data.Картинка ТекущаяКартинка
		{
			get { return текущаяКартинка; }
			set
			{
				текущаяКартинка = value;
			}
		}

		static void SetItemProperty(BindableObject bindable, object oldValue, object newValue)
		{
			// Only a change from an item to null clears the list's selection; a new non-null item
			// does not select anything in the list.
			if (newValue == null && oldValue != null)
			{
				(bindable as ViewDoc).lst.SelectedItem = null;
			}
		}

		void Lst_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// In edit mode a tap does nothing here and the selection stays.
			if (!RegimEdit)
			{
				if (e.SelectedItem != null)
				{
					КартинкаViewModel.ПоказатьКартинку((e.SelectedItem as Data.ДокументСтрока).Картинка, false);
					// Clearing the selection lets the same line be tapped again; the resulting
					// null selection event is skipped by the check above.
					lst.SelectedItem = null;
				}
			}
		}

		static void SetItemCollectionProperty(BindableObject bindable, object oldValue, object newValue)
		{
			(bindable as ViewDoc).ItemSource = newValue as ДокументПросмотр;
		}


		public ViewDoc()
		{
			InitializeComponent();
			// lst exists only after InitializeComponent, so the handler is attached afterwards.
			lst.ItemSelected += Lst_ItemSelected;
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
