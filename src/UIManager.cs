/*
 * Runs the in-game HUD and the end of a round. Update mirrors GameController's time, score and
 * burn count and the run/hide icon, and calls GameOver once when timeFase goes below zero. One
 * second after Start, a hidden banner and an interstitial are requested, to be shown at pause or
 * game over. GameOver freezes time, adds the burn count to the saved coins and reports the score.
 * Restart and Exit restore timeScale before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class UIManager : MonoBehaviour {

    public Sprite imgHide;
    public Sprite imgRun;
    public Button btnRunHide;
    public Text txtTimeFase;
    public Text txtScore;
    public Text txtBunerd;

    public GameObject UIJogo;
    public GameObject UIPause;
    public GameObject UIGameOver;
    public bool isGameOver = false;

    void Start () {
        UIJogo.SetActive(true);
        UIPause.SetActive(false);
        UIGameOver.SetActive(false);
        Invoke("requestads", 1f);
    }
	
	// Update is called once per frame
	void Update () {
        // The "00" format rounds, so 59.6 shows as "60".
        txtTimeFase.text = GameController.instace.timeFase.ToString("00");
        txtScore.text = GameController.instace.Score.ToString();
        txtBunerd.text = GameController.instace.burned.ToString("0000");

        if (GameController.instace.playerHide == true)
        {
            btnRunHide.image.sprite = imgHide;
        }
        else
        {
            btnRunHide.image.sprite = imgRun;
        }

        // isGameOver stops GameOver from running on every later frame, because timeFase stays
        // below zero.
        if (GameController.instace.timeFase < 0 && isGameOver == false)
        {
            isGameOver = true;
            GameOver();
        }
    }


    void requestads()
    {
        ADControll.instace.RequestBanner();
        ADControll.instace.HideBanner();
        ADControll.instace.RequestInterstitial();
    }

    public void GameOver()
    {
        UIJogo.SetActive(false);
        UIPause.SetActive(false);
        UIGameOver.SetActive(true);
        // With timeScale at 0, deltaTime-based timers and physics stop, but Update and UI clicks
        // still run.
        Time.timeScale = 0;
        ADControll.instace.ShowBanner();
        ADControll.instace.ShowInterstitial();

        int temp = PlayerPrefs.GetInt("Coins");
        Debug.Log(temp.ToString());
        // Each burned enemy earns one coin. Example: 120 saved coins and 7 burned gives 127.
        temp = temp + GameController.instace.burned;
        Debug.Log(temp.ToString());

        PlayerPrefs.SetInt("Coins", temp);
        Social.ReportScore(GameController.instace.Score, "LEADERBOARD_ID", success => {});
    }
    
    public void clickPause()
    {
        if (GameController.instace.paused == true)
        {
            GameController.instace.paused = false;
            Time.timeScale = 1;
            UIJogo.SetActive(true);
            UIPause.SetActive(false);
            ADControll.instace.HideBanner();
        }
        else
        {
            // The banner is shown while paused and hidden again on resume.
            ADControll.instace.ShowBanner();
            GameController.instace.paused = true;
            Time.timeScale = 0;
            UIJogo.SetActive(false);
            UIPause.SetActive(true);
        }
    }

    public void clickRestart()
    {
        ADControll.instace.HideBanner();
        ADControll.instace.DestroyBanner();
        ADControll.instace.DestroyInterstitial();
        GameController.instace.paused = false;
        // timeScale persists across scene loads, so it is reset before reloading.
        Time.timeScale = 1;
        Application.LoadLevel("Game");
    }

    public void clickExit()
    {
        ADControll.instace.DestroyBanner();
        ADControll.instace.DestroyInterstitial();
        GameController.instace.paused = false;
        Time.timeScale = 1;
        Application.LoadLevel("Main");
    }
}
