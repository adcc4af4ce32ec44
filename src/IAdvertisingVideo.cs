/*
 * Extends IAdvertising with video members: on/off flags, fetching and showing by event, and an
 * availability check.
 */
namespace Plugin
{
    public interface IAdvertisingVideo : IAdvertising
    {
        bool EnabledVideo { get; set; }
        bool DisabledAutomaticFetchVideo { get; set; }
        bool ShowVideo(AdvertisingEvent e);
        void FetchVideo(AdvertisingEvent e);
        bool isAvailableVideo();
    }
}
