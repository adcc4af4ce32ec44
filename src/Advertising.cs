using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Plugin.Utility;

namespace Plugin
{
	public class Advertising : SingletonDontDestroy<Advertising>
	{

		public static readonly bool DEBUG = true;
      
		public static readonly int FACEBOOK	  = 1;
		public static readonly int HEYZAP	      = 2;
		public static readonly int ADMOBILE	= 3;
		public static readonly int APPLOVIN   = 4;
		public static readonly int UNITYADS = 5;
		public static readonly int STARTAPP   = 6;
		public static readonly int ADCOLONY   = 7;
		public static readonly int VUNGLE     = 8;
		public static readonly int CHARTBOOST = 9;
		public static readonly int SUPERSONIC = 10;
		public static readonly int APPNEXT    = 11;
		public static readonly int APPSFLYER  = 12;
      	public static readonly int POLLFISH   = 13;
      	public static readonly int OFFERWALL;


		[Header("Configuration Advertising:")]
		public bool useWebService = true;
		public bool enableRotationVideo;
		[Header("Configuration default:")]
		public bool enableOfferwall = true;
		public float updateStateNetwork = 2.0f;
		public bool enableRotationInterstitial = true;
		public bool enableBannerGameplay = true;
		public int frequencyInterstitial = 3;
		public int frequencyVideo;

		private int m_frequencyInterstitial;
		private int m_frequencyVideo;
		[Header("Configuration debug:")]
		public bool debugRequestPriority = false;
		public int[] priorityInterstital = new int[] { FACEBOOK, HEYZAP, ADMOBILE, APPLOVIN, UNITYADS, STARTAPP, ADCOLONY, VUNGLE };
		public int[] priorityInterstitalOut = new int[] { FACEBOOK, HEYZAP, APPLOVIN, UNITYADS, STARTAPP, ADCOLONY, VUNGLE };
		public int[] priorityVideo = new int[] { UNITYADS, HEYZAP, POLLFISH, APPLOVIN, ADCOLONY, VUNGLE };
		[Multiline(20)]
		public string requestPriority = string.Empty;


		public static Action OnNetworkConnected;
		public static Action OnNetworkDisconnected;

		private int m_connectionType;
		private bool m_connection;
		private bool m_initializate = false;
		private bool m_request = false;
		private RequestPriority m_requestPriority;
		private Dictionary<int, IAdvertising> m_advertisings;
		private Dictionary<int, IAdvertisingVideo> m_advertisingsVideo;
		private Dictionary<int, IAdvertisingInterstitial> m_advertisingsInterstitial;
		private Dictionary<int, IAdvertisingBanner> m_advertisingsBanner;
		private Dictionary<int, IAdvertisingTracking> m_advertisingsTracking;
      	private AdvertisingEvent m_eventShowInterstitial;
      	private AdvertisingEvent m_eventShowVideo;
      
