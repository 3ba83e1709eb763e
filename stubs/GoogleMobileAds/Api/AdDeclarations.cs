// Stand-ins of Mobile Ads plug-in types that only src/GoogleMobileAds/Common/IBannerClient.cs
// names. Nothing in the game uses them, so they are empty.
namespace GoogleMobileAds.Api
{
    public class AdSize
    {
    }

    public class AdFailedToLoadEventArgs
    {
    }
}
