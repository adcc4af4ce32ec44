namespace Plugin
{
    public enum EventTypes
    {
        FetchSuccess,
        FetchFailed,
        Failed,
        Opened,
        Skipped,
        Finished,
        Closed
    }

    /// <summary>
    /// Numbered as AdMob's AdPosition, which it is cast to.
    /// </summary>
    public enum BannerPosition
    {
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5
    }
}
