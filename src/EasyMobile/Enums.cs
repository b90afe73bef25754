namespace EasyMobile
{
	/// <summary>
	/// Members are numbered by position, so inserting one shifts the numbers of those after it,
	/// including any stored as integers.
	/// </summary>
	public enum IAPStore
	{
		GooglePlay, 
		AmazonAppStore, 
		CloudMoolah, 
		SamsungApps, 
		XiaomiMiPay, 
		MacAppStore, 
		AppleAppStore, 
		WinRT, 
		TizenStore, 
		FacebookStore
	}

//	Defines store for Android store:
//	GooglePlay
//	AmazonAppStore
//	CloudMoolah
//	SamsungApps
//	XiaomiMiPay
//	NotSpecified
	public enum IAPAndroidStore
	{
		GooglePlay,
		AmazonAppStore,
		CloudMoolah,
		SamsungApps,
		XiaomiMiPay,
		/// <summary>
		/// Used when no Android store is chosen.
		/// </summary>
		NotSpecified
	}

	public enum IAPProductType
	{
		Consumable, 
		NonConsumable, 
		Subscription
	}

    /// <summary>
    /// Source of game saving data.
    /// </summary>
    public enum GPGSSavedGameDataSource
    {
        /// <summary>
        /// Try loading from local cache; if cache is empty, load via network.
        /// Generally faster.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Read latest data from network only.
        /// Slower but ensures that the data is always updated.
        /// </summary>
        ReadNetworkOnly
    }

	/// <summary>
	/// Represents tags coppa value.
	/// For more information: https://dsp.mopub.com/knowledge/setting-targeting-parameters#section-Specifying-child-directed-requests
	/// </summary>
	public enum AdChildDirectedTreatment
	{
		/// <summary>
		/// No value.
		/// </summary>
		Unspecified, 

		/// <summary>
		/// The user is a child.
		/// </summary>
		Yes,

		/// <summary>
		/// The user is not a child.
		/// </summary>
		No
	}

	/// <summary>
	/// An EEA (European Economic Area) country.
	/// </summary>
	public enum EEACountries
	{
		/// <summary>
		/// None is 0, so it is the default when no country is set.
		/// </summary>
		None, AT, BE, BG, HR, CY, CZ, DK, EE, FI, FR, DE, GR, HU, IE, IT, LV, LT, LU, MT, NL, PL, PT, RO, SK, SI, ES, SE, GB, GF, PF, TF, EL, UK, IS, LI, NO, CH, AL, BA,MK, XK, ME, RS, TR
	}

	/// <summary>
	/// Known ad networks supported by Easy Mobile Pro. 
	/// Note that not all ad networks support both banner and full screen (interstitial and rewarded) ad.
	/// </summary>
	public enum AdNetwork 
	{
		/// <summary>
		/// None.
		/// </summary>
		None, 
		/// <summary>
		/// AdColony.
		/// </summary>
		AdColony,
		/// <summary>
		/// AdMob.
		/// </summary>
		AdMob, 
		/// <summary>
		/// Chartboost.
		/// </summary>
		Chartboost, 
		/// <summary>
		/// Heyzap.
		/// </summary>
		Heyzap, 
		/// <summary>
		/// Unity Ads.
		/// </summary>
		UnityAds,
        /// <summary>
        /// MoPub.
        /// </summary>
        MoPub,
        /// <summary>
        /// Audience Network (Facebook).
        /// </summary>
        AudienceNetwork,
        /// <summary>
        /// IronSource.
        /// </summary>
        IronSource,
        /// <summary>
        /// TapJoy.
        /// </summary>
        TapJoy
    }

	/// <summary>
	/// Ad types supported by Easy Mobile Pro.
	/// </summary>
	public enum AdType
	{
		/// <summary>
		/// Banner (or smart banner for Google Mobile Ads).
		/// </summary>
		Banner,
		/// <summary>
		/// Interstitial.
		/// </summary>
		Interstitial, 
		/// <summary>
		/// Rewarded video.
		/// </summary>
		Rewarded
	}

	/// <summary>
	/// Ad orientations supported.
	/// </summary>
	public enum AdOrientation
	{
		AdOrientationPortrait, AdOrientationLandscape, AdOrientationAll
	}

	/// <summary>
	/// Each member takes its number from AdNetwork, so a cast between the two enums keeps the same
	/// network. Reordering AdNetwork renumbers these too.
	/// </summary>
	public enum BannerAdNetwork 
	{
		None = AdNetwork.None, 
		AdMob = AdNetwork.AdMob, 
		Heyzap = AdNetwork.Heyzap, 
		MoPub = AdNetwork.MoPub, 
        AudienceNetwork = AdNetwork.AudienceNetwork,
        IronSource = AdNetwork.IronSource
	}

	public enum BannerAdPosition 
	{
		Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight
	}

	public enum ConsentStatus 
	{
		/// <summary>
		/// Unknown comes first, so it is the default value.
		/// </summary>
		Unknown, Granted, Revoked
	}

	public enum EEARegionStatus 
	{
		/// <summary>
		/// Unknown comes first, so it is the default value.
		/// </summary>
		Unknown, InEEA, NotInEEA
	}

	public enum EEARegionValidationMethods 
	{
		GoogleService, Telephony, Timezone, Locale
	}

    /// <summary>
    /// Scale modes for the clip announcement player.
    /// </summary>
    public enum ClipPlayerScaleMode
    {
        /// <summary>
        /// None comes first, so it is the default mode.
        /// </summary>
        None,
        AutoHeight,
        AutoWidth
    }
}
