// Stand-in for the parts of Android that src/ calls. Each Context is one device, whose access points in range,
// Wi-Fi switch and mobile data the host (example, tests) sets.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;

namespace Android.App
{
    public static class Application { public static Context Context { get; set; } }
    public class ActivityAttribute : Attribute { public string Label; public bool MainLauncher; }
    public class Activity : Context
    {
        protected virtual void OnCreate(OS.Bundle savedInstanceState) { }
        public void Create(OS.Bundle bundle) => OnCreate(bundle);
    }
}

namespace Android.OS { public class Bundle { } }

namespace Android.Content
{
    public class Context
    {
        public const string WifiService = "wifi";
        readonly List<(BroadcastReceiver Receiver, IntentFilter Filter)> receivers = new();
        readonly WifiManager wifi;
        readonly ConnectivityManager connectivity;
        public Context() { wifi = new WifiManager(this); connectivity = new ConnectivityManager(wifi); }
        public Res.Resources Resources => new Res.Resources(GetType().Assembly);
        public object GetSystemService(string name) => name == WifiService ? wifi : name == "connectivity" ? connectivity : null;
        /// <summary>
        /// This stub always returns null, whereas Android returns the latest sticky broadcast
        /// matching the filter, if there is one.
        /// </summary>
        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { receivers.Add((receiver, filter)); return null; }
        public void UnregisterReceiver(BroadcastReceiver receiver) => receivers.RemoveAll(r => r.Receiver == receiver);
        internal void SendBroadcast(Intent intent)
        {
            // Receivers run at once on the caller's thread, matched on a single action, whereas
            // Android delivers broadcasts asynchronously.
            foreach (var r in receivers.Where(r => r.Filter.Action == intent.Action).ToList()) r.Receiver.OnReceive(this, intent);
        }
    }
    public abstract class BroadcastReceiver { public abstract void OnReceive(Context context, Intent intent); }
    public class Intent { public Intent(string action) { Action = action; } public string Action; }
    public class IntentFilter { public IntentFilter(string action) { Action = action; } public string Action; }
}

namespace Android.Content.Res
{
    public class Resources
    {
        readonly System.Reflection.Assembly app;
        public Resources(System.Reflection.Assembly app) { this.app = app; }
        public System.IO.Stream OpenRawResource(int id)
        {
            var raw = app.GetTypes().Single(t => t.Name == "Raw" && t.DeclaringType?.Name == "Resource");
            return app.GetManifestResourceStream("raw/" + raw.GetFields().First(f => (int)f.GetRawConstantValue() == id).Name);
        }
    }
}

namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1 }
    public class NetworkInfo { public string TypeName; public bool IsConnected; public string ExtraInfo; public bool IsRoaming; }
    public class ConnectivityManager
    {
        readonly WifiManager wifi;
        public ConnectivityManager(WifiManager wifi) { this.wifi = wifi; }
        public NetworkInfo Mobile = new NetworkInfo { TypeName = "MOBILE" };
        public NetworkInfo GetNetworkInfo(ConnectivityType type) => type == ConnectivityType.Mobile ? Mobile
            : new NetworkInfo { TypeName = "WIFI", IsConnected = wifi.Connected != null, ExtraInfo = wifi.Connected?.Ssid };
        public NetworkInfo ActiveNetworkInfo => wifi.Connected != null ? GetNetworkInfo(ConnectivityType.Wifi) : Mobile.IsConnected ? Mobile : null;
    }
}

namespace Android.Net.Wifi
{
    public class ScanResult { public string Ssid; public int Level; public int Frequency; public string Capabilities; }
    public class WifiConfiguration { public string Ssid; public string PreSharedKey; }
    public class WifiManager
    {
        readonly Context context;
        readonly List<WifiConfiguration> configured = new();
        int enabled = -1;
        public WifiManager(Context context) { this.context = context; }
        public List<ScanResult> InRange = new();
        public bool IsWifiEnabled = true;
        public IList<ScanResult> ScanResults = new List<ScanResult>();
        public WifiConfiguration Connected;
        /// <summary>
        /// The scan finishes at once with a copy of InRange, whereas on Android the results arrive
        /// later.
        /// </summary>
        public bool StartScan() { ScanResults = InRange.ToList(); context.SendBroadcast(new Intent("android.net.wifi.SCAN_RESULTS")); return true; }
        public int AddNetwork(WifiConfiguration config) { configured.Add(config); return configured.Count - 1; }
        public bool Disconnect() { Connected = null; return true; }
        /// <summary>
        /// attemptConnect is ignored here, whereas on Android true also starts a connection
        /// attempt.
        /// </summary>
        public bool EnableNetwork(int netId, bool attemptConnect) { enabled = netId; return true; }
        public bool Reconnect()
        {
            var config = configured[enabled];
            // PreSharedKey is never compared, so any password joins an SSID in range, whereas
            // Android authenticates the network.
            Connected = IsWifiEnabled && InRange.Any(r => "\"" + r.Ssid + "\"" == config.Ssid) ? config : null;
            return Connected != null;
        }
        public static int CalculateSignalLevel(int rssi, int numLevels) => rssi <= -100 ? 0 : rssi >= -55 ? numLevels - 1 : (rssi + 100) * (numLevels - 1) / 45;
    }
}
