/*
 * Wraps an InterstitialAd from the Plugin.AudienceNetwork library behind IAdvertising and
 * IAdvertisingInterstitial, as a singleton that outlives scene loads. Initializate must run first.
 * It registers any test devices, creates the ad for the placement id, hooks the ad's callbacks
 * and, unless automatic fetch is disabled, starts a load. Show and fetch calls store the caller's
 * AdvertisingEvent. The SDK callbacks then turn ad states into EventResult values sent to that
 * event. The event given to Initializate is kept apart and only hears FetchSuccess when a load
 * succeeds.
 */
using System;
using UnityEngine;

using Plugin.AudienceNetwork;

namespace Plugin
{
	/**
	 * https://www.facebook.com/analytics/
	 */
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingAudienceNetwork : SingletonDontDestroy<AdvertisingAudienceNetwork>, IAdvertising, IAdvertisingInterstitial
	{
		
		
		// IAdvertising
		
		private int id = Advertising.FACEBOOK;
		public int Id { get { return id; } }

		[Header("Configuration Advertising AudienceNetwork:")]
		public bool actived = false;
		public bool Actived { get { return actived; } set { actived = value; } }

		/**
		 * Disable the call automatic.
		 */
		public bool disabledAutomaticFetchInterstitial = false;
		public bool DisabledAutomaticFetchInterstitial { get { return disabledAutomaticFetchInterstitial; } set { disabledAutomaticFetchInterstitial = value; } }
		
		// AdvertisingAudienceNetwork
	   
		public String AudienceNetworkPlacementId = "xxxxxxxxxxxxxxx_xxxxxxxxxxxxxxx";
		
		[Header (" * Get device hashed id : 'adb logcat -s AdSettings'")]
		[Header ("Configuration Test Device:")]
		public bool enabledTestDevice = false;
		public String[] hashedsIdDevices;
		
		/// <summary>
		/// Set only by Initializate when actived is true. Every availability check tests it before
		/// touching m_interstitial, which stays null until then.
		/// </summary>
		private bool m_initializer = false;
		/// <summary>
		/// True once the current ad was clicked. On dismissal it decides between sending Skipped
		/// then Closed, or Closed alone, and is then reset.
		/// </summary>
		private bool m_finishedInterstinal = false;
		/// <summary>
		/// Event passed to Initializate, kept for the object's lifetime; it is told only of
		/// successful loads.
		/// </summary>
		private AdvertisingEvent m_eventAdvertising;
		/// <summary>
		/// Event of the latest show or fetch that passed a non-null argument. A null argument keeps
		/// the previous one, so results go to whoever asked last.
		/// </summary>
		private AdvertisingEvent m_event;
		
		#region IAdvertisingInterstitial
		
		private InterstitialAd m_interstitial;
		/// <summary>
		/// Shares the actived flag, so turning interstitials off also stops Initializate from
		/// setting anything up.
		/// </summary>
		public bool EnabledInterstitial { get { return actived; } set { actived = value; } }

		public void Initializate (AdvertisingEvent e)
		{
			m_eventAdvertising = e;

			// With actived false, nothing is created and m_initializer stays false, so every later
			// show or fetch reports Failed to a stored event.
			if (actived) {
				if (Advertising.DEBUG)
					Debug.Log ("AdvertisingAudienceNetwork::Initializate()");

				// hashed for test device
				if (enabledTestDevice) {
					foreach (String hashedIdDevice in hashedsIdDevices)
						AdSetting.addTestDevice (hashedIdDevice);
				}

				m_interstitial = new InterstitialAd (AudienceNetworkPlacementId);
				
				// Handlers are attached before the load below is started.
				m_interstitial.OnError += OnError;
				
				m_interstitial.OnAdClicked += OnAdClicked;
				m_interstitial.OnAdLoaded += OnAdLoaded;
				m_interstitial.OnInterstitialDismissed += OnInterstitialDismissed;
				m_interstitial.OnInterstitialDisplayed += OnInterstitialDisplayed;
				
				m_initializer = true;

				if (!disabledAutomaticFetchInterstitial)
					m_interstitial.LoadInterstitiaAd ();
			}			
		}

		public bool isInitializer ()
		{
			return m_initializer;
		}

		public bool ShowInterstitial (AdvertisingEvent e = null)
		{
			if (e != null) {
				m_event = e;
			}

			// Success here is only the return value of ShowInterstitiaAd; Opened arrives later
			// through OnInterstitialDisplayed.
			if (isAvailableInterstitial ()) {

				return m_interstitial.ShowInterstitiaAd();
			} else {
				
				if (m_event != null && m_event.CallbackResult != null)
					m_event.CallbackResult (new EventResult (EventTypes.Failed, this));

				return false;
			}
		}

		public void FetchInterstitial (AdvertisingEvent e = null)
		{
			if (e != null) {
				m_event = e;
			}

			if (!isAvailableInterstitial ()) {
				
				// Before Initializate there is no ad to load: the caller gets Failed, as for a
				// load error.
				if (m_initializer)
					m_interstitial.LoadInterstitiaAd ();
				else if (m_event != null && m_event.CallbackResult != null)
					m_event.CallbackResult (new EventResult (EventTypes.Failed, this));
			} else {
				// An ad is already loaded, so FetchSuccess is answered at once without a new load,
				// and only m_event hears it.
				if (m_initializer) { // AdvertisingEvent fetch
					if (m_event != null && m_event.CallbackResult != null) {
						m_event.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
					}
				}
			}
		}

		public bool isAvailableInterstitial ()
		{
			// The && short-circuits, so before Initializate the still-null m_interstitial is never
			// dereferenced.
			return m_initializer && m_interstitial.isAdLoaded ();
		}

		/**
         * Callback when an ad had an error.
         */
		private void OnError (AdError error)
		{
			if (Advertising.DEBUG)
				Debug.Log ("AdvertisingAudienceNetwork::Interstitial::OnError() > event received");
			
			if (Advertising.DEBUG)
	            Debug.Log(" code: " + error.getErrorCode());
	        if (Advertising.DEBUG)
	            Debug.Log(" message: " + error.getErrorMessage());
		
			// Errors go only to the latest show or fetch event; the Initializate event is not told
			// of a failed load.
			if (m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult (new EventResult (EventTypes.Failed, this));
			}
		}

		/**
         * Callback for when an ad is loaded.
         */
		private void OnAdLoaded ()
		{
			// Both events hear FetchSuccess, so when they are the same object it receives it
			// twice.
			if (m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null) {
				m_eventAdvertising.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
			}
			
			if (m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
			}
		}
		
		/**
         * Callback when an ad is clicked.
         */
		private void OnAdClicked ()
		{
			if (m_event != null && m_event.CallbackResult != null) {
				// A click counts as completion: it is reported as Finished and marks the ad so
				// dismissal leaves out Skipped.
				m_finishedInterstinal = true;
				m_event.CallbackResult (new EventResult (EventTypes.Finished, this));
			}
		}
		
		/**
         * Callback for when an interstitial ad is displayed.
         */
		private void OnInterstitialDisplayed ()
		{
			if (m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult (new EventResult (EventTypes.Opened, this));
			}
		}
		
		/**
         * Callback for when the interstitial ad is closed.
         */
		private void OnInterstitialDismissed ()
		{
			if (m_event != null && m_event.CallbackResult != null) {
				// Example: displayed then dismissed without a click gives Opened, Skipped, Closed;
				// with a click it gives Opened, Finished, Closed.
				if (!m_finishedInterstinal)
					m_event.CallbackResult (new EventResult (EventTypes.Skipped, this));
				m_event.CallbackResult (new EventResult (EventTypes.Closed, this));
			}

			// Reset outside the null check so the next ad starts unclicked even when no event was
			// stored.
			m_finishedInterstinal = false;
		}
		
		#endregion

	}
}
