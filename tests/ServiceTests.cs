/*
 * Exercises the app's IWifiManager and ISQLite services from the outside. The constructor points
 * the Android application context at a MainActivity, puts one network named Home in range on the
 * activity's wifi service, runs Create, and only then fetches a fresh IWifiManager. Each test
 * changes device or connectivity state and checks what the service reports. xUnit builds a new
 * class instance per test, so no state carries over.
 */
using System;
using System.IO;
using System.Linq;
using Android.Net;
using Android.Net.Wifi;
using WifiPrison.Droid;
using WifiPrison.Interfaces;
using Xamarin.Forms;
using Xunit;

// Each test starts the app on a new stand-in device, as the example does.
public class ServiceTests
{
    readonly MainActivity activity = new MainActivity();
    readonly WifiManager device;
    readonly IWifiManager wifi;

    public ServiceTests()
    {
        Android.App.Application.Context = activity;
        device = (WifiManager)activity.GetSystemService("wifi");
        device.InRange.Add(new ScanResult { Ssid = "Home", Level = -60, Frequency = 2412, Capabilities = "[ESS]" });
        activity.Create(null);
        wifi = DependencyService.Get<IWifiManager>(DependencyFetchTarget.NewInstance);
    }

    [Fact]
    public void ScanListsEachNamedNetworkOnceThenRunsTheCallback()
    {
        // A weaker duplicate Home and an unnamed network are added. The expected list keeps the
        // first Home at -60 and drops the empty name, leaving two entries.
        device.InRange.Add(new ScanResult { Ssid = "Home", Level = -90 });
        device.InRange.Add(new ScanResult { Ssid = "", Level = -40 });
        device.InRange.Add(new ScanResult { Ssid = "Cafe", Level = -100, Frequency = 5180, Capabilities = "[WPA2]" });
        var seen = 0;
        // The callback reads the list, so seen being 2 shows the list is filled before the
        // callback runs.
        wifi.GetWifiNetworks((s, e) => seen = wifi.GetWifiList().Count);
        Assert.Equal(2, seen);
        Assert.Equal(new[] { "Home -60 88% 2412 [ESS]", "Cafe -100 0% 5180 [WPA2]" },
            wifi.GetWifiList().Select(i => $"{i.Name} {i.Level} {i.SignalLevel} {i.Frequency} {i.Capabilities}"));
    }

    [Fact]
    public void JoinsANetworkInRangeOnly()
    {
        // Away was never put in range, so joining it must leave wifi disconnected.
        wifi.ConnectWifi("Away", "secret");
        Assert.False(wifi.IsWifiConnected());
        wifi.ConnectWifi("Home", "secret");
        Assert.True(wifi.IsWifiConnected());
    }

    [Fact]
    public void WifiEnabledFollowsTheDevice()
    {
        Assert.True(wifi.IsWifiEnabled());
        // The service must reread the device flag rather than keep the value it first saw.
        device.IsWifiEnabled = false;
        Assert.False(wifi.IsWifiEnabled());
    }

    [Fact]
    public void ConnectionIsMobileUntilWifiJoins()
    {
        // With nothing connected the type is null. A joined wifi then outranks the connected
        // mobile network.
        Assert.Null(wifi.GetConnectionType());
        ((ConnectivityManager)activity.GetSystemService("connectivity")).Mobile.IsConnected = true;
        Assert.Equal("MOBILE", wifi.GetConnectionType());
        wifi.ConnectWifi("Home", "secret");
        // The extra info is the SSID wrapped in double quotes.
        Assert.Equal("\"Home\"", wifi.GetWifiExtraInfo());
        Assert.Equal("WIFI", wifi.GetConnectionType());
    }

    [Fact]
    public void RoamingFollowsTheMobileRoamingFlagNotItsConnection()
    {
        var connectivity = (ConnectivityManager)activity.GetSystemService("connectivity");
        var mobile = connectivity.Mobile;
        mobile.IsConnected = true;
        Assert.False(wifi.IsRoaming());
        mobile.IsRoaming = true;
        Assert.True(wifi.IsRoaming());
        // With no mobile network at all, roaming reads as false.
        connectivity.Mobile = null;
        Assert.False(wifi.IsRoaming());
    }

    [Fact]
    public void ScanRunsOnlyTheLatestCallbackOnce()
    {
        int first = 0, latest = 0;
        wifi.GetWifiNetworks((s, e) => first++);
        wifi.GetWifiNetworks((s, e) => latest++);
        // Each GetWifiNetworks call runs its own callback once. The explicit scan then runs only
        // the latest one, giving 1 and 2.
        device.StartScan();
        Assert.Equal((1, 2), (first, latest));
    }

    [Fact]
    public void DatabaseIsCopiedOnceAndKeepsTheUsersData()
    {
        var home = Directory.CreateTempSubdirectory().FullName;
        Directory.CreateDirectory(Path.Combine(home, "Documents"));
        // HOME points at an empty temp folder holding Documents, so each run starts without a
        // database.
        Environment.SetEnvironmentVariable("HOME", home);
        var sqlite = DependencyService.Get<ISQLite>();
        using (var first = sqlite.GetConnection())
        {
            Assert.Equal(File.ReadAllBytes("../../../../src/Resources/raw/WifiMagicSQLite.db3"), File.ReadAllBytes(first.DatabasePath));
            first.Execute("create table Note (Text varchar)");
            first.Execute("insert into Note (Text) values (?)", "mine");
        }
        // The second connection must reuse the copied file, or the row written through the first
        // would be gone.
        using var second = sqlite.GetConnection();
        Assert.Equal("mine", second.ExecuteScalar<string>("select Text from Note"));
    }
}
