/*
 * Builds three Xamarin.Forms item templates that show an item's КартинкаЭлемента image at
 * different sizes: a 40-high thumbnail, an 80-high image with overlay buttons, and a 400-wide full
 * view. Each nested class holds the page in root and, on every LoadDataTemplate call, asks the
 * matching factory for a new template and creates fresh content from it.
 */
using Xamarin.Forms;

namespace evdetro.Views
{
  public partial class ОбсуждениеPage : ContentPage
  {
    private ContentPage Page;
    private ListView customListViewПр;

    /// <summary>
    /// root must be set before LoadDataTemplate runs, or the call throws NullReferenceException.
    /// </summary>
    private sealed class BasisImageTemplate
    {
      internal object[] parentValues;
      internal ОбсуждениеPage root;

      internal object LoadDataTemplate() => root.CreateThumbnailTemplate().CreateContent();
    }

    private sealed class AttachmentImageTemplate
    {
      internal object[] parentValues;
      internal ОбсуждениеPage root;

      internal object LoadDataTemplate() => root.CreateSelectableImageTemplate().CreateContent();
    }

    private sealed class ViewerImageTemplate
    {
      internal object[] parentValues;
      internal ОбсуждениеPage root;

      internal object LoadDataTemplate() => root.CreateFullImageTemplate().CreateContent();
    }

    /// <summary>
    /// Alpha 64 out of 255 is about 25% opaque black, so the image stays visible under the overlay
    /// buttons.
    /// </summary>
    private static readonly Color ButtonShade = Color.FromRgba(0, 0, 0, 64);

    private DataTemplate CreateThumbnailTemplate()
    {
      return new DataTemplate(() =>
      {
        Grid grid = new Grid
        {
          Padding = new Thickness(3.0, 0.0, 3.0, 0.0),
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center
        };
        Image image = new Image
        {
          Aspect = Aspect.AspectFit,
          HeightRequest = 40.0
        };
        // The path is resolved against each item's BindingContext, so every item needs a
        // КартинкаЭлемента property.
        image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
        grid.Children.Add(image);
        return grid;
      });
    }

    private DataTemplate CreateSelectableImageTemplate()
    {
      return new DataTemplate(() =>
      {
        Grid grid = new Grid
        {
          Padding = new Thickness(3.0, 0.0, 3.0, 0.0),
          HorizontalOptions = LayoutOptions.Center,
          VerticalOptions = LayoutOptions.Center
        };

        Image image = new Image
        {
          Aspect = Aspect.AspectFit,
          HeightRequest = 80.0
        };
        image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
        grid.Children.Add(image);

        ImageButton viewButton = new ImageButton
        {
          BackgroundColor = ButtonShade
        };
        viewButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.НайтиЦвет.КартинкаЭлемента");
        // Because source is this, the page, the command comes from the page's BindingContext
        // rather than the item's. CommandParameter then tells OnМеню which action was chosen.
        viewButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
        viewButton.CommandParameter = "Просмотр";
        // Both buttons appear only while the item's Выделен is true.
        viewButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
        // Fill stretches the view button over the whole cell. Grid stacks children in the order
        // they are added, so this button sits above the image and catches taps on it.
        viewButton.VerticalOptions = LayoutOptions.Fill;
        viewButton.HorizontalOptions = LayoutOptions.Fill;
        grid.Children.Add(viewButton);

        ImageButton deleteButton = new ImageButton
        {
          BackgroundColor = ButtonShade,
          WidthRequest = 25.0,
          HeightRequest = 25.0
        };
        deleteButton.SetBinding(ImageButton.SourceProperty, "Стиль.Иконки.УдалитьЦвет2.КартинкаЭлемента");
        deleteButton.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OnМеню", source: this));
        deleteButton.CommandParameter = "Удалить";
        deleteButton.SetBinding(VisualElement.IsVisibleProperty, "Выделен");
        // Start and End pin the 25 by 25 delete button to the top-right corner. Being added last,
        // it lies above the view button.
        deleteButton.VerticalOptions = LayoutOptions.Start;
        deleteButton.HorizontalOptions = LayoutOptions.End;
        grid.Children.Add(deleteButton);

        return grid;
      });
    }

    private DataTemplate CreateFullImageTemplate()
    {
      return new DataTemplate(() =>
      {
        StackLayout stackLayout = new StackLayout
        {
          VerticalOptions = LayoutOptions.CenterAndExpand,
          WidthRequest = 400.0
        };
        Image image = new Image();
        image.SetBinding(Image.SourceProperty, "КартинкаЭлемента");
        image.Margin = new Thickness(50.0, 0.0, 50.0, 0.0);
        image.WidthRequest = 400.0;
        // AspectFill crops the picture to fill the 400-wide area, unlike the AspectFit
        // letterboxing in the other two templates.
        image.Aspect = Aspect.AspectFill;
        image.VerticalOptions = LayoutOptions.CenterAndExpand;
        stackLayout.Children.Add(image);
        return stackLayout;
      });
    }
  }
}
