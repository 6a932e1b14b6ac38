/*
 * Shows one item's text and description, loaded when Shell navigation supplies an ItemId query
 * value.
 */
using Xamarin.Forms;
using System;
using evdetro.Models;

namespace evdetro.ViewModels
{
    /// <summary>
    /// Routes the ItemId query parameter to the ItemId property, whose setter starts the load.
    /// </summary>
    [QueryProperty(nameof(ItemId), nameof(ItemId))]
    public class ItemDetailViewModel : BaseViewModel
    {
        string itemId;
        public string Id { get; set; }

        string text;
        public string Text
        {
            get => text;
            set => SetProperty(ref text, value);
        }

        string description;
        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public string ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
                LoadItemId(value);
            }
        }

        /// <summary>
        /// Because this is async void, the setter does not wait for it. On success, Id, Text and
        /// Description are replaced; if the lookup throws, the exception is caught and the fields
        /// keep their previous values.
        /// </summary>
        public async void LoadItemId(string itemId)
        {
            try
            {
                var item = await DataStore.GetItemAsync(itemId);
                Id = item.Id;
                Text = item.Text;
                Description = item.Description;
            }
            catch (Exception)
            {
            }
        }
    }
}
