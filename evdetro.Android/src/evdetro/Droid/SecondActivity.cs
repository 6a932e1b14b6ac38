/*
 * Activity that shows the click count passed in the "count" extra, using the Main layout.
 */
using System;

using Android.OS;
using Android.App;
using Android.Widget;


namespace evdetro.Droid
{
    [Activity(Label = "Second Activity")]
    public class SecondActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Get count from Intent.Extras bundle
            int count = Intent.Extras?.GetInt("count", -1) ?? -1;
            
            // Missing extras or a missing key give -1, so any count of zero or less leaves the
            // activity with no content view.
            if (count <= 0)
            {
                return; // Something went wrong
            }
            // Create your application here
            SetContentView(Resource.Layout.Main);

            

            var text = FindViewById<TextView>(Resource.Id.tvCount);
            text.Text = String.Format("You clicked the button {0} times in the previous activity.", count);

  
        }
    }
}
