/*
 * Drives the Heyzap SDK's interstitial and incentivized ads through IAdvertising,
 * IAdvertisingInterstitial and IAdvertisingVideo. Initializate copies the Inspector fetch flags
 * into static fields, starts HeyzapAds and installs one display listener per ad kind. It then
 * starts a fetch for each enabled kind. The SDK reports ad states as strings to the listeners,
 * which map them to EventResult values on the event most recently stored by a show or fetch call.
 * Nearly all state is static, so it is shared by every instance and outlives the object.
 */
using System;
using UnityEngine;

using Heyzap;

namespace Plugin
{
	/**
	 * https://developers.heyzap.com/docs/unity_sdk_setup
	 * https://console.heyzap.com/DeveloperHomePage.do
	    Android https://github.com/Heyzap/heyzap-android-sdk
	 */
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingHeyzap : SingletonDontDestroy<AdvertisingHeyzap>, IAdvertising, IAdvertisingInterstitial, IAdvertisingVideo
	{
		
		// IAdvertising
		
		private int id = Advertising.HEYZAP;
		public int Id { get { return id; } }
		
		[Header("Configuration Advertising HeyZap:")]
		[Header(" * La activación del Test Mode se realiza desde la web.")]
		public bool actived = false;
		public bool Actived { get { return actived; } set { actived = value; } }
		
		/**
		 * Disable the call automatic.
		 */
		public bool disabledAutomaticFetchInterstitial = false;
		/// <summary>
		/// Read by the static listener when an ad hides. The Inspector field above only takes
		/// effect when Initializate copies it here, and the property reads and writes this static
		/// copy.
		/// </summary>
		private static bool s_disabledAutomaticFetchInterstitial = false;
		public bool DisabledAutomaticFetchInterstitial { get { return s_disabledAutomaticFetchInterstitial; } set { s_disabledAutomaticFetchInterstitial = value; } }
		
		public bool disabledAutomaticFetchVideo = false;
		private static bool s_disabledAutomaticFetchVideo = false;
		public bool DisabledAutomaticFetchVideo { get { return s_disabledAutomaticFetchVideo; } set { s_disabledAutomaticFetchVideo = value; } }
		
		
		// AdvertisingHeyzap
		
		public String HeyZapId = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
		
		private bool m_initializer = false;
		/// <summary>
		/// Starts two minutes in the past so the first show passes the interval check in
		/// ShowInterstitial at once.
		/// </summary>
		private static DateTime m_time = DateTime.Now.AddMinutes(-2); // static for destroy scene
		/// <summary>
		/// Set by a click, it makes the next hide send Closed without Skipped; the hide then clears
		/// it.
		/// </summary>
		private static bool m_finishedInterstitial = false;
		private static bool m_finishedVideo = false;
		/// <summary>
		/// Event from Initializate. It hears only interstitial FetchSuccess, never video results.
		/// </summary>
		private static AdvertisingEvent m_eventAdvertising = null;
		private static AdvertisingEvent m_eventInterstitial = null;
		private static AdvertisingEvent m_eventVideo = null;
		
		[Space (10)]
		[Header("Configuration Advertising Enabled:")]
		public bool enabledInterstitial = false;
		public bool EnabledInterstitial { get { return enabledInterstitial; } set { enabledInterstitial = value; } }
		public bool enabledVideo = false;
		public bool EnabledVideo { get { return enabledVideo; } set { enabledVideo = value; } }	
		
		#region IAdvertisingInterstitial
		
		/// <summary>
		/// These listeners are field initializers, which cannot reference instance members. So
		/// everything they touch is static, and they report through AdvertisingHeyzap.Instance.
		/// Each adState string is tested on its own, so only the branch whose text matches runs.
		/// </summary>
		private HZInterstitialAd.AdDisplayListener listenerInterstitial = delegate(string adState, string adTag) {

			// Triggered when interstitial opening.
			if (adState.Equals("show")) {
				m_time = DateTime.Now;
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null)
					m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Opened, AdvertisingHeyzap.Instance));
			}
			// Triggered when interstitial closing.
			if (adState.Equals("hide")) {
				// Unless disabled, the next interstitial is fetched on hide, before the caller is
				// told Skipped or Closed.
				if (!s_disabledAutomaticFetchInterstitial) {
					HZInterstitialAd.fetch();
				}
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
					// Example: show then hide without a click gives Opened, Skipped, Closed; show,
					// click, hide gives Opened, Finished, Closed.
					if (!m_finishedInterstitial)
						m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Skipped, AdvertisingHeyzap.Instance));
					m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Closed, AdvertisingHeyzap.Instance));
				}
				m_finishedInterstitial = false;
			}
			// Triggered when interstitial clicked.
			if (adState.Equals("click")) {
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
					m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Finished, AdvertisingHeyzap.Instance));
					m_finishedInterstitial = true;
				}
			}
			// Triggered when interstitial withdrawn or failed to complete.
			if (adState.Equals("failed")) {
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null)
					m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Failed, AdvertisingHeyzap.Instance));
			}
			// Triggered when Fetch Interstitial success.
			if (adState.Equals("available")){
				if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null) {
					m_eventAdvertising.CallbackResult (new EventResult (EventTypes.FetchSuccess, AdvertisingHeyzap.Instance));
				}
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
					m_eventInterstitial.CallbackResult (new EventResult (EventTypes.FetchSuccess, AdvertisingHeyzap.Instance));
				}
			}
			// Triggered when Fetch Interstitial failed.
			if(adState.Equals("fetch_failed")){
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null)
					m_eventInterstitial.CallbackResult (new EventResult (EventTypes.FetchFailed, AdvertisingHeyzap.Instance));
			}
			
		};

		public bool ShowInterstitial (AdvertisingEvent e = null)
		{
			if (e != null) { m_eventInterstitial = e; }
		
			if (isAvailableInterstitial ()) {
				
				// Heyzap restricción 2 minutos por anuncio
				if (DateTime.Now.Subtract(m_time).TotalMinutes >= 2) {
					HZInterstitialAd.show ();
					// True means only that the show was requested; Opened follows through the
					// listener.
					return true;
				} else if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
					m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Failed, this));
				}

			} else if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult (new EventResult (EventTypes.Failed, this));
			}
			
			return false;
		}

		public void FetchInterstitial (AdvertisingEvent e = null)
		{
			if (e != null) { m_eventInterstitial = e; }
	
			if (!isAvailableInterstitial()) {
				// Runs even before Initializate, since availability is false until then; the
				// outcome arrives later as available or fetch_failed.
				HZInterstitialAd.fetch();
			} else {
				if (m_initializer) { // AdvertisingEvent fetch
					if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null)
						m_eventInterstitial.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
				}
			}
		}

		public bool isAvailableInterstitial ()
		{
			// Both the instance flag and the SDK must agree before an ad counts as available.
			return m_initializer && HZInterstitialAd.isAvailable ();
		}
		
		#endregion
		#region IAdvertisingVideo
			
		/// <summary>
		/// Unlike the interstitial listener, this one never touches m_time, so videos have no
		/// two-minute spacing, and the Initializate event never hears of video fetches.
		/// </summary>
		private HZIncentivizedAd.AdDisplayListener listenerIncentivized = delegate(string adState, string adTag) {
			
			// Triggered when video opening.
			if (adState.Equals("show")) {
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null)
					m_eventVideo.CallbackResult (new EventResult (EventTypes.Opened, AdvertisingHeyzap.Instance));
			}
			// Triggered when video closing.
			if (adState.Equals("hide")) {
				if (!s_disabledAutomaticFetchVideo) {
					HZIncentivizedAd.fetch();
				}
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
					if (!m_finishedVideo)
						m_eventVideo.CallbackResult (new EventResult (EventTypes.Skipped, AdvertisingHeyzap.Instance));
					m_eventVideo.CallbackResult (new EventResult (EventTypes.Closed, AdvertisingHeyzap.Instance));
				}
				m_finishedVideo = false;
			}
			// Triggered when video clicked.
			if (adState.Equals("click")) {
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
					m_finishedVideo = true;
					m_eventVideo.CallbackResult (new EventResult (EventTypes.Finished, AdvertisingHeyzap.Instance));
				}
			}
			// Triggered when video withdrawn or failed to complete.
			if (adState.Equals("failed")) {
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null)
					m_eventVideo.CallbackResult (new EventResult (EventTypes.Failed, AdvertisingHeyzap.Instance));
			}
			// Triggered when Fetch Video success.
			if (adState.Equals("available")) {
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null)
					m_eventVideo.CallbackResult (new EventResult (EventTypes.FetchSuccess, AdvertisingHeyzap.Instance));
			}
			// Triggered when Fetch Video failed.
			if (adState.Equals("fetch_failed")) {
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null)
					m_eventVideo.CallbackResult (new EventResult (EventTypes.FetchFailed, AdvertisingHeyzap.Instance));
			}
			
			// Triggered when finished video.
			if (adState.Equals("incentivized_result_complete")) {
				// A complete result marks the video finished, so a later hide sends only Closed.
				// An incomplete result sends Failed and leaves the flag clear, so that hide also
				// sends Skipped.
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
					m_eventVideo.CallbackResult (new EventResult (EventTypes.Finished, AdvertisingHeyzap.Instance));
					m_finishedVideo = true;
				}
			} else if (adState.Equals("incentivized_result_incomplete")) {
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null)
					m_eventVideo.CallbackResult (new EventResult (EventTypes.Failed, AdvertisingHeyzap.Instance));
			
			}
		};
		
		/// <summary>
		/// Unlike ShowInterstitial there is no interval check; true means only that the show was
		/// requested.
		/// </summary>
		public bool ShowVideo (AdvertisingEvent e)
		{
			if (e != null) { m_eventVideo = e; }
				
			if(isAvailableVideo()) {
				HZIncentivizedAd.show ();
				return true;
			} else if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
				m_eventVideo.CallbackResult (new EventResult (EventTypes.Failed, this));
			}
			return false;
		}

		public void FetchVideo (AdvertisingEvent e = null)
		{
			if (e != null) { m_eventVideo = e; }
				
 			if (!isAvailableVideo()) {
				HZIncentivizedAd.fetch ();
			} else {
				if (m_initializer) {
					if(m_eventVideo != null && m_eventVideo.CallbackResult != null)
						m_eventVideo.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
				}
			}
		}

		public bool isAvailableVideo ()
		{
			return m_initializer && HZIncentivizedAd.isAvailable ();
		}
		
		#endregion
		
		#region Initializate
		
		public void Initializate (AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			
			if (actived) {
				if (Advertising.DEBUG)
					Debug.Log ("AdvertisingHeyzap::Initializate()");
	
				// Copied before the listeners are installed, since the static listeners read only
				// these copies.
				s_disabledAutomaticFetchInterstitial = disabledAutomaticFetchInterstitial;
				s_disabledAutomaticFetchVideo = disabledAutomaticFetchVideo;
				HeyzapAds.start(HeyZapId, 9);
				HZInterstitialAd.setDisplayListener (listenerInterstitial);
				HZIncentivizedAd.setDisplayListener (listenerIncentivized);
				// Raised only after the SDK is started and both listeners are set, so the fetches
				// below run with listeners in place.
				m_initializer = true; // init success.
				
				// Each kind is fetched only when it is enabled and not set to manual fetching. The
				// interstitial result also reaches the Initializate event through the available
				// state.
				if (!s_disabledAutomaticFetchInterstitial && enabledInterstitial) {
					FetchInterstitial();
				}
				if (!s_disabledAutomaticFetchVideo && enabledVideo) {
					FetchVideo();
				}
				
			}
		}
		
		public bool isInitializer ()
		{
			return m_initializer;
		}
		
		#endregion
		
	}
}
