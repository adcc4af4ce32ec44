// Stand-in for the Android framework classes the bridge reaches (android.*, the Unity player
// activity and java.util.HashMap), answering from StandIn.Device. Not Android.
using System.Collections.Generic;

namespace android.content
{
	public class Context { }
}

namespace android.app
{
	public class Activity : android.content.Context
	{
		private readonly android.content.Context m_application = new android.content.Context();
		public android.content.Context getApplicationContext() { return m_application; }
	}
}

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static android.app.Activity currentActivity = new android.app.Activity();
	}
}

namespace android.os
{
	public class Build
	{
		public class VERSION
		{
			public static int SDK_INT { get { return StandIn.Device.SdkInt; } }
		}
	}
}

namespace android.net
{
	public class NetworkInfo
	{
		private readonly int m_type;
		public NetworkInfo(int type) { m_type = type; }
		public int getType() { return m_type; }
	}
}

namespace java.util
{
	public class HashMap : Dictionary<object, object>
	{
		public object put(object key, object value)
		{
			object old;
			TryGetValue(key, out old);
			this[key] = value;
			return old;
		}

		public override string ToString()
		{
			List<string> entries = new List<string>();
			foreach (KeyValuePair<object, object> entry in this) entries.Add(entry.Key + "=" + entry.Value);
			return "{" + string.Join(", ", entries) + "}";
		}
	}
}
