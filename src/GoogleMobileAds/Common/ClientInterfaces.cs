/*
 * Declares the client interfaces behind the mobile ads API. One loads an ad and reports the result
 * through failure and custom-template-loaded events. One exposes a loaded custom native template's
 * text and image assets by key and records clicks and impressions. The last handles app-wide
 * initialization, volume, mute and iOS background pausing.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }

    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();

        byte[] GetImageByteArray(string key);

        List<string> GetAvailableAssetNames();

        string GetText(string key);

        void PerformClick(string assetName);

        void RecordImpression();
    }

    public interface IMobileAdsClient
    {
        void Initialize(string appId);

        void SetApplicationVolume(float volume);

        void SetApplicationMuted(bool muted);

        void SetiOSAppPauseOnBackground(bool pause);
    }
}
