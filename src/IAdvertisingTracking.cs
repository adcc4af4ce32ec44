namespace Plugin
{
    /// <summary>
    /// Install tracking. TrackingCode is the key of the remote configuration and of the PlayerPrefs
    /// mark that Tracking keeps.
    /// </summary>
    public interface IAdvertisingTracking : IAdvertising
    {
        string TrackingCode { get; }
        void InitializateTracking(Tracking tracking);
    }
}
