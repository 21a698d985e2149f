/*
 * Runs the main menu. Start restores time, activates the Play Games platform and signs in, shows
 * the main panel and requests a banner ad after a second. The click handlers swap between the menu
 * and shop panels, open the platform's achievement and leaderboard screens, load the "Game" scene,
 * or open store pages.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using UnityEngine.SceneManagement;

public class UIMain : MonoBehaviour {
    public GameObject UIPrincipal;
    public GameObject UIShop;

    public GameObject _Player;
    public GameObject _Shop;

	void Start () {
        // Pause and game over leave timeScale at 0, and the value persists across scene loads, so
        // it has to be restored here.
        Time.timeScale = 1;
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate((bool success) => { });
        _Player.SetActive(true);
        _Shop.SetActive(false);
        UIPrincipal.SetActive(true);
        UIShop.SetActive(false);
        // The one-second delay gives ADControll's Start time to assign instace before it is used.
        Invoke("requestads", 1f);
    }

	void Update () {	
	}

    void requestads()
    {
        ADControll.instace.RequestBanner();
        ADControll.instace.ShowBanner();
    }

    public void clickPlay()
    {
        // The banner is destroyed before loading, and UIManager requests a fresh one in the game
        // scene.
        ADControll.instace.HideBanner();
        ADControll.instace.DestroyBanner();
        Application.LoadLevel("Game");
    }

    public void clickShop()
    {
        UIPrincipal.SetActive(false);
        UIShop.SetActive(true);
        _Player.SetActive(false);
        _Shop.SetActive(true);
    }

    public void clickBackShop()
    {
        _Player.SetActive(true);
        _Shop.SetActive(false);
        UIPrincipal.SetActive(true);
        UIShop.SetActive(false);
    }

    public void clickAchiev()
    {
        Social.ShowAchievementsUI();
    }

    public void clickRanking()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Opens a fixed store page address.
    /// </summary>
    public void clickCraftRunnerPelnonex()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.jaldelin.craftrunnerd");
    }

    public void clickBlockyPortal()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.zenvovia.blockyportal");
    }
}
