/*
 * Popup that marks its view model as being in modal-window mode when created and closes when its
 * button is tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using evdetro;
using Шифрование0;
using SaleDB;
using KlientDB;
using evdetro.ViewModels;

namespace evdetro.CaldeLin.НастройкиГлавнойСтраницы
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class НастройкаГлавнойСтраницыPOP : Popup
    {
        public НастройкаГлавнойСтраницыPOP()
        {
            InitializeComponent();
            (BindingContext as BaseViewModel).РежимМодальноеОкно = true;
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            // This string becomes the popup's result, returned to any caller awaiting it.
            this.Dismiss("Close button tapped");
        }
    }
}
