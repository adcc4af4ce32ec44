/// <summary>
/// Whether the game's view is laid out for a shown banner.
/// </summary>
public class bannerScale
{
    public static bool show;
}
