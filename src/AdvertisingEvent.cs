using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace Plugin
{
	public class AdvertisingEvent
	{
		public AdvertisingEvent () {}
		
		public Action<EventResult> CallbackResult { get; set; }
	}
}
