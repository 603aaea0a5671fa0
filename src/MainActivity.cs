/*
 * The launcher activity initializes Xamarin.Forms with itself as context on creation, after
 * base.OnCreate, which Android requires.
 */
using Android.App;
using Android.OS;

namespace WifiPrison.Droid
{
    [Activity(Label = "WifiPrison", MainLauncher = true)]
    public class MainActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            global::Xamarin.Forms.Forms.Init(this, bundle);
        }
    }
}
