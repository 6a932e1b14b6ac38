/*
 * Defines a toolkit popup with build-time compiled XAML that sizes itself to StartPage.БазовоеОкно
 * when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evdetro.Models;
using KlientDB;
using SaleDB;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class СтатистикаPopup : Xamarin.CommunityToolkit.UI.Views.Popup
    {
		public СтатистикаPopup ()
		{
			InitializeComponent ();
            // Width and Height are read once here, so later changes to StartPage.БазовоеОкно do
            // not resize an already-created popup.
            Size = new Size(StartPage.БазовоеОкно.Width, StartPage.БазовоеОкно.Height);
        }
    }
}
