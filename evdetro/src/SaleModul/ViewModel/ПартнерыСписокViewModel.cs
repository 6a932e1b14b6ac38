/*
 * Partner list view model. The constructor marks the model busy and runs ОбновитьДанные in a
 * Task.Run task, so construction does not wait for the data. Ordinary users open
 * ПартнерыКарточкаИзбирательPage as the card, and admins open ПартнерыКарточкаPage through the
 * Partner alias.
 */
using evdetro.Data;
using evdetro.SaleModul.View;
using evdetro.ViewModels;
using System.Threading.Tasks;
using Partner = evdetro.SaleModul.View.ПартнерыКарточкаPage;
namespace evdetro.SaleModul.ViewModel
{
    public class ПартнерыСписокViewModel : BaseViewModelСписок0<Партнеры>
    {
        public System.Threading.Thread ОбновлениеДанные;
        public ПартнерыСписокViewModel()
        {
            IsBusy = true;
            Task.Run(() =>
            {
                ОбновитьДанные();

            });

        }
        public override Xamarin.Forms.ContentPage ПолучитьФормуКарточки()
        {
            return new ПартнерыКарточкаИзбирательPage();
          
        }
        public override Xamarin.Forms.ContentPage ПолучитьФормуКарточкиАдмин()
        {
            return new Partner();
        }
    }
}
