// Plays the Android host with the access points given as NAME:DBM, then uses the services as the shared code would.
using System;
using System.Linq;
using Android.Net.Wifi;
using WifiPrison.Droid;
using WifiPrison.Interfaces;
using Xamarin.Forms;

// Create runs OnCreate, whose Forms.Init call sets up what DependencyService needs, so it must
// come before the lookups below.
var activity = new MainActivity();
Android.App.Application.Context = activity;
// Each NAME:DBM argument is split on the colon. For example, Home:-60 adds an access point with
// SSID Home at -60 dBm on 2437 MHz, and an argument without a colon makes ap[1] throw.
foreach (var ap in args.Select(a => a.Split(':')))
    ((WifiManager)activity.GetSystemService("wifi")).InRange.Add(new ScanResult { Ssid = ap[0], Level = int.Parse(ap[1]), Frequency = 2437, Capabilities = "[WPA2-PSK][ESS]" });
activity.Create(null);

var wifi = DependencyService.Get<IWifiManager>();
Console.WriteLine($"Wi-Fi enabled: {wifi.IsWifiEnabled()}");
wifi.GetWifiNetworks((sender, e) =>
{
    foreach (var item in wifi.GetWifiList())
        Console.WriteLine($"  {item.Name}  {item.Level} dBm  {item.SignalLevel}  {item.Frequency} MHz  {item.Capabilities}");
});
// First throws if the list holds no networks.
var first = wifi.GetWifiList().First().Name;
wifi.ConnectWifi(first, "password");
Console.WriteLine($"joined {first}: connected {wifi.IsWifiConnected()}, extra info {wifi.GetWifiExtraInfo()}, type {wifi.GetConnectionType()}, roaming {wifi.IsRoaming()}");
Console.WriteLine($"database: {DependencyService.Get<ISQLite>().GetConnection().DatabasePath}");
