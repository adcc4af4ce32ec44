/*
 * Fills the IAdvertising and IAdvertisingInterstitial slots for an offerwall without loading or
 * showing anything itself. Initializate, ShowInterstitial and FetchInterstitial only store the
 * caller's AdvertisingEvent, logging when DEBUG is on, and availability is reported as false. Each
 * public On method sends one EventTypes value to the stored event, so whatever calls them decides
 * which results the caller sees.
 */
using UnityEngine;

namespace Plugin
{
	/**
	 * https://www.alert-offers.com/
	 */
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingOfferwall : SingletonDontDestroy<AdvertisingOfferwall>, IAdvertising, IAdvertisingInterstitial
	{
		
		
		// IAdvertising
		
		private int id = Advertising.OFFERWALL;
		public int Id { get { return id; } }
		
		[Header("Configuration Advertising Offerwall:")]
		public bool actived = false;
		public bool Actived { get { return actived; } set { actived = value; } }

		/**
		 * Disable the call automatic.
		 */
		public bool disabledAutomaticFetchInterstitial = false;
		public bool DisabledAutomaticFetchInterstitial { get { return disabledAutomaticFetchInterstitial; } set { disabledAutomaticFetchInterstitial = value; } }
		
		// AdvertisingOfferwall
		
		private bool m_initializer = false;
		/// <summary>
		/// Shared by Initializate, show and fetch. Each non-null argument replaces it, so the On
		/// methods answer whoever registered last.
		/// </summary>
		private AdvertisingEvent m_eventOfferwall;
		private Offerwall m_offerwall;
		
		#region IAdvertisingInterstitial
		
		/// <summary>
		/// Aliases actived, so enabling interstitials is the same as activating the advertiser.
		/// </summary>
		public bool EnabledInterstitial { get { return actived; } set { actived = value; } }

		public void Initializate (AdvertisingEvent e)
		{
			m_eventOfferwall = e;
			
			// With actived true it only logs; no ad object is created and m_initializer is left as
			// it is.
			if (actived) {
				if (Advertising.DEBUG)
					Debug.Log ("AdvertisingOfferwall::Initializate()");
				if (Advertising.DEBUG)
					Debug.Log ("AdvertisingOfferwall DISABLED MACRO");
			}
		}

		public bool isInitializer ()
		{
			return m_initializer;
		}

		public bool ShowInterstitial (AdvertisingEvent e = null)
		{
			if (e != null) {
				m_eventOfferwall = e;
			}

			// Returns false without sending Failed, so a caller waiting on its event gets no
			// callback from this call.
			return false;
		}

		public void FetchInterstitial (AdvertisingEvent e = null)
		{
			if (e != null) {
				m_eventOfferwall = e;
			}
		}

		public bool isAvailableInterstitial ()
		{
			return false;
		}

		public void OnFetchFailed() {
			// Each On method checks both the event and its callback, so calling one before any
			// event is stored does nothing.
			if (m_eventOfferwall != null && m_eventOfferwall.CallbackResult != null) {
				m_eventOfferwall.CallbackResult (new EventResult (EventTypes.FetchFailed, this));
			}
		}
		
		public void OnFetchSuccess() {
			if (m_eventOfferwall != null && m_eventOfferwall.CallbackResult != null) {
				m_eventOfferwall.CallbackResult (new EventResult (EventTypes.FetchSuccess, this));
			}
		}
		
		public void OnFailed() {
			if (m_eventOfferwall != null && m_eventOfferwall.CallbackResult != null) {
				m_eventOfferwall.CallbackResult (new EventResult (EventTypes.Failed, this));
			}
		}
		
		public void OnOpened() {
			if (m_eventOfferwall != null && m_eventOfferwall.CallbackResult != null) {
				m_eventOfferwall.CallbackResult (new EventResult (EventTypes.Opened, this));
			}
		}
		
		public void OnFinished() {
			if (m_eventOfferwall != null && m_eventOfferwall.CallbackResult != null) {
				m_eventOfferwall.CallbackResult (new EventResult (EventTypes.Finished, this));
			}
		}
		
		public void OnSkipped() {
			if (m_eventOfferwall != null && m_eventOfferwall.CallbackResult != null) {
				m_eventOfferwall.CallbackResult (new EventResult (EventTypes.Skipped, this));
			}
		}
		
		public void OnClosed() {
			if (m_eventOfferwall != null && m_eventOfferwall.CallbackResult != null) {
				m_eventOfferwall.CallbackResult (new EventResult (EventTypes.Closed, this));
			}
		}

		#endregion

	}
}
