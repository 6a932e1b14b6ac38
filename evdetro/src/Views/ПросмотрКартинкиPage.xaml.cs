/*
 * Shows a Картинка by giving it to both the view model and the PIN element, and reruns PIN's
 * handling whenever IMG changes size.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using evdetro.Data;
using evdetro.ViewModels;

namespace evdetro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ПросмотрКартинкиPage : ContentPage
    {
        public ПросмотрКартинкиPage()
        {
            InitializeComponent();
            IMG.SizeChanged += new System.EventHandler(IMG_SizeChanged);
        }

        public ПросмотрКартинкиPage(Картинка фл)
        {
            InitializeComponent();
            (this.BindingContext as ПросмотрКартинкиViewModel).Картинка0 = фл;
            // PIN gets the same picture object that the view model holds as Картинка0.
            PIN.ФайлСсылка = фл;
            IMG.SizeChanged += new System.EventHandler(IMG_SizeChanged);

        }


        /// <summary>
        /// Runs on every size change of IMG, so PIN's handling follows each new layout.
        /// </summary>
        private void IMG_SizeChanged(object sender, EventArgs e)
        {
            PIN.ОбработкаДейстия();
        }

        protected override bool OnBackButtonPressed()
        {
            (this.BindingContext as ПросмотрКартинкиViewModel).Выход();
            // Returning true cancels the default back navigation, so leaving the page goes through
            // Выход.
            return true;
        }

    }
}
