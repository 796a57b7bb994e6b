namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represent the information of an ad position.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Explicit values keep the numbers stable if members are reordered.
        /// </summary>
        Top = 0,

        Bottom = 1,

        TopLeft = 2,

        TopRight = 3,

        BottomLeft = 4,

        BottomRight = 5,

        Center = 6,
    }

    /// <summary>
    /// Represent the state of an adapter.
    /// </summary>
    public enum AdapterState
    {
        /// <summary>
        /// NotReady is 0, so an unset value reads as not ready.
        /// </summary>
        NotReady = 0,

        Ready = 1
    }

    /// <summary>
    /// Represent the gender information.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so an unset Gender reads as Unknown.
        /// </summary>
        Unknown = 0,

        Male = 1,

        Female = 2
    }
    
    /// <summary>
    /// Native ad type.
    /// </summary>
    public enum NativeAdType
    {
        CustomTemplate = 0
    }
}
