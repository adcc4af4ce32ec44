/*
 * Adapts Unity Ads for interstitials and rewarded video, each with its own zone and its own caller
 * event. Initializate runs only when actived and the platform is supported. Availability is always
 * queried live from Advertisement.isReady for the zone, so there is no load call: the Fetch
 * methods report FetchSuccess only when the zone is already ready and report nothing otherwise.
 * The Show methods pass a callback that maps ShowResult to EventTypes.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Plugin.Utility;

namespace Plugin {
    [RequireComponent(typeof(Advertising))]
    public class AdvertisingUnityAds : SingletonDontDestroy<AdvertisingUnityAds>, IAdvertising, IAdvertisingInterstitial, IAdvertisingVideo {

        [Header("Configuration Advertising UnityAds:")]
        public bool actived = false;
        public bool disabledAutomaticFetchInterstitial = false;
        public bool disabledAutomaticFetchVideo = false;
        [Space(10)]
        [Header("Configuration Advertising Enabled:")]
        public bool enabledInterstitial = true;
        public bool enabledVideo = true;
        [Space(10)]
        [Header("Configuration Test Device:")]
        public bool testMode = false;
        private bool m_initializer = false;
        public string UnityAdsGameId = "xxxxxxxx";
        /// <summary>
        /// UnityAdsZone is the zone checked and shown for interstitials; UnityAdsRewardedVideoZone
        /// is the one used for video.
        /// </summary>
        public string UnityAdsZone = "NameZone";
        public string UnityAdsVideoZone = "NameZone";
        public string UnityAdsRewardedVideoZone = "NameZone";
        private int id = Advertising.UNITYADS;
        private AdvertisingEvent m_eventAdvertising;
        /// <summary>
        /// Kept separate so interstitial and video results go to their own callers.
        /// </summary>
        private AdvertisingEvent m_eventInterestitial;
        private AdvertisingEvent m_eventVideo;
        public int Id {
            get{ return id; }
        }

        public bool Actived {
            get{return actived;} 
            set{ actived = value;}
        }
        public bool DisabledAutomaticFetchInterstitial { 
            get{return disabledAutomaticFetchInterstitial;} 
            set{ disabledAutomaticFetchInterstitial = value;}
        }
        public bool DisabledAutomaticFetchVideo { 
            get{return disabledAutomaticFetchVideo;} 
            set{ disabledAutomaticFetchVideo = value;}
        }
        public bool EnabledInterstitial {
            get { return enabledInterstitial; }
            set { enabledInterstitial = value; }
        }
        public bool EnabledVideo {
            get { return enabledVideo; }
            set { enabledVideo = value; }
        }
       
        public void Initializate(AdvertisingEvent e) {
            m_eventAdvertising = e;
            if (actived) {
                if(Advertising.DEBUG) Debug.Log("AdvertisingUnityAds::Initializate()");
                // On an unsupported platform m_initializer stays false, so every availability
                // check fails and each Show reports Failed.
                if (Advertisement.isSupported) { 
                    // Set before Initialize is called.
                    Advertisement.allowPrecache = true;
                    Advertisement.Initialize(UnityAdsGameId,testMode);
                    m_initializer = true;
                } else {
                    if(Advertising.DEBUG) Debug.Log("AdvertisingUnityAds::Initializate() > Platform not supported");
                }
            }
        }

        public bool isInitializer() {
            return m_initializer;
        }
        #region "Interstitial"
        public bool ShowInterstitial(AdvertisingEvent e = null) {
            if (e != null ) m_eventInterestitial = e;
            if (isAvailableInterstitial()) {
                Advertisement.Show(UnityAdsZone, new ShowOptions {
                    pause = true,
                    resultCallback = result => {
                        // The lambda reads m_eventInterestitial when the result arrives, not when
                        // Show was called, so a Show or Fetch with a new event in between sends
                        // this result to that newer event.
                        if(m_eventInterestitial != null && m_eventInterestitial.CallbackResult != null) {
                            switch (result){
                                case ShowResult.Failed:
                                   m_eventInterestitial.CallbackResult(new EventResult(EventTypes.Failed, this));
                                break;
                                case ShowResult.Finished:
                                   m_eventInterestitial.CallbackResult(new EventResult(EventTypes.Finished, this));
                                break;
                                case ShowResult.Skipped:
                                   m_eventInterestitial.CallbackResult(new EventResult(EventTypes.Skipped, this));
                                break;
                            }
                        }
                    }
                });
                return true;
            }
            // Only this synchronous Failed and the callback's three results are reported; this
            // class never reports Opened or Closed.
            if (m_eventInterestitial != null && m_eventInterestitial.CallbackResult != null) m_eventInterestitial.CallbackResult(new EventResult(EventTypes.Failed, this));
            return false;
        }

        public void FetchInterstitial(AdvertisingEvent e = null) {
            if (e != null) m_eventInterestitial = e;
            // Example: zone not ready means nothing is reported and no FetchFailed is sent; zone
            // ready means FetchSuccess is sent at once.
            if (m_initializer && m_eventInterestitial != null && m_eventInterestitial.CallbackResult != null && isAvailableInterstitial()) m_eventInterestitial.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
        }

        public bool isAvailableInterstitial() {
            // Queries the SDK on every call, so the result can change between a Fetch and a later
            // Show.
            return m_initializer && Advertisement.isInitialized && Advertisement.isReady(UnityAdsZone);
        }
        #endregion
        #region "Events Video"
        /// <summary>
        /// Works like ShowInterstitial but uses the rewarded zone and m_eventVideo, and that field
        /// is likewise read when the result arrives.
        /// </summary>
        public bool ShowVideo(AdvertisingEvent e = null) {
            if (e != null ) m_eventVideo = e;
            if (isAvailableVideo()) {
                Advertisement.Show(UnityAdsRewardedVideoZone, new ShowOptions {
                pause = false,
                resultCallback = result => {
                        if(m_eventVideo != null && m_eventVideo.CallbackResult != null) {
                        switch (result){
                            case ShowResult.Failed:
                                m_eventVideo.CallbackResult(new EventResult(EventTypes.Failed, this));
                            break;
                            case ShowResult.Finished:
                                m_eventVideo.CallbackResult(new EventResult(EventTypes.Finished, this));
                            break;
                            case ShowResult.Skipped:
                                m_eventVideo.CallbackResult(new EventResult(EventTypes.Skipped, this));
                            break;
                        }
                    }
                }
            });
                return true;
            }
            if (m_eventVideo != null && m_eventVideo.CallbackResult != null) m_eventVideo.CallbackResult(new EventResult(EventTypes.Failed, this));
            return false;
        }

        public void FetchVideo(AdvertisingEvent e = null) {
            if (e != null) m_eventVideo = e;
            // Has no separate m_initializer check, but isAvailableVideo includes it, so it behaves
            // like FetchInterstitial.
            if (m_eventVideo != null && m_eventVideo.CallbackResult != null && isAvailableVideo()) m_eventVideo.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
        }

        public bool isAvailableVideo() {
            return m_initializer && Advertisement.isInitialized && Advertisement.isReady(UnityAdsRewardedVideoZone);
        }
        #endregion
     }

}
