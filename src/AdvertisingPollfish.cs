/*
 * Fills the IAdvertising, IAdvertisingInterstitial and IAdvertisingVideo slots for this advertiser
 * without starting any SDK. Initializate stores its event and only logs. Every show and fetch call
 * stores a non-null event where it applies, show and availability calls return false, and no
 * EventResult is ever sent. Of the Inspector settings, only showInterstitial is read, in the
 * ShowVideo log line.
 */
using System;
using UnityEngine;

namespace Plugin
{
	/**
	 * https://www.pollfish.com/my-account/overview
	 */
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingPollfish : SingletonDontDestroy<AdvertisingPollfish>, IAdvertising, IAdvertisingInterstitial, IAdvertisingVideo
	{

		// IAdvertising
		
		private int id = Advertising.POLLFISH;
		public int Id { get { return id; } }
		
		[Header("Configuration Advertising Pollfish:")]
		public bool actived = false;
		public bool Actived { get { return actived; } set { actived = value; } }

		/**
		 * Disable the call automatic.
		 */
		public bool disabledAutomaticFetchInterstitial = false;
		public bool DisabledAutomaticFetchInterstitial { get { return disabledAutomaticFetchInterstitial; } set { disabledAutomaticFetchInterstitial = value; } }
		
		public bool disabledAutomaticFetchVideo = false;
		public bool DisabledAutomaticFetchVideo { get { return disabledAutomaticFetchVideo; } set { disabledAutomaticFetchVideo = value; } }

		// AdvertisingPollfish
		
		public String AppDeveloperKey = "xxxxxxxx-xxxx-xxxx-xxxx-xxxxxxxxxxxx";
		
		private bool m_initializer = false;
		private bool m_available = false;
		private bool m_finishedInterstitial = false;
		private bool m_finishedVideo = false;
		/// <summary>
		/// Three separate events, one from Initializate and one each for interstitial and video
		/// calls, so a video request does not replace the interstitial listener.
		/// </summary>
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_eventInterstitial;
		private AdvertisingEvent m_eventVideo;

		[Header("Configuration Debug:")]
		public bool enabledDebug = false;
		
		[Space (10)]
		[Header("Configuration Advertising Enabled:")]
		public bool enabledInterstitial = false;
		public bool EnabledInterstitial { get { return enabledInterstitial; } set { enabledInterstitial = value; } }
		public bool enabledVideo = false;
		public bool EnabledVideo { get { return enabledVideo; } set { enabledVideo = value; } }	
		
		public int pollfishPadding = 0;
		public int showInterstitial = 0;
		
		#region IAdvertisingInterstitial

		public void Initializate (AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			
			// With actived true it only logs; nothing is created and m_initializer keeps its
			// value.
			if (actived) {
				if (Advertising.DEBUG)
					Debug.Log ("AdvertisingPollfish::Initializate()");
				if (Advertising.DEBUG)
					Debug.Log ("AdvertisingPollfish DISABLED MACRO");
			}
		}

		public bool isInitializer ()
		{
			return m_initializer;
		}

		/// <summary>
		/// Returns false without sending Failed, so a caller waiting on its event gets no callback.
		/// </summary>
		public bool ShowInterstitial (AdvertisingEvent e = null)
		{
			if (e != null) {
				m_eventInterstitial = e;
			}
			
			if (Advertising.DEBUG)
				Debug.Log ("AdvertisingPollfish::ShowInterstitial()");

			return false;
		}

		public void FetchInterstitial (AdvertisingEvent e = null)
		{
			if (e != null) {
				m_eventInterstitial = e;
			}
		}

		public bool isAvailableInterstitial ()
		{
			return false;
		}
		
		#endregion
		#region IAdvertisingVideo

		/// <summary>
		/// Like ShowInterstitial, it stores the event and returns false without a callback.
		/// </summary>
		public bool ShowVideo (AdvertisingEvent e)
		{
			if (e != null) {
				m_eventVideo = e;
			}
			
			// The log shows the result of isAvailableVideo, which is false here, next to the
			// showInterstitial setting.
			if (Advertising.DEBUG)
				Debug.Log ("AdvertisingPollfish::ShowVideo() >> [ available: " + isAvailableVideo () + ", type: " + showInterstitial + "]");

			return false;
		}

		public void FetchVideo (AdvertisingEvent e = null)
		{
			if (e != null) {
				m_eventVideo = e;
			}
		}

		public bool isAvailableVideo ()
		{
			return false;
		}

		#endregion

	}

}
