/*
 * Wraps Google Mobile Ads banners and interstitials behind the IAdvertising, IAdvertisingBanner
 * and IAdvertisingInterstitial interfaces. When actived, Initializate builds one AdRequest.Builder
 * used by every later load, then creates the interstitial. The banner is built separately by
 * ConfigurateBanner, which must run before the banner calls do anything. Load, open, close and
 * leave-application handlers on the SDK objects turn into EventResult values sent to the event
 * stored for each ad type; interstitial loads also go to the global event. Showing or hiding the
 * banner updates UnityPlayerResizable padding, so the game view can sit beside the banner instead
 * of under it.
 */
using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using Plugin.Unity;
namespace Plugin
{
	//Google AdMobile
	[RequireComponent (typeof (Advertising))]
	public class AdvertisingAdMobile : SingletonDontDestroy<AdvertisingAdMobile>, IAdvertising, IAdvertisingBanner, IAdvertisingInterstitial
	{
		[Header("Configuration Advertising AdMobile:")]
		public bool actived;
        /// <summary>
        /// While false, the interstitial is loaded as soon as it is created and again after each
        /// close or leave-application event.
        /// </summary>
        public bool disabledAutomaticFetchInterstitial;
        public bool disabledAutomaticFetchBanner;
        /// <summary>
        /// When true, a shown banner pads the game view by the banner height on the banner's edge;
        /// see updateOverlap.
        /// </summary>
        public bool disabledOverlapBanner;
        public BannerPosition positionBanner;
		
		//Internal:
		public string AdMobileBannerId		= "ca-app-pub-xxxxxxxxxxxxxxxx/hhhhhhhhhh";
		public string AdMobileInterstitialId	= "ca-app-pub-xxxxxxxxxxxxxxxx/hhhhhhhhhh";
		protected AdSize sizeBanner 			= AdSize.SmartBanner;
		[Header("Configuration Advertising Enabled:")]
		[Space(10)]
		public bool enabledInterstitial		= false;
		public bool enabledBanner			= false;
		[Header("Configuration Test Device:")]
		[Space(10)]
		public bool AdMobileEnabledTestDevice	= false;
		/// <summary>
		/// Used only when AdMobileEnabledTestDevice is true, and each id is added after the
		/// simulator.
		/// </summary>
		public string[] AdMobileTestDevices;
		
		//----------------------------------------------------------
		//	Global
		//----------------------------------------------------------
		private int id 							= Advertising.ADMOBILE;
		public int Id
		{
			get { 	return id;										}
		}
		
		public bool Actived
		{
			get	{	return actived;									}
			set	{	actived = value;								}
		}
		
		public bool DisabledAutomaticFetchInterstitial
		{
			get	{	return disabledAutomaticFetchInterstitial;		}
			set	{	disabledAutomaticFetchInterstitial = value;		}
		}
		
		public bool DisabledAutomaticFetchBanner
		{
			get	{	return disabledAutomaticFetchBanner;			}
			set	{	disabledAutomaticFetchBanner = value;			}
		}
		
		public bool DisabledOverlapBanner
		{
			get	{	return disabledOverlapBanner;					
			}
			// Reapplies padding at once, so the new setting takes effect on a banner that is
			// already shown.
			set	{	disabledOverlapBanner = value;
				updateOverlap();					
			}
		}
		
		public bool EnabledInterstitial
		{
			get	{	return enabledInterstitial;						}
			set	{
				enabledInterstitial = value;
                // Creates the interstitial late when it is enabled after a successful
                // Initializate. The null check stops a second instance and duplicate handler
                // subscriptions.
                if (actived && enabledInterstitial && m_initializer && m_interstitial == null) InitializateInterestinal();				
			}
		}
		
		public bool EnabledBanner
		{
			get	{	return enabledBanner;							}
			set	{
				enabledBanner = value;
			}
		}
		
