// Stand-in for the Android device: one settable state that the Java side in stubs/Android/ answers
// from. Not Android.
using System.Collections.Generic;

namespace StandIn
{
	public static class Device
	{
		public static bool Connected;
		/// <summary>
		/// The active network's type, as Android's ConnectivityManager numbers it (1 is Wi-Fi).
		/// </summary>
		public static int NetworkType;
		/// <summary>
		/// The accounts on the device: name, then type ("com.google").
		/// </summary>
		public static readonly List<KeyValuePair<string, string>> Accounts = new List<KeyValuePair<string, string>>();
		public static int SdkInt;
		public static float Density;
		/// <summary>
		/// The player view's padding in pixels: left, top, right, bottom.
		/// </summary>
		public static readonly int[] PaddingPx = new int[4];

		static Device() { Reset(); }

		/// <summary>
		/// A connected Wi-Fi phone on API 23 with one Google account and no padding.
		/// </summary>
		public static void Reset()
		{
			Connected = true;
			NetworkType = 1;
			Accounts.Clear();
			Accounts.Add(new KeyValuePair<string, string>("player@gmail.com", "com.google"));
			SdkInt = 23;
			Density = 2f;
			for (int i = 0; i < PaddingPx.Length; i++) PaddingPx[i] = 0;
		}
	}
}
