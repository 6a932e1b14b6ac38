/*
 * Manifest-registered, exported receiver for screen off, screen on and user-present broadcasts;
 * OnReceive takes no action.
 */
using Android.App;
using Android.Content;

namespace evdetro.Droid
{
    [BroadcastReceiver(Enabled = true, Exported = true)]
    [IntentFilter(new string[]{Intent.ActionScreenOff, Intent.ActionScreenOn, Intent.ActionUserPresent})]
    public class ScreenReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {            
        }
    }
}
