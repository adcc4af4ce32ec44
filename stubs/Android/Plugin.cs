// Stand-in for the plugin's own Java helpers (com.plugin.*), which are not in this repository:
// they answer from StandIn.Device with the argument order the C# side uses.
using StandIn;

namespace com.plugin.Utility
{
	public class Connectivity
	{
		/// <summary>
		/// Null unless that type is the connected network.
		/// </summary>
		public static android.net.NetworkInfo getNetworkInfo(int type, android.content.Context context)
		{
			return Device.Connected && Device.NetworkType == type ? new android.net.NetworkInfo(type) : null;
		}

		public static android.net.NetworkInfo getActiveNetworkInfo(android.content.Context context)
		{
			return Device.Connected ? new android.net.NetworkInfo(Device.NetworkType) : null;
		}

		public static bool isNetworkConnected(android.content.Context context) { return Device.Connected; }
	}

	public class Account
	{
		public static string getGoogleAccount(android.content.Context context) { return getAccountByType(context, "com.google"); }

		/// <summary>
		/// The name of the first account of that type, empty when there is none.
		/// </summary>
		public static string getAccountByType(android.content.Context context, string type)
		{
			foreach (var account in Device.Accounts)
				if (account.Value == type) return account.Key;
			return string.Empty;
		}
	}
}

namespace com.plugin.Unity
{
	/// <summary>
	/// Pads the player view. The padding is held in pixels; dp are converted by the density.
	/// </summary>
	public class UnityPlayerResizable
	{
		public static void setPaddingDp(android.app.Activity activity, int left, int top, int right, int bottom)
		{
			int[] dp = { left, top, right, bottom };
			for (int i = 0; i < dp.Length; i++) Device.PaddingPx[i] = (int)System.Math.Round(dp[i] * Device.Density);
			UnityEngine.Debug.Log("UnityPlayerResizable::setPaddingDp() > px " + string.Join(",", Device.PaddingPx));
		}

		public static int getPaddingDpLeft(android.app.Activity activity) { return ToDp(Device.PaddingPx[0]); }
		public static int getPaddingDpTop(android.app.Activity activity) { return ToDp(Device.PaddingPx[1]); }
		public static int getPaddingDpRight(android.app.Activity activity) { return ToDp(Device.PaddingPx[2]); }
		public static int getPaddingDpBottom(android.app.Activity activity) { return ToDp(Device.PaddingPx[3]); }

		private static int ToDp(int px) { return (int)System.Math.Round(px / Device.Density); }
	}
}
