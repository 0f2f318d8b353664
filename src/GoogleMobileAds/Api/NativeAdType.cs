/*
 * Native ad kinds; CustomTemplate is the only member, so it is also the default value.
 */
namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate,
    }
}
