// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api), for adMobManager's
// interstitials: no ad server is reached; an interstitial loaded with a request is loaded at once
// and keeps that request, showing it uses it up, and it stays open until the user closes it. A
// load and a show each log a line with the unit id and the request's npa extra.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        // The extras it carries, such as "npa" (non-personalised ads).
        public readonly Dictionary<string, string> extras = new Dictionary<string, string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddExtra(string key, string value)
            {
                request.extras[key] = value;
                return this;
            }

            public AdRequest Build() { return request; }
        }
    }

    public class InterstitialAd
    {
        public readonly string adUnitId;
        public AdRequest request;
        bool loaded;
        bool open;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            this.request = request;
            loaded = true;
            Log("loaded");
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            open = true;
            Log("shown");
        }

        void Log(string what)
        {
            string npa;
            request.extras.TryGetValue("npa", out npa);
            UnityEngine.Debug.Log("AdMob interstitial " + adUnitId + " " + what + " (npa " + npa + ")");
        }

        // Not a member of the plug-in: the user closing the shown ad, for a host or a test to call
        // (the one member added so that OnAdClosed can fire).
        public void Close()
        {
            if (!open) return;
            open = false;
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            open = false;
        }
    }
}
