namespace evdetro.SaleModul.View
{
  using evdetro;
  using evdetro.SaleModul.Data;
  using evdetro.SaleModul.ViewModel;
  using evdetro.ViewModels;
  using Xamarin.Forms;
  using Xamarin.Forms.Xaml;

  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ЗаявкаPage : ContentPage
  {
    public ЗаявкаPage()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// The XAML creates the view model as BindingContext, so it must be filled after
    /// InitializeComponent.
    /// </summary>
    public ЗаявкаPage(Заявки заявка, ЖурналЗаявокViewModel журнал)
    {
      this.InitializeComponent();
      (this.BindingContext as ЗаявкаViewModel).Заполнить(заявка, журнал);
    }

    protected override bool OnBackButtonPressed()
    {
      (this.BindingContext as ЗаявкаViewModel).OnClicClose.Execute(null);
      // Returning true stops the platform's default back navigation, so leaving the page is
      // handled only by the view model's close, as the «Закрыть» button does.
      return true;
    }
  }
}
