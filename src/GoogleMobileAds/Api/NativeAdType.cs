namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies the type of native ad to be loaded.
    /// </summary>
    /// <remarks>
    /// Custom Native Templates ads are designed as a flexible container for any kind of ad creative
    /// you'd like to display using our native template components. However, the Google Mobile Ads SDK
    /// only supports rendering native template assets with image (non-video) only Custom Native
    /// Template ads.
    /// </remarks>
    public enum NativeAdType
    {
        /// <summary>
        /// Only value, so every native ad request uses a custom template.
        /// </summary>
        CustomTemplate
    };
}
