// Stand-in for Google Mobile Ads' Unity SDK (AdMob), an ad service that is not rebuilt: a load fills
// or not as StandIn.Ads says and a show plays out the user's outcome, the events raised on the next
// frame.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";
		public readonly List<string> TestDevices;

		private AdRequest(List<string> testDevices) { TestDevices = testDevices; }

		public class Builder
		{
			private readonly List<string> m_testDevices = new List<string>();

			public Builder AddTestDevice(string deviceId)
			{
				m_testDevices.Add(deviceId);
				return this;
			}

			public AdRequest Build() { return new AdRequest(new List<string>(m_testDevices)); }
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top = 0, Bottom = 1, TopLeft = 2, TopRight = 3, BottomLeft = 4, BottomRight = 5, Center = 6 }

	/// <summary>
	/// What the interstitial and the banner share: the events and the load.
	/// </summary>
	public abstract class MobileAd
	{
		protected readonly string m_adUnitId;
		protected bool m_loaded;
		protected bool m_destroyed;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		protected MobileAd(string adUnitId) { m_adUnitId = adUnitId; }

		public void LoadAd(AdRequest request)
		{
			bool fill = Ads.Fill;
			Host.Later(() => {
				if (m_destroyed) return;
				m_loaded = fill;
				if (fill) Raise(OnAdLoaded);
				else if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
			});
		}

		/// <summary>
		/// Opening, leaving the application on a click, then closing.
		/// </summary>
		protected void PlayOut(AdOutcome outcome)
		{
			Raise(OnAdOpening);
			if (outcome == AdOutcome.Clicked) Raise(OnAdLeavingApplication);
			Raise(OnAdClosed);
		}

		private void Raise(EventHandler<EventArgs> handler)
		{
			if (handler != null) handler(this, EventArgs.Empty);
		}
	}

	public class InterstitialAd : MobileAd
	{
		public InterstitialAd(string adUnitId) : base(adUnitId) { }

		public bool IsLoaded() { return m_loaded; }

		public void Show()
		{
			if (!m_loaded) return;
			m_loaded = false;
			AdOutcome outcome = Ads.Outcome;
			Host.Later(() => PlayOut(outcome));
		}
	}

	public class BannerView : MobileAd
	{
		private readonly AdPosition m_position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId) { m_position = position; }

		public void Show() { Debug.Log("BannerView.Show > " + m_adUnitId + " at " + m_position); }
		public void Hide() { Debug.Log("BannerView.Hide > " + m_adUnitId); }
		public void Destroy() { m_destroyed = true; }
	}
}