		private bool m_cancel = false;
		private bool m_waitWebService = false;
		private bool m_fethInterstitial = false;
		private bool m_nextInterstitial = false;
		private bool m_endInterstitial = false;
		private bool m_isWaitFechInterstitial = false;
		private bool m_fethVideo = false;
		private bool m_nextVideo = false;
		private bool m_endVideo = false;

      
		private AdvertisingEvent EventInterstitialPriority = new AdvertisingEvent
		{
			CallbackResult = 
				delegate(EventResult e)
				{
					switch(e.EventType)
					{
						// FetchSuccess, Failed and the user's outcome (Skipped or Finished) drive the
						// priority routine's waits. Display events are also forwarded to the
						// caller's listener, if one is set.
						case EventTypes.FetchSuccess: { Advertising.Instance.FethInterstitial(); break; }
						case EventTypes.Failed: { Advertising.Instance.NextInterstitial(); break; }
						case EventTypes.Opened: { if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Opened, e.Advertising)); } break; }
						case EventTypes.Skipped: { Advertising.Instance.EndInterstitial(); if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Skipped, e.Advertising)); } break; }
						case EventTypes.Finished: { Advertising.Instance.EndInterstitial(); if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Finished, e.Advertising)); } break; }
						case EventTypes.Closed: { if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Closed, e.Advertising)); } break; }
					}
				}
		};
		private AdvertisingEvent EventInterstitialOutAndQuit = new AdvertisingEvent 
		{ 
			CallbackResult = 
				delegate(EventResult e)
				{
					switch(e.EventType)
					{
						case EventTypes.FetchSuccess: { if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, e.Advertising)); } break; }
						// Quitting follows the caller's callback, so the caller still sees the
						// result before the app exits.
						case EventTypes.Failed: { if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Failed, e.Advertising)); } Application.Quit(); break; }
						case EventTypes.Opened: { if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Opened, e.Advertising)); } break; }
						case EventTypes.Skipped: { if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Skipped, e.Advertising)); } Application.Quit(); break; }
						case EventTypes.Finished: { if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Finished, e.Advertising)); } Application.Quit(); break; }
						case EventTypes.Closed: { if(Advertising.Instance.m_eventShowInterstitial != null && Advertising.Instance.m_eventShowInterstitial.CallbackResult != null) { Advertising.Instance.m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Closed, e.Advertising)); } Application.Quit(); break; }
					}
				}
			};

		private AdvertisingEvent EventVideoPriority = new AdvertisingEvent
		{
			CallbackResult = 
				delegate(EventResult e)
				{
					switch(e.EventType)
					{
						case EventTypes.FetchSuccess: { Advertising.Instance.FethVideo(); break; }
						case EventTypes.Failed: { Advertising.Instance.NextVideo(); break; }
						case EventTypes.Opened: { if(Advertising.Instance.m_eventShowVideo != null && Advertising.Instance.m_eventShowVideo.CallbackResult != null) { Advertising.Instance.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Opened, e.Advertising)); } break; }
						case EventTypes.Skipped: { Advertising.Instance.EndVideo(); if(Advertising.Instance.m_eventShowVideo != null && Advertising.Instance.m_eventShowVideo.CallbackResult != null) { Advertising.Instance.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Skipped, e.Advertising)); } break; }
						case EventTypes.Finished: { Advertising.Instance.EndVideo(); if(Advertising.Instance.m_eventShowVideo != null && Advertising.Instance.m_eventShowVideo.CallbackResult != null) { Advertising.Instance.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Finished, e.Advertising)); } break; }
						case EventTypes.Closed: { if(Advertising.Instance.m_eventShowVideo != null && Advertising.Instance.m_eventShowVideo.CallbackResult != null) { Advertising.Instance.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Closed, e.Advertising)); } break; }
					}
				}
            };

		public Dictionary<int, IAdvertising> Advertisings { get { return this.m_advertisings; } }
      	public Dictionary<int, IAdvertisingVideo> AdvertisingsVideo { get { return this.m_advertisingsVideo; } }
      	public Dictionary<int, IAdvertisingInterstitial> AdvertisingInterstitial { get { return this.m_advertisingsInterstitial; } }
      	public Dictionary<int, IAdvertisingBanner> AdvertisingBanner { get { return this.m_advertisingsBanner; } }
      	public Dictionary<int, IAdvertisingTracking> AdvertisingTracking { get { return this.m_advertisingsTracking; } }

      	#region Priority Properties
      	private static readonly string ADVERTISING_CURRENT_PRIORITY_INTERSTITAL = "Advertising_current_interstital_priority";
      	private static readonly string ADVERTISING_CURRENT_PRIORITY_VIDEO = "Advertising_current_video_priority";
      	public static int CurrentPriorityInterstitial 
		{ 
			get
			{
				// A missing key is written as 0 and saved, so the rotation always starts at the
				// first entry of the list on a new install.
				if(!PlayerPrefs.HasKey(ADVERTISING_CURRENT_PRIORITY_INTERSTITAL)) { PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY_INTERSTITAL, 0); PlayerPrefs.Save(); }
				return PlayerPrefs.GetInt(ADVERTISING_CURRENT_PRIORITY_INTERSTITAL);
			}
			set
			{
				PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY_INTERSTITAL, value);
				PlayerPrefs.Save();
			}
		}

      	public static int CurrentPriorityVideo 
      	{ 
      		get
      		{
      			if(!PlayerPrefs.HasKey(ADVERTISING_CURRENT_PRIORITY_VIDEO)) { PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY_VIDEO, 0); PlayerPrefs.Save(); }
      			return PlayerPrefs.GetInt(ADVERTISING_CURRENT_PRIORITY_VIDEO);
      		}
      		set 
      		{ 
      			PlayerPrefs.SetInt(ADVERTISING_CURRENT_PRIORITY_VIDEO, value); 
				PlayerPrefs.Save(); 
      		}
      	}

      	#endregion
      
      #region Awake / Start / Initializate

      public override void Awake() 
      { 
         base.Awake(); 
         this.Initializate(); 
      }

		private void Start()
		{
			StartCoroutine(this.UpdateConnectedNetwork());
		}

		protected void Initializate()
		{
			if(DEBUG) { Debug.Log("Advertising::Initializate()"); }
			this.m_advertisings = new Dictionary<int, IAdvertising>();

			IAdvertising[] advertisings = GetComponents<IAdvertising>();
            foreach(IAdvertising adv in advertisings)
            {
				// Only active networks that are not yet initialised get Initializate. This keeps
				// repeated calls after a reconnect from initialising a network twice. Every
				// network is handed the interstitial priority listener.
				if(adv.Actived && !adv.isInitializer())
				{
					adv.Initializate(this.EventInterstitialPriority);
				}
				// The map is rebuilt on every call, so a network is registered whenever its
				// initialisation has succeeded, in this call or an earlier one.
				if (adv.Actived && adv.isInitializer()) { this.m_advertisings.Add(adv.Id, adv); }
			}

			this.m_advertisingsInterstitial = new Dictionary<int, IAdvertisingInterstitial>();
			IAdvertisingInterstitial[] advertisingsInterstitial = GetComponents<IAdvertisingInterstitial>();
			foreach(IAdvertisingInterstitial adv in advertisingsInterstitial)
			{
				if(adv.Actived && adv.EnabledInterstitial && adv.isInitializer()) { this.m_advertisingsInterstitial.Add(adv.Id, adv); }
			}

			this.m_advertisingsVideo = new Dictionary<int, IAdvertisingVideo>();
			IAdvertisingVideo[] advertisingsVideo = GetComponents<IAdvertisingVideo>();
			foreach(IAdvertisingVideo adv in advertisingsVideo)
			{
                if (adv.Actived && adv.EnabledVideo && adv.isInitializer()) { this.m_advertisingsVideo.Add(adv.Id, adv); }
			}

			this.m_advertisingsBanner = new Dictionary<int, IAdvertisingBanner>();
			IAdvertisingBanner[] advertisingsBanner = GetComponents<IAdvertisingBanner>();
			foreach(IAdvertisingBanner adv in advertisingsBanner)
			{
				if(adv.Actived && adv.EnabledBanner) { this.m_advertisingsBanner.Add(adv.Id, adv); }
			}

			this.m_advertisingsTracking = new Dictionary<int, IAdvertisingTracking>();
			IAdvertisingTracking[] advertisingsTracking = GetComponents<IAdvertisingTracking>();
			foreach(IAdvertisingTracking adv in advertisingsTracking)
			{
				// Tracking components are registered whether or not they are active, so the remote
				// configuration or Tracking() can switch them on later.
				this.m_advertisingsTracking.Add(adv.Id, adv);
			}

			// The request object is created once and reused. In debug-priority mode, the inspector
			// JSON is parsed straight away instead.
			if(!debugRequestPriority && useWebService && this.m_requestPriority == null) { this.m_requestPriority = new RequestPriority (WebService.VERSION, new RequestListener (this.RequestPrioritySucces, this.RequestPriorityFailed)); }
			if(debugRequestPriority) { RequestPrioritySucces(requestPriority); }
			// Without the web service nothing answers, so the shows must not wait for it.
			if(!useWebService) { this.m_waitWebService = true; }


			this.m_initializate = true;
		}

		/// <summary>
		/// Starts a background fetch on every registered network that has nothing loaded yet. No
		/// listener is passed, so these fetches report nothing back here.
		/// </summary>
		protected void AutomaticAllFetch()
		{
			foreach(KeyValuePair<int, IAdvertisingInterstitial> adv in this.m_advertisingsInterstitial)
			{
				if(!adv.Value.isAvailableInterstitial()) { adv.Value.FetchInterstitial(null); }
			}
			foreach(KeyValuePair<int, IAdvertisingVideo> adv in this.m_advertisingsVideo)
			{
				if(!adv.Value.isAvailableVideo()) { adv.Value.FetchVideo(null); }
			}
		}
      #endregion

      #region Request Priority
      protected void RequestPrioritySucces(string json)
		{
			if(DEBUG) { Debug.Log("Advertising::RequestPrioritySucces() > " + json); }

			try
			{
				Dictionary<string, object> jsonDictionary = Json.Deserialize(json) as Dictionary<string, object>;
				if((jsonDictionary).ContainsKey("PRIORIDAD"))
				{
					List<object> jsonArray = jsonDictionary["PRIORIDAD"] as List<object>;
					if(jsonArray.Count > 0)
					{
						Dictionary<string, object>jsonData = jsonArray[0] as Dictionary<string, object>;
						// JSON numbers come back boxed as long, so they must be unboxed to long
						// before being narrowed to int. Casting straight to int would throw.
						if((jsonData).ContainsKey("OC") && jsonData["OC"] != null) { this.frequencyInterstitial = (int)(long)jsonData["OC"]; }
						// Any non-zero number switches the flag on, and 0 switches it off. A
						// missing or null key keeps the inspector default.
						if((jsonData).ContainsKey("OW") && jsonData["OW"] != null) { this.enableOfferwall = (long)jsonData["OW"] == 0 ? false : true; }
						if((jsonData).ContainsKey("CA") && jsonData["CA"] != null) { this.enableRotationInterstitial = (long)jsonData["CA"] == 0 ? false : true; }
						if((jsonData).ContainsKey("CAV") && jsonData["CAV"] != null) { enableRotationVideo = (long)jsonData["CAV"] == 0 ? false : true; }
						// Priority lists arrive as comma-separated ids, for example "3,1,4"
						// becomes {3, 1, 4}. A non-numeric entry makes int.Parse throw, and the
						// catch below then marks the request as not done.
						if((jsonData).ContainsKey("PRIORIDAD") && jsonData["PRIORIDAD"] != null) { this.priorityInterstital = Array.ConvertAll(((string)jsonData["PRIORIDAD"]).Split(','), (s) => int.Parse(s)); }
						if((jsonData).ContainsKey("ES") && jsonData["ES"] != null) { this.priorityInterstitalOut = Array.ConvertAll(((string)jsonData["ES"]).Split(','), (s) => int.Parse(s)); }
						if((jsonData).ContainsKey("PV") && jsonData["PV"] != null) { this.priorityVideo = Array.ConvertAll(((string)jsonData["PV"]).Split(','), (s) => int.Parse(s)); }
						if((jsonData).ContainsKey("BGV") && jsonData["BGV"] != null) { enableBannerGameplay = (long)jsonData["BGV"] == 0 ? false : true; }


						switch(WebService.VERSION)
						{
							case 2:
							{
								foreach(KeyValuePair<int, IAdvertisingTracking> adv in this.m_advertisingsTracking)
								{
									if((jsonData).ContainsKey(adv.Value.TrackingCode) && jsonData[adv.Value.TrackingCode] != null) 
									{ 
										Tracking track = new Tracking();

										// A tracking value may arrive as either a string or a
										// number. Both forms are normalised to a string, and "0",
										// or a value of any other type, disables that tracker.
										string trackingValue = "0";
										try { trackingValue = (string)jsonData[adv.Value.TrackingCode]; } catch (InvalidCastException) { 
											try {  trackingValue = ((long)jsonData[adv.Value.TrackingCode]).ToString(); } catch (InvalidCastException) { Debug.Log("tracking InvalidCastException"); }
										}
										if(trackingValue == "0") { continue; }
										if((jsonData).ContainsKey("BV") && jsonData["BV"] != null) { track.build = (int)(long)jsonData["BV"]; }
										// A single character means a force flag, so only "1"
										// forces. Longer values are read as a comma list of
										// floats, for example "0.5,2" becomes {0.5, 2}.
										track.force = trackingValue.Length == 1 ? trackingValue == "1" ? true : false : false;
										if(trackingValue.Length > 1) { track.values = Array.ConvertAll(trackingValue.Split(','), (s) => float.Parse(s)); }

										// A tracker is activated here even if it was not active at
										// start. That lets the remote configuration switch
										// tracking on.
										adv.Value.Actived = true;
										adv.Value.InitializateTracking(track);
									}
								}

								}break;
						}


						// A non-empty FBID switches on and initialises the audience network at
						// runtime. It is added to the interstitial set only if its initialisation
						// succeeds, because Add throws on a duplicate id.
						if(jsonData.ContainsKey("FBID") && jsonData["FBID"] != null && (string)jsonData["FBID"] != string.Empty)
						{
							AdvertisingAudienceNetwork.Instance.Actived = true;
							AdvertisingAudienceNetwork.Instance.AudienceNetworkPlacementId = (string)jsonData["FBID"];
							AdvertisingAudienceNetwork.Instance.EnabledInterstitial = true;

							AdvertisingAudienceNetwork.Instance.Initializate(this.EventInterstitialPriority);
							if (AdvertisingAudienceNetwork.Instance.Actived && AdvertisingAudienceNetwork.Instance.EnabledInterstitial && AdvertisingAudienceNetwork.Instance.isInitializer()) 
							{ 
								this.m_advertisingsInterstitial.Add(AdvertisingAudienceNetwork.Instance.Id, AdvertisingAudienceNetwork.Instance);
							}
						}
					}

					// Either flag setting, success or failure, releases WaitWebService. m_request
					// set to true stops the reconnect handler from sending the request again.
					this.m_request = true;
					this.m_waitWebService = true;
				}
				else { this.m_request = false; this.m_waitWebService = true; }
			}
			catch(Exception e) 
			{ 
				// Exceptions from a malformed answer are swallowed, so the defaults stay in use.
				// They are logged only in debug-priority mode.
				if(debugRequestPriority) { Debug.LogException(e); }
				this.m_request = false;
				this.m_waitWebService = true;
			}
		}

		protected void RequestPriorityFailed(int code)
		{
			if(DEBUG) { Debug.Log("Advertising Request http web service error : " + code); }
			// A failed request releases the shows too, which then use the defaults. m_request
			// stays false, so the next reconnect sends the request again.
			this.m_waitWebService = true;
		}
      #endregion

		#region InterstitialPriority
		public void ShowInterstitialIn(AdvertisingEvent events = null)
		{
			if(DEBUG) { Debug.Log("ShowInterstitialIn"); }
			this.m_eventShowInterstitial = events;
			StartCoroutine(RoutineShowInterstital(this.EventInterstitialPriority, 1));
		}

		public void ShowInterstitialOut(AdvertisingEvent events = null)
		{
			if(DEBUG) { Debug.Log("ShowInterstitialOut"); }
			this.m_eventShowInterstitial = events;
			StartCoroutine(RoutineShowInterstital(this.EventInterstitialPriority, 1));
		}

		public void ShowInterstitialOutAndQuit(AdvertisingEvent events = null)
		{
			if(DEBUG) { Debug.Log("ShowInterstitialOutAndQuit"); }
			this.m_eventShowInterstitial = events;
			// When offline, or when no network has an interstitial ready, the app quits at once
			// without trying an ad. Otherwise the out-and-quit listener quits after the ad closes,
			// finishes, is skipped or fails, and the routine quits when its list runs out.
			if(this.isConnectedNetwork() && this.isAvailableInterstitial()) { StartCoroutine(RoutineShowInterstital(this.EventInterstitialOutAndQuit, 1)); }
			else { Application.Quit(); }
		}

		/// <summary>
		/// Only every frequencyInterstitial-th call shows an ad. With a frequency of 3, calls 3, 6,
		/// 9 and so on show one. A frequency of 0 or 1 shows on every call.
		/// </summary>
		public void ShowInterstitialPriority(AdvertisingEvent events = null)
		{
			if(DEBUG) { Debug.Log("ShowInterstitialPriority"); }
			this.m_eventShowInterstitial = events;
			this.m_frequencyInterstitial++;

			if(m_frequencyInterstitial >= frequencyInterstitial)
			{
				StartCoroutine(RoutineShowInterstital(this.EventInterstitialPriority, 0));
				this.m_frequencyInterstitial = 0;
			}
			else if(DEBUG) { Debug.Log("Advertising::Show() > '" + this.m_frequencyInterstitial + "'"); }
		}

		public void CancelInterstitial()
		{
			// Cancelling only has an effect while a show routine is blocked in
			// WaitFetchInterstitial. Otherwise the call does nothing, so a later show is not
			// cancelled.
			if(!this.m_isWaitFechInterstitial) { return; }
			this.m_cancel = true;
			this.FethInterstitial();
		}
		
		private IEnumerator RoutineShowInterstital( AdvertisingEvent listener, int type)
		{
			// Shows are held until the remote priority request has either answered or failed to
			// parse. The lists and flags read below may be replaced by that answer.
			yield return StartCoroutine(WaitWebService());
			// This blocks until some interstitial network reports FetchSuccess through the
			// priority listener.
			yield return StartCoroutine(WaitFetchInterstitial());

			int[] list = null;
			if(type == 0) { list = priorityInterstital; }
			else if(type == 1) { list = priorityInterstitalOut; }

			// The cancel flag is raised by CancelInterstitial, which also releases
			// WaitFetchInterstitial. The flag is cleared here so that only one pending show is
			// dropped.
			if(this.m_cancel) 
			{ 
				if(DEBUG) { Debug.Log("Cancel ShowInterstitial"); }
				this.m_cancel = false;
			}
			else
			{
				for(int i = 0; i < list.Length; i++)
				{
					// The start offset comes from the saved rotation position, so each call begins
					// one slot further along the list. With four entries and a saved position of
					// 3, the order tried is 3, 0, 1, 2.
					int index = enableRotationInterstitial ? (i + Advertising.CurrentPriorityInterstitial) % list.Length : i;

					if(DEBUG) { Debug.Log("RoutineShowInterstital::Select() >> " + (list[index])); }
					if(isSupportInterstitial(list[index]))
					{
						if(isAvailableInterstitial(list[index]))
						{
							// The saved position advances only when an entry is actually shown,
							// and it wraps by the length of the list in use, so it stays within 0
							// to Length-1 for that list.
							if(enableRotationInterstitial) { Advertising.CurrentPriorityInterstitial = (Advertising.CurrentPriorityInterstitial + 1) % list.Length; }

							if(DEBUG) { Debug.Log("RoutineShowInterstital::ShowInterstitial() >> " + (list[index])); }
							// Only what this show reports may end the wait below.
							this.m_nextInterstitial = this.m_endInterstitial = false;
							ShowInterstitial(listener, list[index]);
						}
						else 
						{ 
							if(DEBUG) { Debug.Log("RoutineShowInterstital::FetchInterstitial() >> " + (list[index])); }
							FetchInterstitial(null, list[index]); 
							continue; 
						}
					}
					else 
					{ 
						if(DEBUG) { Debug.Log("RoutineShowInterstital::NotSupport() >> " + (list[index])); }
						continue; 
					}

					// This waits until the priority listener reports Failed, which moves on to the
					// next network, or the user's outcome, which ends the routine: the ad was shown.
					yield return StartCoroutine(WaitNextInterstitial());
					if(this.m_endInterstitial) { yield break; }
				}

				// This is reached only after the whole list has been tried without a show ending
				// the routine. The caller gets Failed with no network attached, and out-and-quit
				// then quits.
				if(this.m_eventShowInterstitial != null && this.m_eventShowInterstitial.CallbackResult != null) { m_eventShowInterstitial.CallbackResult(new EventResult(EventTypes.Failed, null)); }
				if(listener == this.EventInterstitialOutAndQuit) { Application.Quit(); }
			}
		}

		private IEnumerator WaitWebService()
		{				
			while(!this.m_waitWebService) {yield return 0;}
		}

		private IEnumerator WaitNextInterstitial()
		{				
			while(!this.m_nextInterstitial && !this.m_endInterstitial) {yield return 0;}
			this.m_nextInterstitial = false;
		}

		private IEnumerator WaitFetchInterstitial()
		{				
			this.m_isWaitFechInterstitial = true;
			while(!this.m_fethInterstitial) {yield return 0;}
			this.m_isWaitFechInterstitial = false;
		}

		private void NextInterstitial() { this.m_nextInterstitial = true; }
		private void FethInterstitial() { this.m_fethInterstitial = true; }
		private void EndInterstitial() { this.m_endInterstitial = true; }
		#endregion

		#region Video

		private IEnumerator WaitNextVideo()
		{				
			while(!m_nextVideo && !m_endVideo) {yield return 0;}
			m_nextVideo = false;
		}

		private void NextVideo() { m_nextVideo = true; }
		private void FethVideo() { m_fethVideo = true; }
		private void EndVideo() { m_endVideo = true; }

		public void ShowVideoPriority(AdvertisingEvent events = null)
		{
			this.m_eventShowVideo = events;
			this.m_frequencyVideo++;

			// The same counter rule applies to videos. The default frequency of 0 means every call
			// tries to show.
			if(m_frequencyVideo >= frequencyVideo)
			{
				this.StartCoroutine(RoutineShowVideo(EventVideoPriority, priorityVideo));
				this.m_frequencyVideo = 0;
			}
			else if(DEBUG) { Debug.Log("Advertising::ShowVideoPriority() > '" + this.m_frequencyVideo + "'"); }
		}

		private IEnumerator RoutineShowVideo( AdvertisingEvent listener, int[] list)
		{
			for(int i = 0; i < list.Length; i++)
			{
				// The same rotation rule as for interstitials, driven by the separately saved
				// video position. With six entries and a saved position of 4, the order tried is
				// 4, 5, 0, 1, 2, 3.
				int index = enableRotationVideo ? (i + Advertising.CurrentPriorityVideo) % list.Length : i;

				if(DEBUG) { Debug.Log("RoutineShowVideo::ShowVideo >> " + index); }
				if(this.isSupportVideo(list[index]))
				{
					if(this.isAvailableVideo(list[index]))
					{
						// The saved position advances before ShowVideo is called. A network that
						// then returns false still moves the rotation on by one.
						if(enableRotationVideo) { Advertising.CurrentPriorityVideo = (Advertising.CurrentPriorityVideo + 1) % list.Length; }

						if(DEBUG) { Debug.Log("  ShowVideo >> " + index); }
						// A false return skips the wait below and tries the next network in the
						// same pass, because no Failed callback can be relied on to release
						// WaitNextVideo. Only what this show reports may end that wait.
						m_nextVideo = m_endVideo = false;
						if(!ShowVideo(listener, list[index])) { continue; }
					}
					else 
					{ 
						if(DEBUG) { Debug.Log("  FetchInterstitial >> " + index); }
						FetchVideo(null, list[index]);
						continue; 
					}
				}
				else { continue; }

				// This waits until the priority listener reports Failed, which moves on to the next
				// network, or the user's outcome, which ends the routine: the video was shown.
				yield return StartCoroutine(this.WaitNextVideo());
				if(m_endVideo) { yield break; }
			}

			// This is reached only once every entry has been skipped or has failed, and it tells
			// the caller that nothing could be shown.
			if(this.m_eventShowVideo != null && this.m_eventShowVideo.CallbackResult != null) { this.m_eventShowVideo.CallbackResult(new EventResult(EventTypes.Failed, null)); }
		}
		#endregion

		#region Interstitial
		public void ShowInterstitial(AdvertisingEvent events= null, int advertisingId = 0)
		{
			if(DEBUG) { Debug.Log("Advertising::ShowInterstitial() > '" + advertisingId + "'"); }
			if(this.isConnectedNetwork())
			{
				if(this.isSupportInterstitial(advertisingId))
				{
					
					// The indexer is only reached once isSupportInterstitial has confirmed the
					// key, so it cannot throw KeyNotFoundException.
					IAdvertisingInterstitial adv = this.m_advertisingsInterstitial[advertisingId];
					if(adv.isInitializer()) { adv.ShowInterstitial(events); }
					else
					{
						if(DEBUG) { Debug.Log("Advertising::ShowInterstitial() > Not available advertising '" + advertisingId + "'"); }
						if(!adv.DisabledAutomaticFetchInterstitial) { adv.FetchInterstitial(events); }
					}
				}
				else { if(DEBUG) { Debug.Log("Advertising::ShowInterstitial() > Not support interstitial '" + advertisingId + "'"); }}
			}
			else { if(DEBUG) { Debug.Log("Advertising::ShowInterstitial() > Disconnect Network."); }}
		}
		public void FetchInterstitial(AdvertisingEvent events= null, int advertisingId = 0)
		{
			if(DEBUG) { Debug.Log("Advertising::FetchInterstitial() > '" + advertisingId + "'"); }
			if(this.isConnectedNetwork())
			{
				if(this.isSupportInterstitial(advertisingId))
				{
					IAdvertisingInterstitial adv = this.m_advertisingsInterstitial[advertisingId];
					if(adv.isInitializer()) { adv.FetchInterstitial(events); }
				}
				else { if(DEBUG) { Debug.Log("Advertising::FetchInterstitial() > Not support interstitial '" + advertisingId + "'"); }}
			}
			else { if(DEBUG) { Debug.Log("Advertising::FetchInterstitial() > Disconnect Network."); }}
		}
		#endregion

		#region Video
		public bool ShowVideo(AdvertisingEvent events= null, int advertisingId = 0)
		{
			if(DEBUG) { Debug.Log("Advertising::ShowVideo() > '" + advertisingId + "'"); }
			if(this.isConnectedNetwork())
			{
				if(this.isSupportVideo(advertisingId))
				{
					
					IAdvertisingVideo adv = this.m_advertisingsVideo[advertisingId];
					if(adv.isInitializer()) { return adv.ShowVideo(events); }
					else
					{
						if(DEBUG) { Debug.Log("Advertising::ShowVideo() > Not available advertising '" + advertisingId + "'"); }
						if(!adv.DisabledAutomaticFetchVideo) { adv.FetchVideo(events); }
					}
				}
				else { if(DEBUG) { Debug.Log("Advertising::ShowVideo() > Not support video '" + advertisingId + "'"); }}
			}
			else { if(DEBUG) { Debug.Log("Advertising::ShowVideo() > Disconnect Network."); }}
			return false;
		}
		public void FetchVideo(AdvertisingEvent events= null, int advertisingId = 0)
		{
			if(DEBUG) { Debug.Log("Advertising::FetchVideo() > '" + advertisingId + "'"); }
			if(this.isConnectedNetwork())
			{
				if(this.isSupportVideo(advertisingId))
				{
					IAdvertisingVideo adv = this.m_advertisingsVideo[advertisingId];
					// A network that already has a video loaded is not asked to fetch again.
					if(adv.isInitializer() && !adv.isAvailableVideo()) { adv.FetchVideo(events); }
				}
				else { if(DEBUG) { Debug.Log("Advertising::FetchVideo() > Not support video '" + advertisingId + "'"); }}
			}
			else { if(DEBUG) { Debug.Log("Advertising::FetchVideo() > Disconnect Network."); }}
		}
		#endregion

		#region Banner
		public bool isConfigurateBanner(int advertisingId)
		{
			if(this.isSupportBanner(advertisingId))
			{
				IAdvertisingBanner adv = this.m_advertisingsBanner[advertisingId];
				return adv.isConfigurateBanner();
			}
			return false;
		}

		public bool ConfigurateBanner(int advertisingId, AdvertisingEvent events = null)
		{
			if(DEBUG) { Debug.Log("Advertising::ConfigurateBanner() > '" + advertisingId + "'"); }
			if(this.isSupportBanner(advertisingId))
			{
				IAdvertisingBanner adv = this.m_advertisingsBanner[advertisingId];
				return adv.ConfigurateBanner(events);
			}
			else { if(DEBUG) { Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'"); }}
			return false;
		}

		public void FetchBanner(int advertisingId = 0)
		{
			if(DEBUG) { Debug.Log("Advertising::FetchBanner() > '" + advertisingId + "'"); }
			if(this.isConnectedNetwork())
			{
				if(this.isSupportBanner(advertisingId))
				{
					IAdvertisingBanner adv = this.m_advertisingsBanner[advertisingId];
					// A banner is fetched only once it is configured and only while none is
					// loaded.
					if(adv.isConfigurateBanner() &&  !adv.isAvailableBanner()) { adv.FetchBanner(); }
				}
				else { if(DEBUG) { Debug.Log("Advertising::FetchBanner() > Not support banner '" + advertisingId + "'"); }}
			}
			else { if(DEBUG) { Debug.Log("Advertising::FetchBanner() > Disconnect Network."); }}
		}

		public void ShowBanner(int advertisingId = 0)
		{
			if(DEBUG) { Debug.Log("Advertising::ShowBanner() > '" + advertisingId + "'"); }
			if(this.isConnectedNetwork())
			{
				if(this.isSupportBanner(advertisingId))
				{
					IAdvertisingBanner adv = this.m_advertisingsBanner[advertisingId];
					if(adv.isConfigurateBanner() &&  adv.isAvailableBanner()) { adv.ShowBanner(); }
					else
					{
						if(DEBUG) { Debug.Log("Advertising::ShowBanner() > Not available advertising '" + advertisingId + "'"); }
						if(!adv.DisabledAutomaticFetchBanner) { adv.FetchBanner(); }
					}
				}
				else { if(DEBUG) { Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'"); }}
			}
			else { if(DEBUG) { Debug.Log("Advertising::ShowBanner() > Disconnect Network."); }}
		}

		public void HideBanner(int advertisingId = 0)
		{
			if(this.isSupportBanner(advertisingId))
			{
				IAdvertisingBanner adv = this.m_advertisingsBanner[advertisingId];
				adv.HideBanner();
			}
			else { if(DEBUG) { Debug.Log("Advertising::ShowBanner() > Not support banner '" + advertisingId + "'"); }}
		}
		#endregion

		#region Tracking
		public void Tracking (Tracking tracking, int advertisingId = 0)
		{
			if(this.isConnectedNetwork() && this.isSupportTracking(advertisingId))
			{
				IAdvertisingTracking adv = this.m_advertisingsTracking[advertisingId];
				adv.Actived = true;
				adv.InitializateTracking(tracking);
			}
		}
		#endregion

		#region Get/Set

		public bool isSupportInterstitial(int advertisingId)
		{
			// Negative ids and calls made before Initializate both report as unsupported rather
			// than throwing.
			if(this.m_advertisingsInterstitial != null && advertisingId >= 0) { return this.m_advertisingsInterstitial.ContainsKey(advertisingId); }
			return false;
		}

		public bool isSupportVideo(int advertisingId)
		{
			if(this.m_advertisingsVideo != null && advertisingId >= 0) { return this.m_advertisingsVideo.ContainsKey(advertisingId); }
			return false;
		}

		public bool isSupportBanner(int advertisingId)
		{
			if(this.m_advertisingsBanner != null && advertisingId >= 0)  { return this.m_advertisingsBanner.ContainsKey(advertisingId); }
			return false;
		}

		public bool isSupportTracking(int advertisingId)
		{
			if(this.m_advertisingsTracking != null && advertisingId >= 0)  { return this.m_advertisingsTracking.ContainsKey(advertisingId); }
			return false;
		}

		public bool isAvailableInterstitial(int advertisingId)
		{
			if(this.isSupportInterstitial(advertisingId)) { return this.m_advertisingsInterstitial[advertisingId].isAvailableInterstitial(); }
			return false;
		}

		public bool isAvailableInterstitial()
		{
			foreach(KeyValuePair<int, IAdvertisingInterstitial> adv in this.m_advertisingsInterstitial) { if(adv.Value.isAvailableInterstitial()) { return true; }}
			return false;
		}

		public bool isAvailableVideo(int advertisingId)
		{
			if(this.isSupportVideo(advertisingId)) { return this.m_advertisingsVideo[advertisingId].isAvailableVideo(); }
			return false;
		}

		public bool isAvailableVideo()
		{
			foreach(KeyValuePair<int, IAdvertisingVideo> adv in this.m_advertisingsVideo) { if(adv.Value.isAvailableVideo()) { return true; }}
			return false;
		}

		public bool isAvailableBanner(int advertisingId)
		{
			if(this.isSupportBanner(advertisingId)) { return this.m_advertisingsBanner[advertisingId].isAvailableBanner(); }
			return false;
		}

		public bool isShowBanner(int advertisingId)
		{
			if(this.isSupportBanner(advertisingId)) { return this.m_advertisingsBanner[advertisingId].isShowBanner(); }
			return false;
		}

		public IAdvertising getAdvertising(int advertisingId)
		{
			// This returns null for an id that is not registered, including any network whose
			// initialisation failed.
			if(this.m_advertisings.ContainsKey(advertisingId)) { return this.m_advertisings[advertisingId]; }
			return null;
		}
		#endregion

		#region Utility
		public IEnumerator UpdateConnectedNetwork()
		{
			while(true)
			{
				int connectionType = 0;
				bool connection = this.isConnectedNetworkAndType(out connectionType);
				// This fires on a new connection or on a change of connection type while still
				// connected. Each such event rebuilds every network dictionary through
				// Initializate.
				if((!this.m_connection && connection) || (connection && connectionType != this.m_connectionType))
				{
					if(DEBUG) { Debug.Log("Advertising::UpdateConnectedNetwork() > Event Connected/Change Network"); }

					this.Initializate();
					// Fetching and re-requesting happen only when the priority request object
					// exists and has not yet succeeded. With the web service off or in
					// debug-priority mode, this block never runs.
					if(this.m_initializate && !this.m_request && m_requestPriority != null) 
					{ 
						this.AutomaticAllFetch();
						if(useWebService && this.m_requestPriority != null) { this.m_requestPriority.execute(); }
					}

					if(OnNetworkConnected != null) { OnNetworkConnected(); }
				}
				else if(this.m_connection && !connection)
				{
					if(DEBUG) { Debug.Log("Advertising::UpdateConnectedNetwork() > Event Disconnect Network"); }

					// Clearing m_request makes the next reconnect fetch again and send the
					// priority request again.
					this.m_request = false;

					if(OnNetworkDisconnected != null) { OnNetworkDisconnected(); }
				}
				// The current state is stored after the comparison, so each transition fires its
				// event only once.
				this.m_connection = connection;
				this.m_connectionType = connectionType;
				// The poll interval comes from updateStateNetwork, in seconds. The extra
				// end-of-frame wait makes each check run after rendering.
				yield return new WaitForSeconds(updateStateNetwork);
				yield return new WaitForEndOfFrame();
			}
		}

		private bool isConnectedNetworkAndType(out int type)
		{
			Utility.NetworkInfo info = Utility.Connectivity.getActiveNetworkInfo();
			type = info != null ? info.getType() : 0;
			return Utility.Connectivity.isNetworkConnected();
		}

		private bool isConnectedNetwork()
		{
			return Utility.Connectivity.isNetworkConnected();
		}

		#endregion 

	}
}
