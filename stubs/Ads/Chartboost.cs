// Stand-in for Chartboost's Unity SDK, an ad service that is not rebuilt: an interstitial is cached
// when the network fills (StandIn.Ads) and a show uses it up.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost : MonoBehaviour { }

	public class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		private readonly string m_name;

		private CBLocation(string name) { m_name = name; }
		public override string ToString() { return m_name; }
	}

	public static class CBExternal
	{
		private static readonly HashSet<CBLocation> s_cached = new HashSet<CBLocation>();
		private static string s_gameObjectName;

		public static void init(string appId, string appSignature) { Debug.Log("CBExternal.init > " + appId); }
		public static void setGameObjectName(string name) { s_gameObjectName = name; }

		public static void cacheInterstitial(CBLocation location)
		{
			if (Ads.Fill) s_cached.Add(location);
			Debug.Log("CBExternal.cacheInterstitial > " + location + (Ads.Fill ? " cached" : " no fill"));
		}

		public static void showInterstitial(CBLocation location)
		{
			bool shown = s_cached.Remove(location);
			Debug.Log("CBExternal.showInterstitial > " + location + (shown ? " shown to " + s_gameObjectName : " not cached"));
		}

		internal static void Reset()
		{
			s_cached.Clear();
			s_gameObjectName = null;
		}
	}
}
