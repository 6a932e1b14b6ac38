#pragma warning disable 1591

namespace evdetro.Droid {
    
    
    /// <summary>
    ///  Resource aplikaci 
    ///  Automaticky generovaná trída, která nemůže být upravována
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "13.2.1.111")]
    public partial class Resource {

        public partial class Style {

            static Style() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }

            private Style() {
            }
        }
    }
}
