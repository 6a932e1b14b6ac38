/*
 * Backs the item list page. LoadItemsCommand refills Items from DataStore, and selecting or
 * tapping an item navigates to ItemDetailPage with the item's Id as a query parameter.
 * AddItemCommand opens NewItemPage.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using Xamarin.Forms;

using evdetro.Models;
using evdetro.Views;

namespace evdetro.ViewModels
{
    public class ItemsViewModel : BaseViewModel
    {
        private Item _selectedItem;

        public ObservableCollection<Item> Items { get; }
        public Command LoadItemsCommand { get; }
        public Command AddItemCommand { get; }
        public Command<Item> ItemTapped { get; }

        public ItemsViewModel()
        {
            Title = "Browse";
            Items = new ObservableCollection<Item>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());

            ItemTapped = new Command<Item>(OnItemSelected);

            AddItemCommand = new Command(OnAddItem);
        }

        /// <summary>
        /// Items is cleared before the store is awaited, so the list stays empty while loading. Any
        /// exception goes to debug output, and IsBusy is reset in finally either way.
        /// </summary>
        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;

            try
            {
                Items.Clear();
                var items = await DataStore.GetItemsAsync(true);
                foreach (var item in items)
                {
                    Items.Add(item);
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Clearing SelectedItem calls OnItemSelected(null), which returns at once, so the same
        /// item can be selected again after coming back.
        /// </summary>
        public void OnAppearing()
        {
            IsBusy = true;
            SelectedItem = null;
        }

        /// <summary>
        /// Setting a non-null item navigates immediately, through the same method that ItemTapped
        /// calls.
        /// </summary>
        public Item SelectedItem
        {
            get => _selectedItem;
            set
            {
                SetProperty(ref _selectedItem, value);
                OnItemSelected(value);
            }
        }

        private async void OnAddItem(object obj)
        {
            await Shell.Current.GoToAsync(nameof(NewItemPage));
        }

        /// <summary>
        /// For an item with Id 7, the route is 'ItemDetailPage?ItemId=7', which ItemDetailViewModel
        /// receives through its QueryProperty.
        /// </summary>
        async void OnItemSelected(Item item)
        {
            if (item == null)
                return;

            // This will push the ItemDetailPage onto the navigation stack
            await Shell.Current.GoToAsync($"{nameof(ItemDetailPage)}?{nameof(ItemDetailViewModel.ItemId)}={item.Id}");
        }
    }
}
