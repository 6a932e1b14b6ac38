/*
 * Receives broadcasts and, when the intent carries extras, reads the title and message and makes
 * sure an AndroidNotificationManager instance exists.
 */
using Android.App;
using Android.Content;

namespace evdetro.Droid;

[BroadcastReceiver(Enabled = true, Label = "Local Notifications Broadcast Receiver")]
public class AlarmHandler : BroadcastReceiver
{
    public override void OnReceive(Android.Content.Context context, Intent intent)
    {
        if (intent?.Extras != null)
        {
            string title = intent.GetStringExtra(AndroidNotificationManager.TitleKey);
            string message = intent.GetStringExtra(AndroidNotificationManager.MessageKey);

            if (AndroidNotificationManager.Instance== null)
            {
                // The constructor stores itself in the static Instance, so the new object does not
                // need to be kept here.
                new AndroidNotificationManager();
            }
        }

    }

}
