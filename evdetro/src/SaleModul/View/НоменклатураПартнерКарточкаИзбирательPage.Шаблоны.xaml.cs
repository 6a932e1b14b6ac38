namespace evdetro.SaleModul.View {
    using Xamarin.Forms;
    
    
    public partial class НоменклатураПартнерКарточкаИзбирательPage {
        
        private static DataTemplate CreateКартинкаЭлементаTemplate() {
            return new DataTemplate(() => {
                Grid grid = new Grid();
                grid.WidthRequest = 120;
                grid.HeightRequest = 180;
                grid.Margin = new Thickness(1, 0, 1, 0);
                Image image = new Image();
                image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
                image.Aspect = Aspect.AspectFit;
                image.WidthRequest = 120;
                image.HeightRequest = 180;
                grid.Children.Add(image);
                return grid;
            });
        }
    }
}
