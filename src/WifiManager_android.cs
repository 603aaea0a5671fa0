/*
 * Implements IWifiManager on Android and is registered with the dependency service. It reads
 * connection state through ConnectivityManager and WifiManager, joins a network that uses a
 * pre-shared key, and scans for networks. Scanning is asynchronous. GetWifiNetworks empties the
 * static list, registers a receiver for scan-result broadcasts and starts a scan. On each
 * broadcast the receiver rebuilds the list from the static WifiManager and then calls the caller's
 * callback. GetWifiList returns that list, which stays empty until results arrive.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using System;
using System.Collections.Generic;
using System.Linq;
using WifiPrison.Droid.Services;
using WifiPrison.Interfaces;
using WifiPrison.Models;


[assembly: Xamarin.Forms.Dependency(typeof(WifiManager_android))]
namespace WifiPrison.Droid.Services
{

    public class WifiManager_android : IWifiManager
    {
        private Android.Net.ConnectivityManager connectivityManager;
        /// <summary>
        /// This is static so the nested receiver can read ScanResults. GetWifiNetworks sets it
        /// before registering the receiver.
        /// </summary>
        private static WifiManager wifi;
        private WifiReceiver wifiReceiver;
        /// <summary>
        /// Shared by all instances. It is replaced by a new list when a scan starts and again on
        /// each broadcast.
        /// </summary>
        public static List<WifiItem> WiFiNetworks;
        private EventHandler _callback;
        private  class WifiReceiver : BroadcastReceiver
        {
           
            public  event EventHandler ConnectionStatusChanged;

            public WifiReceiver(EventHandler cb)
            {
                ConnectionStatusChanged = cb;
            }
          
            public override void OnReceive(Context context, Android.Content.Intent intent)
            {
                // The list is rebuilt on each broadcast, so results from earlier scans don't pile
                // up.
                WiFiNetworks = new List<WifiItem>();
                foreach (var wifinetwork in WifiManager_android.wifi.ScanResults)
                {
                    // Keeps the first result for each SSID and skips empty SSIDs. For example, two
                    // access points both named Home give one item with the level of the first one.
                    if (!WiFiNetworks.Any(x => x.Name == wifinetwork.Ssid) && !String.IsNullOrEmpty(wifinetwork.Ssid))
                    {
                        var wifiItem = new WifiItem();
                        wifiItem.Name = wifinetwork.Ssid;
                        wifiItem.Level = wifinetwork.Level;
                        // CalculateSignalLevel maps the dBm level onto 100 steps (0–99), so the
                        // text runs from "0%" to "99%".
                        wifiItem.SignalLevel = WifiManager.CalculateSignalLevel(wifiItem.Level, 100) + "%";
                        wifiItem.Frequency = wifinetwork.Frequency;
                        wifiItem.Capabilities = wifinetwork.Capabilities;
                       

                        WiFiNetworks.Add(wifiItem);
                    }


                }
                // The callback runs only after the list is filled, so calling GetWifiList inside
                // it returns the new results.
                if (ConnectionStatusChanged != null) ConnectionStatusChanged(this, EventArgs.Empty);


            }
        }
        public WifiManager_android()
        {
            connectivityManager = (Android.Net.ConnectivityManager)Android.App.Application.Context.GetSystemService("connectivity");

        }

        public bool IsWifiConnected()
        {
            NetworkInfo wifiInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
            return wifiInfo.IsConnected;
        }

        public bool IsRoaming()
        {

            NetworkInfo mobileInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Mobile);
            // The null check makes devices without mobile networking report false.
            return mobileInfo != null && mobileInfo.IsRoaming;

        }
        public string GetWifiExtraInfo()
        {

            NetworkInfo wifiInfo = connectivityManager.GetNetworkInfo(ConnectivityType.Wifi);
            return wifiInfo.ExtraInfo;
        }

        public bool IsWifiEnabled()
        {

            WifiManager wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService("wifi");
            return wifiManager.IsWifiEnabled;
        }

        public void ConnectWifi(string networkSSID, string password)
        {
            // Android expects a text SSID and passphrase wrapped in double quotes, so MyNet
            // becomes "MyNet" with the quotes included.
            var wifiConfiguration = new WifiConfiguration
            {
                Ssid = String.Format("\"{0}\"", networkSSID),
                PreSharedKey = String.Format("\"{0}\"", password)

            };

            var wifiManager = (WifiManager)Android.App.Application.Context.GetSystemService("wifi");

            // Disconnecting, enabling the new network id with disableOthers set to true, and
            // reconnecting moves the device onto the added network.
            var networkId = wifiManager.AddNetwork(wifiConfiguration);
            wifiManager.Disconnect();
            wifiManager.EnableNetwork(networkId, true);
            wifiManager.Reconnect();


        }

        public void GetWifiLevel(EventHandler callback)
        {
           

        }

        public string GetConnectionType()
        {
            var networkInfo = connectivityManager.ActiveNetworkInfo;
            // Null when no network is active.
            return networkInfo?.TypeName;

        }

        public void GetWifiNetworks(EventHandler callback)
        {
           
            WiFiNetworks = new List<WifiItem>();
            try
            {
                wifi = (WifiManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.WifiService);
               
                // Removes the receiver from an earlier call so repeated scans don't call old
                // callbacks or stack up receivers.
                if (wifiReceiver != null) Android.App.Application.Context.UnregisterReceiver(wifiReceiver);
                wifiReceiver = new WifiReceiver(callback);
                Android.App.Application.Context.RegisterReceiver(wifiReceiver, new Android.Content.IntentFilter ("android.net.wifi.SCAN_RESULTS"));
                wifi.StartScan();
               
                
            }
            catch (Exception ex)
            {
                // Failures are only written to the console, and the caller gets no other notice of
                // them.
                System.Console.Write(ex.Message);
            }


        }



        public List<WifiItem> GetWifiList()
        {
            return WiFiNetworks;
          
        }
    }
}
