using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;
public class ADControll : MonoBehaviour {

    public string ID_Banner_Android;
    public string ID_Banner_iOS;

    public string ID_Int_Android;
    public string ID_Int_iOS;

	public GoogleMobileAds.Api.AdPosition BannerPosition;

    public static ADControll instace;
    private BannerView banner;
    private InterstitialAd interstitial;

    void Start () {
        instace = this;
	}
	
	public void HideBanner () {
        banner.Hide();	
	}

    public void ShowBanner()
    {
        banner.Show();
    }

    public void DestroyBanner()
    {
        banner.Destroy();
    }

    public void ShowInterstitial(){
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            RequestInterstitial();
            interstitial.OnAdLoaded += (sender, args) => interstitial.Show();
        }
    }

    public void DestroyInterstitial()
    {
        interstitial.Destroy();
    }

    public void RequestBanner()
    {
		string id_banner = null;
		#if UNITY_ANDROID
		id_banner = ID_Banner_Android;
		#endif
		#if UNITY_IOS
		id_banner = ID_Banner_iOS;
		#endif
		banner = new BannerView (id_banner,AdSize.Banner, BannerPosition);
		AdRequest request = new AdRequest.Builder()
			.Build();
		banner.LoadAd (request);
    }

    public void RequestInterstitial()
    {
		string id_app_int = null;
		#if UNITY_ANDROID
		id_app_int = ID_Int_Android;
		#endif
		#if UNITY_IOS
		id_app_int = ID_Int_iOS;
		#endif
		if (interstitial != null)
			interstitial.Destroy();
		interstitial = new InterstitialAd(id_app_int);
		AdRequest request = new AdRequest.Builder()
			.Build();
		interstitial.LoadAd (request);
    }
}
