// Stand-in for the Google Mobile Ads plugin, an ad service that can't be had here: no ad is fetched
// or drawn. A banner loads at once, an interstitial a second of frames after LoadAd whatever the
// time scale; each load, show, hide and destroy is written with Debug.Log, and Showing tells whether
// a banner or an interstitial is on screen.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        public static bool Showing { get; private set; }
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Debug.Log($"Banner {adUnitId} at {position}");
        }

        public void LoadAd(AdRequest request) => Debug.Log($"Banner {adUnitId} loaded");
        public void Show() => Say(true, "shown");
        public void Hide() => Say(false, "hidden");
        public void Destroy() => Say(false, "destroyed");

        void Say(bool showing, string what)
        {
            Showing = showing;
            Debug.Log($"Banner {adUnitId} {what}");
        }
    }

    public class InterstitialAd
    {
        public static bool Showing { get; private set; }
        public event EventHandler<EventArgs> OnAdLoaded;
        readonly string adUnitId;
        bool loaded;
        int framesLeft;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public void LoadAd(AdRequest request)
        {
            framesLeft = (int)Math.Round(1 / Time.fixedDeltaTime);
            Engine.FrameEnded += Load;
        }

        void Load()
        {
            if (--framesLeft > 0) return;
            Engine.FrameEnded -= Load;
            loaded = true;
            Debug.Log($"Interstitial {adUnitId} loaded");
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            Showing = loaded;
            Debug.Log($"Interstitial {adUnitId} {(loaded ? "shown" : "not loaded")}");
        }

        public void Destroy()
        {
            Engine.FrameEnded -= Load;
            Showing = loaded = false;
            Debug.Log($"Interstitial {adUnitId} destroyed");
        }
    }
}