		/// <summary>
		/// Set when the user leaves the app from the interstitial. On close it decides between
		/// sending Skipped or a plain Closed, and it is then reset.
		/// </summary>
		private bool m_finished;
		private bool m_initializer = false;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_eventInterstitial;
		private AdvertisingEvent m_eventBanner;
		/// <summary>
		/// True only between a banner load and a failed load or a reconfiguration. It gates
		/// ShowBanner and FetchBanner.
		/// </summary>
		private bool m_availableBanner = false;
        /// <summary>
        /// Whether ShowBanner made the banner visible; updateOverlap reads it to decide the
        /// padding.
        /// </summary>
        private bool m_showBanner = false;
        
        private BannerView m_banner;
		private InterstitialAd m_interstitial;
		/// <summary>
		/// Created only in Initializate, so every fetch relies on Initializate having run with
		/// actived true. Build is called afresh for each load.
		/// </summary>
		private AdRequest.Builder m_adMobileBuilder;
		
		//----------------------------------------------------------
		//	Initializate Method
		//----------------------------------------------------------
		public void Initializate(AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			if(actived)
			{
				if(Advertising.DEBUG) Debug.Log("AdvertisingAdMobile::Initializate()");
				
				m_adMobileBuilder = new AdRequest.Builder();
				if(AdMobileEnabledTestDevice)
				{	// Add some test devices (replace with your own device IDs).
                    m_adMobileBuilder.AddTestDevice(AdRequest.TestDeviceSimulator);
					foreach(string device in AdMobileTestDevices) {
						 m_adMobileBuilder.AddTestDevice(device);
					}
				}
				
				// Set before the interstitial is created, because its automatic fetch and
				// isAvailableInterstitial both check m_initializer.
				m_initializer = true;
				if(enabledInterstitial) InitializateInterestinal();
			}
		}
		
		protected void InitializateInterestinal()
		{
			// Handlers are attached before any load so that the first load result is caught.
			m_interstitial = new InterstitialAd(AdMobileInterstitialId);
			
			m_interstitial.OnAdOpening 			+= AdOpenedInterstitial;
			m_interstitial.OnAdFailedToLoad     += AdFailedToLoadInterstitial;
            m_interstitial.OnAdLoaded           += AdLoadedInterstitial;
            m_interstitial.OnAdClosed           += AdClosedInterstitial;
			m_interstitial.OnAdLeavingApplication += AdLeftApplicationInterstitial;
			
			if( !disabledAutomaticFetchInterstitial) FetchInterstitial();
		}
		
		public bool isInitializer() {
			return m_initializer;
		}
		
