/*
 * Adds nothing to BindableObject beyond a public parameterless constructor.
 */
using Xamarin.Forms;

namespace evdetro.ViewModels
{
    public class BaseComponent : BindableObject
    {
        public BaseComponent() { }
    }
}
