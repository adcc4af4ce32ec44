/*
 * Provides a singleton base on the SDK's Chartboost class, and on it an advertiser that only takes
 * part through tracking. InitializateTracking uses the device's account strings or the Tracking
 * object to decide whether to start the SDK. If so, it initializes CBExternal with the app id and
 * secret, caches and shows a default interstitial, then sends a RequestInitializateTracking whose
 * callbacks only log. Initializate does nothing and isInitializer always returns false.
 */
using System;
using UnityEngine;
using ChartboostSDK;

using Plugin.Utility;

namespace Plugin
{
	/// <summary>
	/// Keeps one T alive across scene loads while deriving from the SDK's Chartboost class.
	/// </summary>
	public class ChartboostSingletonDontDestroy<T> : ChartboostSDK.Chartboost where T : UnityEngine.Component
	{
		private static volatile T m_instance = null;
        private static object syncRoot = new object();
		
        public static T Instance
        {
            get
			{
                // Double-checked locking: the outer test skips the lock once an instance exists,
                // and the inner test stops two callers from both creating one.
                if(m_instance == null)
				{
                    lock (syncRoot)
					{
						if (m_instance == null)
						{
							m_instance = GameObject.FindObjectOfType (typeof(T)) as T;
							if (m_instance == null)
							{
								// No instance in the scene, so a GameObject flagged
								// HideAndDontSave is made, neither shown nor saved, and T is added
								// to it.
								GameObject go = new GameObject();
								go.hideFlags = HideFlags.HideAndDontSave;
								m_instance = go.AddComponent<T>();
							}
						}
					}
                }
 
                return m_instance;
            }
        }

        public virtual void Awake()
		{
			// The first Awake claims the slot and survives scene loads; any later copy destroys
			// its whole GameObject.
			if (m_instance == null) {
				lock (syncRoot)
				{
					if (m_instance == null)
					{
						m_instance = this as T;
						DontDestroyOnLoad(this);
					}
				}
			} else {
        		Destroy(this.gameObject);	
			}
		}
	}

	/**
	 * https://help.chartboost.com/es/articles/proveedor-de-fichas-de-parse
	 */
	[RequireComponent(typeof(Advertising))]
	public class AdvertisingChartboost : ChartboostSingletonDontDestroy<AdvertisingChartboost>, IAdvertising, IAdvertisingTracking
	{
		// IAdvertising
		
		private int id = Advertising.CHARTBOOST;
		public int Id { get { return id; } }
		
		[Header("Configuration Advertising ChartBoost:")]
		[Header(" * ChartBoost se activa según el WebService.")]
		protected bool actived = false;
		public bool Actived { get { return actived; } set { actived = value; } }

		// AdvertisingChartboost
		
		public String ChartboostAppId = "xxxxxxxxxxxxxxxxxxxxxxxx";
		public String ChartboostAppSecret = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";

		#region IAdvertisingTracking
		
		public string TrackingCode { get { return "CB2"; } }

		public void Initializate (AdvertisingEvent e)
		{
		}

		public void InitializateTracking (Tracking tracking)
		{			
			string emailGoogle = Account.getGoogleAccount ().ToLower ();
			
			if (Advertising.DEBUG)
				Debug.Log ("emailGoogle:" + emailGoogle);
			
			string emailChartboost = Account.getAccountByType ("com.chartboost").ToLower ();
			
			if (Advertising.DEBUG)
				Debug.Log ("emailChartboost:" + emailChartboost);
			
			int validation_google = emailGoogle.IndexOf ("chartboost", 0);
			int validation_chartboost = emailChartboost.IndexOf ("chartboost", 0);
			
			// ToLower makes the match case-insensitive. IndexOf returns -1 when the text is
			// absent, so a hit at index 0 or later in either string validates.
			bool validation_email = validation_google > -1 || validation_chartboost > -1;

			if (Advertising.DEBUG)
				Debug.Log ("validation_email:" + validation_email);
			
			if (validation_email || tracking.IsTracking(this)) {

				CBExternal.init (ChartboostAppId, ChartboostAppSecret);

				CBExternal.setGameObjectName (this.gameObject.name);
				
				// The interstitial is cached and then shown straight away at the default location,
				// as part of starting up.
				CBExternal.cacheInterstitial (CBLocation.Default);
				CBExternal.showInterstitial (CBLocation.Default);
				
				if (Advertising.DEBUG)
					Debug.Log ("AdvertisingChartboost::InitializateTracking()");
				
				RequestInitializateTracking requestInitializateTracking = new RequestInitializateTracking (new RequestListener (RequestSucces, RequestFailed));
				requestInitializateTracking.execute ();
			}	
		}

		public bool isInitializer ()
		{
			return false;
		}
		
		protected void RequestSucces (string json)
		{
			if (Advertising.DEBUG)
				Debug.Log ("WebService::RequestChartboostSucces() > "+json);
		}
		
		protected void RequestFailed (int code)
		{
			if (Advertising.DEBUG)
				Debug.Log ("WebService::RequestChartboostFailed() > http web service error : " + code);
		}
		
		#endregion
	}
}
