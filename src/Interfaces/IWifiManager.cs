/*
 * Declares the Wi-Fi operations the platform supplies to shared code: state queries, joining by
 * SSID and password, and scans taking an EventHandler, with networks returned as WifiItem values.
 */
using System;
using System.Collections.Generic;
using WifiPrison.Models;

namespace WifiPrison.Interfaces
{
    public interface IWifiManager
    {
        bool IsWifiConnected();
        bool IsRoaming();
        string GetWifiExtraInfo();
        bool IsWifiEnabled();
        void ConnectWifi(string networkSSID, string password);
        void GetWifiLevel(EventHandler callback);
        string GetConnectionType();
        void GetWifiNetworks(EventHandler callback);
        List<WifiItem> GetWifiList();
    }
}
