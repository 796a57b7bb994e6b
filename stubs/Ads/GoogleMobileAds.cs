// A plain stand-in for the ad service Google Mobile Ads (GoogleMobileAds.Api): only the members the game calls.
// LoadAd raises OnAdLoaded; Show raises OnAdRewarded and then OnAdClosed, as a video watched to its end. Like the
// service, it answers on the next frame. The enums and client interfaces are the game's own (src/GoogleMobileAds).
using System;
using UnityEngine.StandIn;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class Reward : EventArgs { }

	public class AdFailedToLoadEventArgs : EventArgs { }

	public class CustomNativeEventArgs : EventArgs { }

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad { add { } remove { } } // the stand-in always loads
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request, string adUnitId)
		{
			Frames.Later(0f, () => { if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty); });
		}

		public void Show()
		{
			Frames.Later(0f, () =>
			{
				if (OnAdRewarded != null) OnAdRewarded(this, new Reward());
				if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
			});
		}
	}
}
