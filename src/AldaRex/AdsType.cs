/*
 * Lists the ad formats: two banner sizes and two interstitial orientations.
 */
namespace AldaRex
{
    public enum AdsType
    {
        Banner,
        LargeBanner,
        IntestitialPortrait,
        InterstitialLandscape
    }
}
