namespace Plugin
{
    /// <summary>
    /// Banner ads: a banner is configured once, then fetched, shown and hidden.
    /// </summary>
    public interface IAdvertisingBanner : IAdvertising
    {
        bool EnabledBanner { get; set; }
        bool DisabledAutomaticFetchBanner { get; set; }
        bool ConfigurateBanner(AdvertisingEvent e);
        bool isConfigurateBanner();
        void FetchBanner();
        bool ShowBanner();
        void HideBanner();
        bool isAvailableBanner();
        bool isShowBanner();
    }
}
