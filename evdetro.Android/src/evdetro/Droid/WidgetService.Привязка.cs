using Android.Content;
using Android.OS;

namespace evdetro.Droid
{
    public partial class WidgetService
    {
        /// <summary>
        /// Служба только запускается, к ней не привязываются
        /// </summary>
        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}
