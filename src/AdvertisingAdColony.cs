/*
 * Adapts an AdColony video source to the IAdvertising and IAdvertisingVideo interfaces without
 * loading or showing anything itself. ShowVideo and FetchVideo only remember the caller's
 * AdvertisingEvent. The public On... callback methods turn video start, finish and zone
 * availability into EventResult values sent to that event. Initializate stores the global event
 * and, when active, only logs.
 */
using UnityEngine;
namespace Plugin
{
	//AdColony
	[RequireComponent (typeof (Advertising))]
	public class AdvertisingAdColony : SingletonDontDestroy<AdvertisingAdColony>, IAdvertising, IAdvertisingVideo
	{
		public bool actived;
		
		//Configuration Advertising:
		public string AdColonyVersion 		= "version:1.0,store:google";
		public string AdColonyAppId 		= "appxxxxxxxxxxxxxxxxx";
		public string AdColonyZoneId		= "vzxxxxxxxxxxxxxxxxxx";
		
		//----------------------------------------------------------
		//	Global
		//----------------------------------------------------------
		private int id 							= Advertising.ADCOLONY;
		public int Id
		{
			get 					{ 	return id;								}
		}
		
		public bool Actived 
		{
			get						{	return actived;							}
			set						{	actived = value;						}
		}
		
		/// <summary>
		/// Reads always return true and writes are ignored, so automatic video fetching always
		/// appears disabled for this provider.
		/// </summary>
		public bool DisabledAutomaticFetchVideo
		{
			get						{	return true;							}
			set						{											}
		}
		
		/// <summary>
		/// Shares the actived field with Actived, so turning video off also deactivates the
		/// provider.
		/// </summary>
		public bool EnabledVideo
		{
			get						{	return actived;							}
			set						{	actived = value;						}
		}
		
		private bool m_available 	= false;
		private bool m_initializer = false;
		private AdvertisingEvent m_eventAdvertising;
		/// <summary>
		/// Event for video results. ShowVideo or FetchVideo set it only when given a non-null
		/// argument, so a call with null keeps the previous listener.
		/// </summary>
		private AdvertisingEvent m_event;
		
		//----------------------------------------------------------
		//	Initializate Method
		//----------------------------------------------------------
		public void Initializate(AdvertisingEvent e)
		{
			m_eventAdvertising = e;
			
			if(actived) 	
			{
				if(Advertising.DEBUG) Debug.Log("AdvertisingAdColony::Initializate()");
				
				if(Advertising.DEBUG) Debug.Log("AdvertisingAdColony DISABLED MACRO");
			}
		}
		
		public bool isInitializer() {
			return m_initializer;
		}
		
		//----------------------------------------------------------
		//	Method Video
		//----------------------------------------------------------
		public bool ShowVideo(AdvertisingEvent e = null)
		{
			if( e != null) m_event = e;
			// The event is kept for the callbacks, but the call always reports that no video was
			// shown.
			return false;
		}
		
		//Not need for AdColony
		public void FetchVideo(AdvertisingEvent e = null)
		{
			if( e != null) m_event = e;
		}

		public bool isAvailableVideo()
		{
			return false;
		}
		
		//----------------------------------------------------------
		//Event ADColony Interstitial
		//----------------------------------------------------------
        public void OnVideoFinishedWithInfo(AdColonyAd ad_shown) {}
        
        public void OnVideoFinished(bool ad_shown)
        {
        	// Sends Finished or Failed according to ad_shown, then always Closed, so a listener
        	// gets two results per call. With no registered callback nothing is sent.
        	if(m_event != null && m_event.CallbackResult != null)
        	{
				if( ad_shown )
					m_event.CallbackResult( new EventResult(EventTypes.Finished, this) );
				else
					m_event.CallbackResult( new EventResult(EventTypes.Failed, this) );
				
        		m_event.CallbackResult( new EventResult(EventTypes.Closed, this) );
        	}
        }
		public void OnVideoStarted()
		{
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult( new EventResult(EventTypes.Opened, this) );
			}
		}
		
		public void OnAdAvailabilityChange(bool availability, string zoneId)
		{
			// Availability counts only for the configured zone. True for any other zone id still
			// sets m_available to false and reports FetchFailed.
			m_available = availability && zoneId == AdColonyZoneId;
			if(m_event != null && m_event.CallbackResult != null) {
				m_event.CallbackResult( m_available ? new EventResult(EventTypes.FetchSuccess, this) : new EventResult(EventTypes.FetchFailed, this) );
			}
		}
		
		//----------------------------------------------------------
	}
}
