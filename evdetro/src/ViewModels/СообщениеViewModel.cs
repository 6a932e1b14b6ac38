/*
 * Backs a message page whose Выход sets StartViewModel.СчетчикПотока to 1000 and then closes the
 * modal page without animation; its style is the shared Стиль.СтильСервиса.
 */
using KlientDB;
using Xamarin.Forms;
using evdetro.Data;
using evdetro.Models;
using evdetro.Services;
using Шифрование0;

namespace evdetro.ViewModels
{
    public class СообщениеViewModel : BaseViewModelОбъект
    {
        public Стиль СтильДанные
        {
            get
            {
                return (Стиль.СтильСервиса);
            }
        }
        public СообщениеViewModel()
        {
        }

        public void Выход()
        {
            StartViewModel.СчетчикПотока = 1000;
            Navigation.PopModalAsync(false);
        }
    }
}
