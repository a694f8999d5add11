using System;
using System.Diagnostics.CodeAnalysis;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum that defines a set of gender values to be used in ad requests.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so it is the default value for this enum.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
