#pragma warning disable 1591

namespace evdetro.Droid {
    
    
    /// <summary>
    ///  Resource aplikaci 
    ///  Automaticky generovaná trída, která nemůže být upravována
    /// </summary>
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
