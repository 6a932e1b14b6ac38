/*
 * A page that passes itself and a selection-mode flag to its view model, builds its list's item
 * template, and hands the back button to the view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace evdetro.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class СписокПользователейPage : ContentPage
  {
    public СписокПользователейPage(bool РежимВыбора = false)
    {
      InitializeComponent();
      (BindingContext as ViewModels.СписокПользователейViewModel).Форма = this;
      (BindingContext as ViewModels.СписокПользователейViewModel).РежимВыбора = РежимВыбора;
      customListView.ItemTemplate = CreateItemTemplate();
    }

    protected override bool OnBackButtonPressed()
    {
      (BindingContext as ViewModels.СписокПользователейViewModel).Выход();
      // Returning true marks the press as handled, so Xamarin.Forms does not pop the page itself.
      return true;
    }
  }
}
