/*
 * Holds one network for shared code: name, level in dBm, signal-level text, frequency in MHz and
 * capabilities.
 */
namespace WifiPrison.Models
{
    public class WifiItem
    {
        public string Name { get; set; }
        public int Level { get; set; }
        public string SignalLevel { get; set; }
        public int Frequency { get; set; }
        public string Capabilities { get; set; }
    }
}
