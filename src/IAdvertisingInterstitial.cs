namespace Plugin
{
    /// <summary>
    /// Interstitial ads extend the base advertising contract; the returned bool reports whether
    /// the interstitial was shown.
    /// </summary>
    public interface IAdvertisingInterstitial : IAdvertising
    {
        bool EnabledInterstitial { get; set; }
        bool DisabledAutomaticFetchInterstitial { get; set; }
        bool ShowInterstitial(AdvertisingEvent e);
        void FetchInterstitial(AdvertisingEvent e);
        bool isAvailableInterstitial();
    }
}
