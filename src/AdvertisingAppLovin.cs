/*
 * Drives AppLovin interstitials and rewarded videos through the static AppLovin API, behind the
 * IAdvertising, IAdvertisingInterstitial and IAdvertisingVideo interfaces. Initializate gives the
 * SDK the key, this game object's name as listener and a rewarded-video username, then preloads
 * the enabled formats. Availability is asked of the SDK on each call rather than cached, except
 * for a quota flag on video. Results arrive as strings in onAppLovinEventReceived, which matches
 * them against tokens and forwards EventResult values to the event stored for each format.
 */
using UnityEngine;
using Plugin.Utility;
namespace Plugin
{
	//AppLovin
	[RequireComponent (typeof (Advertising))]
	public class AdvertisingAppLovin : SingletonDontDestroy<AdvertisingAppLovin>, IAdvertising, IAdvertisingInterstitial, IAdvertisingVideo
	{
		[Header(" * La activación del Test Mode se realiza desde la web.")]
		[Header("Configuration Advertising AppLovin:")]
		public bool actived;
        public bool disabledAutomaticFetchInterstitial;
        public bool disabledAutomaticFetchVideo;
		
		[Space(10)]
		[Header("Configuration Advertising Enabled:")]
		public bool enabledInterstitial;
		/// <summary>
		/// The enabled flags only gate the automatic preloads in Initializate; the Show and Fetch
		/// calls do not check them.
		/// </summary>
		public bool enabledVideo;
		
		//Internal:
		public string AppLovinSdkKey 		= "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
		public string AppLovinReportKey 	= "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
		
		private int id 							= Advertising.APPLOVIN;
		
		
		//----------------------------------------------------------
		//	Global
		//----------------------------------------------------------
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
		
		public bool DisabledAutomaticFetchVideo
		{
			get	{	return disabledAutomaticFetchVideo;				}
			set	{	disabledAutomaticFetchVideo = value;			}
		}
		
		public bool EnabledInterstitial
		{
			get	{	return enabledInterstitial;						}
			set	{	enabledInterstitial = value;					}
		}
		
		public bool EnabledVideo
		{
			get	{	return enabledVideo;							}
			set	{	enabledVideo = value;							}
		}
	
		
		/// <summary>
		/// Set by a REWARDOVERQUOTA event. It keeps isAvailableVideo false, and nothing in this
		/// class clears it.
		/// </summary>
		private bool m_videoOverQuota		= false;
		private bool m_initializer 			= false;
		/// <summary>
		/// These two record that the ad was completed (clicked, or reward approved), so the
		/// matching hide event sends Skipped only for ads left early. Each is reset on hide.
		/// </summary>
		private bool m_finishedInterstinal 	= false;
		private bool m_finishedVideo 		= false;
		private AdvertisingEvent m_eventAdvertising;
		private AdvertisingEvent m_eventInterstitial;
		private AdvertisingEvent m_eventVideo;
		
		//----------------------------------------------------------
		//	Initializate Method
		//----------------------------------------------------------
		public void Initializate(AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			if(actived)
			{
				if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::Initializate()");
            	
            	AppLovin.SetSdkKey(AppLovinSdkKey);
				// The SDK is given this object's name as its listener; onAppLovinEventReceived
				// below parses the event strings.
				AppLovin.SetUnityAdListener(gameObject.name);
				AppLovin.SetRewardedVideoUsername(Account.getGoogleAccount());
				AppLovin.InitializeSdk();
			
				// Set before the preloads, because the availability checks in the fetch methods
				// require it.
				m_initializer = true;
	            if(!disabledAutomaticFetchInterstitial && enabledInterstitial) FetchInterstitial();
				if(!disabledAutomaticFetchVideo && enabledVideo) FetchVideo();
			}
		}
		
		public bool isInitializer() {
			return m_initializer;
		}
		
		//----------------------------------------------------------
		//	Method Interstitial
		//----------------------------------------------------------
		public bool ShowInterstitial(AdvertisingEvent e = null)
		{
			if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::ShowInterstitial()");
			if( e != null) m_eventInterstitial = e;
			// Without a preloaded interstitial the caller hears Failed at once. A shown one
			// reports through the DISPLAYEDINTER and HIDDENINTER events.
			if(isAvailableInterstitial())
			{
				AppLovin.ShowInterstitial();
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
			if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::FetchInterstitial()");
			// Preloads only when nothing is ready. An interstitial that is already preloaded is
			// reported as FetchSuccess at once.
			if(!isAvailableInterstitial()) AppLovin.PreloadInterstitial();
			else if(m_initializer && m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
				m_eventInterstitial.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
			}
		}
		
		public bool isAvailableInterstitial()
		{
			return m_initializer && AppLovin.HasPreloadedInterstitial();
		}
		
		//----------------------------------------------------------
		//	Method Video
		//----------------------------------------------------------
		public bool ShowVideo(AdvertisingEvent e = null)
		{
			if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::ShowVideo()");
			if( e != null) m_eventVideo = e;
			if(isAvailableVideo())
			{
				AppLovin.ShowRewardedInterstitial();
				return true;
			}
			else {
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null)
					m_eventVideo.CallbackResult( new EventResult(EventTypes.Failed, this) );
			}
			return false;
		}
		
