using System;
using UnityEngine;

namespace Plugin.AudienceNetwork {
    /// <summary>
    /// Front over com.facebook.ads.InterstitialAd. The SDK's listener calls come back as the C#
    /// events.
    /// </summary>
    public class InterstitialAd {
        private AndroidJavaObject m_interstitialAd;

        public event Action<AdError> OnError;
        public event Action OnAdLoaded;
        public event Action OnAdClicked;
        public event Action OnInterstitialDisplayed;
        public event Action OnInterstitialDismissed;

        public InterstitialAd(string placementId) {
            m_interstitialAd = new AndroidJavaObject("com.facebook.ads.InterstitialAd", Plugin.Instance.ActivityContext, placementId);
            // The proxy holds this wrapper, so C# handlers added after construction still receive
            // the SDK calls.
            m_interstitialAd.Call("setAdListener", new InterstitialAdListener(this));
        }

        public void LoadInterstitiaAd() {
            m_interstitialAd.Call("loadAd");
        }

        public bool ShowInterstitiaAd() {
            return m_interstitialAd.Call<bool>("show");
        }

        public bool isAdLoaded() {
            return m_interstitialAd.Call<bool>("isAdLoaded");
        }

        /// <summary>
        /// AndroidJavaProxy finds these methods by name, so names and parameters must match
        /// com.facebook.ads.InterstitialAdListener.
        /// </summary>
        private class InterstitialAdListener : AndroidJavaProxy {
            private InterstitialAd m_ad;

            public InterstitialAdListener(InterstitialAd ad) : base("com.facebook.ads.InterstitialAdListener") {
                m_ad = ad;
            }

            void onError(AndroidJavaObject ad, AndroidJavaObject error) {
                // Each event is tested for null so that a callback with no C# handler attached
                // does not throw.
                if (m_ad.OnError != null) m_ad.OnError(new AdError(error));
            }

            void onAdLoaded(AndroidJavaObject ad) {
                if (m_ad.OnAdLoaded != null) m_ad.OnAdLoaded();
            }

            void onAdClicked(AndroidJavaObject ad) {
                if (m_ad.OnAdClicked != null) m_ad.OnAdClicked();
            }

            void onInterstitialDisplayed(AndroidJavaObject ad) {
                if (m_ad.OnInterstitialDisplayed != null) m_ad.OnInterstitialDisplayed();
            }

            void onInterstitialDismissed(AndroidJavaObject ad) {
                if (m_ad.OnInterstitialDismissed != null) m_ad.OnInterstitialDismissed();
            }
        }
    }

    public class AdSetting {
        public static void addTestDevice(string deviceIdHash) {
            AndroidJavaClass clazz = new AndroidJavaClass("com.facebook.ads.AdSettings");
            clazz.CallStatic("addTestDevice", deviceIdHash);
        }
    }

    /// <summary>
    /// Holds the Java AdError; each getter is a separate JNI call.
    /// </summary>
    public class AdError {
        private AndroidJavaObject m_adError;

        public AdError(AndroidJavaObject adError) {
            m_adError = adError;
        }

        public int getErrorCode() {
            return m_adError.Call<int>("getErrorCode");
        }

        public string getErrorMessage() {
            return m_adError.Call<string>("getErrorMessage");
        }
    }

}