		//----------------------------------------------------------
		//	Method Interstitial
		//----------------------------------------------------------
		public bool ShowInterstitial(AdvertisingEvent e = null)
		{
			// When no loaded ad exists, the caller hears Failed at once. On success the outcome
			// arrives later through the interstitial handlers.
			if( e != null) m_eventInterstitial = e;
			if(isAvailableInterstitial())
			{
				m_interstitial.Show();
				return true;
			}
			else {
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null)
					m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Failed, this) );
			}
			return false;
		}
		
		public void FetchInterstitial(AdvertisingEvent e = null)
		{
			if( e != null) m_eventInterstitial = e;
			// A load is requested only when nothing is loaded yet. An ad that is already loaded is
			// reported as FetchSuccess at once. Without an interstitial (not initialized, or
			// interstitials never enabled) the caller gets FetchFailed, as for a failed load.
			if(m_interstitial == null) {
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null)
					m_eventInterstitial.CallbackResult( new EventResult(EventTypes.FetchFailed, this) );
			}
			else if(!isAvailableInterstitial()) m_interstitial.LoadAd(m_adMobileBuilder.Build());
			else if(m_initializer && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
			}
		}
		
		public bool isAvailableInterstitial()
		{
			// All three must hold: the class is initialized, the interstitial exists and the SDK
			// reports a loaded ad.
			return m_initializer && m_interstitial != null && m_interstitial.IsLoaded();
		}
		
		//----------------------------------------------------------
		//	Method Banner
		//----------------------------------------------------------
		public bool ConfigurateBanner(AdvertisingEvent e = null)
		{
			// Replaces any previous banner. The old one is hidden if shown and destroyed, and the
			// show, load and padding state is reset before a new hidden BannerView is made. Any
			// exception, for example from FetchBanner when the request builder was never created,
			// leaves m_banner null and returns false.
			try
			{
				if( e != null) m_eventBanner = e;
				if(m_banner != null) {
					if(m_showBanner) m_banner.Hide();
					m_banner.Destroy();
				}
                m_showBanner = false;
                m_availableBanner = false;
                updateOverlap();

				// The explicit cast maps BannerPosition to AdPosition by underlying integer value,
				// so both enums must list positions in the same order.
				m_banner = new BannerView(AdMobileBannerId, sizeBanner, (GoogleMobileAds.Api.AdPosition)positionBanner);
				m_banner.OnAdOpening 			+= AdOpenedBanner;
				m_banner.OnAdFailedToLoad     	+= AdFailedToLoadBanner;
				m_banner.OnAdLoaded           	+= AdLoadedBanner;
				m_banner.OnAdClosed           	+= AdClosedBanner;
				m_banner.OnAdLeavingApplication += AdLeftApplicationBanner;
                // Kept hidden after creation, so it only appears through ShowBanner once loaded.
                m_banner.Hide();

				if( !disabledAutomaticFetchBanner) FetchBanner();
				
				return true;
			}
			catch(Exception) {
			}
			m_banner = null;
			return false;
		}
		
		public bool isConfigurateBanner()
		{
			return m_banner != null;
		}

        /// <summary>
        /// Pads the game view on the banner's edge by the banner height, in dp, while the banner is
        /// shown and overlap is disabled. Hiding, or allowing overlap, resets that edge to 0. The
        /// other edges keep their current padding.
        /// </summary>
        private void updateOverlap()
        {
            if (m_showBanner && disabledOverlapBanner)
            {
                switch (positionBanner)
                {
                    case BannerPosition.Bottom:
                    case BannerPosition.BottomLeft:
                    case BannerPosition.BottomRight:
                        UnityPlayerResizable.setPaddingDp(UnityPlayerResizable.PaddingDpLeft, UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingDpRight, getHeightBanner());
                        break;

                    case BannerPosition.Top:
                    case BannerPosition.TopLeft:
                    case BannerPosition.TopRight:
                       UnityPlayerResizable.setPaddingDp(UnityPlayerResizable.PaddingDpLeft, getHeightBanner(), UnityPlayerResizable.PaddingDpRight, UnityPlayerResizable.PaddingDpBottom);
                        break;
                }
                // A position not listed in the switch leaves the padding unchanged, but this flag
                // is still set.
                bannerScale.show = true;
            }
            else
            {
                switch (positionBanner)
                {
                    case BannerPosition.Bottom:
                    case BannerPosition.BottomLeft:
                    case BannerPosition.BottomRight:
                        UnityPlayerResizable.setPaddingDp(UnityPlayerResizable.PaddingDpLeft, UnityPlayerResizable.PaddingDpTop, UnityPlayerResizable.PaddingDpRight, 0);
                        break;

                    case BannerPosition.Top:
                    case BannerPosition.TopLeft:
                    case BannerPosition.TopRight:
                       UnityPlayerResizable.setPaddingDp(UnityPlayerResizable.PaddingDpLeft, 0, UnityPlayerResizable.PaddingDpRight, UnityPlayerResizable.PaddingDpBottom);
                        break;
                }
            }
        }
				
		public bool ShowBanner()
		{
			// Shows only an existing, loaded banner that is not already shown, and then pads the
			// game view if overlap is disabled.
			if(m_banner != null && !m_showBanner && isAvailableBanner()) {
				m_banner.Show();
                m_showBanner = true;
                updateOverlap();
				return (true);
			}
            m_showBanner = false;
            return (false);
		}
		
		public void HideBanner()
		{
			// Without a banner this does nothing. Otherwise the padding on the banner's edge
			// returns to 0.
			if(m_banner != null) {
				m_banner.Hide();
                m_showBanner = false;
                updateOverlap();
			}
		}
		
		public bool isShowBanner()
		{
			// Also requires a loaded banner, so a shown banner whose later load fails reports
			// false.
			return m_banner != null && m_showBanner && m_availableBanner;
		}
		
		public void FetchBanner()
		{
			// With no banner nothing happens and no callback fires, unlike FetchInterstitial. A
			// banner that is already loaded reports FetchSuccess at once instead of reloading.
			if(m_banner != null) {
				if(!isAvailableBanner()) m_banner.LoadAd(m_adMobileBuilder.Build());
				else if(m_eventBanner != null && m_eventBanner.CallbackResult != null) {
					m_eventBanner.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
				}
			}
		}
		
		public bool isAvailableBanner()
		{
			return m_banner != null && m_availableBanner;
		}
		
        /// <summary>
        /// Estimates banner height in dp from screen pixels. A height up to 400 gives 32, up to 720
        /// gives 50, and anything taller gives 90. A height-to-width ratio of 0.6 or less scales
        /// that by 0.64, and a side of 1280 or more forces 32. For 400 x 800 (height x width), 32
        /// times 0.64 is 20.48, truncated to 20; for 800 x 480 the result is 90.
        /// </summary>
        public int getHeightBanner()
        {
            Debug.Log("h " + Screen.height);
            Debug.Log("w " + Screen.width);
            float h = Screen.height;
            float w = Screen.width;
            Debug.Log("a " + (h / w));
            float height = h <= 400 ? 32
                    : h <= 720 ? 50
                        : 90;
            if (h / w <= 0.60f) height *= 0.64f;
            if (Screen.height >= 1280 || Screen.width >= 1280) height = 32;
            return (int)height;
        }

		//----------------------------------------------------------
		//Event Admobile Interstitial
		//----------------------------------------------------------
		
		protected void AdOpenedInterstitial(object sender, System.EventArgs args)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Opened, this) );
			}
		}

		/// <summary>
		/// A load is reported twice: to the global event from Initializate and to the interstitial
		/// event.
		/// </summary>
		protected void AdLoadedInterstitial(object sender, System.EventArgs args)
		{
			if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null) {
				m_eventAdvertising.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
			}
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
			}
		}
		
		protected void AdFailedToLoadInterstitial(object sender, AdFailedToLoadEventArgs args)
		{
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult( new EventResult(EventTypes.FetchFailed, this) );
			}
		}

		protected void AdClosedInterstitial(object sender, System.EventArgs args)
		{
			// The next ad is requested first. The listener then hears Skipped (when the user did
			// not leave the app) and then Closed.
			if( !disabledAutomaticFetchInterstitial ) FetchInterstitial();
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				if(!m_finished)
					 m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Skipped, this) );
				m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Closed, this) );
			}
			m_finished = false;
		}
		
		protected void AdLeftApplicationInterstitial(object sender, System.EventArgs args)
		{
			if( !disabledAutomaticFetchInterstitial ) FetchInterstitial();
			if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				// Leaving the app counts as finishing the ad. The flag is set only when a callback
				// is registered, so without one a later close has nothing to report anyway.
				m_finished = true;
				m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Finished, this) );
			}
		}
		
		//Event Admobile Banner:
		
		protected void AdOpenedBanner(object sender, System.EventArgs args)
		{
			if(m_eventBanner!= null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult( new EventResult(EventTypes.Opened, this) );
			}
		}

		protected void AdLoadedBanner(object sender, System.EventArgs args)
		{
			// Marked available before notifying, so a listener that calls ShowBanner from
			// FetchSuccess sees the loaded banner.
			m_availableBanner = true;
			if(m_eventBanner!= null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
			}
		}
		
		protected void AdFailedToLoadBanner(object sender, AdFailedToLoadEventArgs args)
		{
			// A failed load makes the banner unavailable, which also stops ShowBanner and makes
			// isShowBanner false.
			m_availableBanner = false;
			if(m_eventBanner != null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult( new EventResult(EventTypes.FetchFailed, this) );
			}
		}

		protected void AdClosedBanner(object sender, System.EventArgs args)
		{
			if(m_eventBanner!= null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult( new EventResult(EventTypes.Closed, this) );
			}
		}
		
		protected void AdLeftApplicationBanner(object sender, System.EventArgs args)
		{
			// A click that leaves the app is reported as Finished, as for the interstitial.
			if(m_eventBanner!= null && m_eventBanner.CallbackResult != null) {
				m_eventBanner.CallbackResult( new EventResult(EventTypes.Finished, this) );
			}
		}
		//----------------------------------------------------------
	}
}