		public void FetchVideo(AdvertisingEvent e = null)
		{
			if( e != null) m_eventVideo = e;
			if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::FetchVideo()");
			// When a video is already ready, success goes both to the global event and to the
			// video event. While over quota, isAvailableVideo stays false, so this requests
			// another load.
			if(!isAvailableVideo()) AppLovin.LoadRewardedInterstitial();
			else
			{
				if(m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null) {
					m_eventAdvertising.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
				}
				if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
					m_eventVideo.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
				}
			}
		}
		
		public bool isAvailableVideo()
		{
			// Needs initialization, no quota event and the SDK reporting a preloaded rewarded
			// video.
			return m_initializer && !m_videoOverQuota && AppLovin.IsPreloadedInterstitialVideo();
		}
		
		//----------------------------------------------------------
		//Event AppLovin
		//----------------------------------------------------------
		public void onAppLovinEventReceived(string ev)
		{
			//Event Interstitial
            if(ev.Contains("DISPLAYEDINTER"))
            {
            	// Every token test is a separate if, not else-if, so a string matching several
            	// tokens fires each of those branches in turn. Most tests use Contains, while
            	// LOADINTERFAILED and CLICKED must match the whole string. A displayed
            	// interstitial is reported as Opened.
            	if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::ShowInterstitial() > event received");
            	if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
					m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Opened, this) );
				}
            }
            
            if(ev.Contains("HIDDENINTER"))
            {
            	if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::LoadedInterstitial() > event received");
            	// The next interstitial is requested first. The listener then hears Skipped
            	// (unless a click marked the ad finished) and then Closed.
            	if(!disabledAutomaticFetchInterstitial) FetchInterstitial();
				if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
					if(!m_finishedInterstinal)
						 m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Skipped, this) );
					m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Closed, this) );
				}
				m_finishedInterstinal = false;
            }
            
            if(ev.Contains("LOADEDINTER"))
            {
            	if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::Interstitial::LoadedInterstitial() > event received");
            	if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
					m_eventInterstitial.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
				}
            }
            
            if(ev.Equals("LOADINTERFAILED"))
            {
            	if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
						m_eventInterstitial.CallbackResult( new EventResult(EventTypes.FetchFailed, this) );
				}
            }
            
            if(ev.Equals("CLICKED"))
            {
            	if(m_eventInterstitial != null && m_eventInterstitial.CallbackResult != null) {
            		// A click counts as finishing the interstitial, but only when a callback is
            		// registered, and it is reported to the interstitial event only.
            		m_finishedInterstinal = true;
					m_eventInterstitial.CallbackResult( new EventResult(EventTypes.Finished, this) );
				}
            }
            
            //Event Video
            if(ev.Contains("REWARDOVERQUOTA"))
            {
            	if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::Video::RewardedOverQuota() > event received");
            	// Once over quota, the video counts as unavailable for the rest of this object's
            	// life, and the listener hears FetchFailed.
            	m_videoOverQuota = true;
            	if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
					m_eventVideo.CallbackResult( new EventResult(EventTypes.FetchFailed, this) );
				}
            }
            
            if(ev.Contains("REWARDAPPROVEDINFO"))
            {
            	if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::Video::RewardedAprovedInfo() > event received");
            	if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
            		// An approved reward marks the video finished, so a hide after it sends Closed
            		// without Skipped.
            		m_finishedVideo = true;
            		m_eventVideo.CallbackResult( new EventResult(EventTypes.Finished, this) );
            	}
            }
            
            if(ev.Contains("LOADEDREWARDED"))
            {
            	if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::Video::LoadedRewarded() > event received");
            	if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
            		m_eventVideo.CallbackResult( new EventResult(EventTypes.FetchSuccess, this) );
            	}
            }
            
            if(ev.Contains("LOADREWARDEDFAILED"))
            {
            	if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::Video::LoadedRewardedFailed() > event received");
            	if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
            		m_eventVideo.CallbackResult( new EventResult(EventTypes.FetchFailed, this) );
            	}
            }
            
            if(ev.Contains("HIDDENREWARDED"))
            {
            	if(Advertising.DEBUG) Debug.Log("AdvertisingAppLovin::Video::HiddenRewarded() > event received");
    			// Mirrors HIDDENINTER for video. It refetches unless disabled, sends Skipped when
    			// no reward was approved, then sends Closed, and it resets the flag for the next
    			// video.
    			if(!disabledAutomaticFetchVideo) FetchVideo();
            	if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
            		if(!m_finishedVideo)
						m_eventVideo.CallbackResult( new EventResult(EventTypes.Skipped, this) );
					m_eventVideo.CallbackResult( new EventResult(EventTypes.Closed, this) );
            	}
            	m_finishedVideo = false;
            }
		}
		//----------------------------------------------------------
	}
}
