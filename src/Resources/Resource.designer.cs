#pragma warning disable 1591
namespace WifiPrison.Droid
{
	public partial class Resource
	{
		public partial class Raw
		{
			// aapt resource value: 0x7F0B0000
			public const int WifiMagicSQLite = 2131427328;
		}
	}
}
