// Stand-in of the Mobile Ads plug-in's ad request: the game builds the default one, which holds
// nothing here.
namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }
}
