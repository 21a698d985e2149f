/*
 * Drives the game end to end through xUnit. Each test resets shared state, loads a scene by name,
 * calls the same public handlers the buttons use, and moves time on with Engine.Frame or
 * Engine.Run. It then checks scene components, PlayerPrefs, time scale, ad flags and console text.
 * Play chains Load and Press to reach a round, and Output captures what the code prints for
 * sign-in, ads and opened links. A second class checks MyBounds clamping and a camera's view size
 * against small worked rectangles.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in's state is static, as the engine's is.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game played through the host's own scenes and frames, as the program runs them.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this constructor runs before every test. It
    /// gives each one the same starting point even though the state it resets is static.
    /// </summary>
    public GameTests()
    {
        // Scenes are registered before any test calls Load by name.
        Scenes.Register();
        // Clears coins, unlocks and the selected character, so each test begins with a fresh save.
        // Tests that need coins or an unlock set them after this line.
        PlayerPrefs.DeleteAll();
        // Pause and game-over tests leave the time scale at 0, which would freeze the next test's
        // timed checks if it were not restored here.
        Time.timeScale = 1;
    }

    /// <summary>
    /// Returns one active component of type T from the loaded scene. Callers assume the scene holds
    /// the object they look for.
    /// </summary>
    static T Find<T>() where T : Component => Object.FindObjectOfType<T>();
    static T[] All<T>() where T : Component => Object.FindObjectsOfType<T>();
    static GameController Game => GameController.instace;
    static PlayerController Player => Find<PlayerController>();

    /// <summary>
    /// Loading alone is not enough before asserting: the extra frame lets the new scene's objects
    /// run their start-up code.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>A button press: its handler, then the frame it happens in.</summary>
    static void Press(Action handler)
    {
        // The handler runs first and the frame follows, so any state it changes has been acted on
        // once by the time the caller asserts.
        handler();
        Engine.Frame();
    }

    /// <summary>The menu, its banner after a second, then Play.</summary>
    static void Play()
    {
        // The 1.1 s wait passes the one-second banner delay before Play is pressed. That lets
        // PlayDropsTheBannerAndLoadsTheRound see the banner removed rather than never shown.
        Load("Main");
        Engine.Run(1.1f);
        Press(Find<UIMain>().clickPlay);
    }

    static string Output(Action act)
    {
        // The current writer is kept so it can be put back after the capture.
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // The finally block restores the console even when act throws, so a failed test cannot
        // leave later tests writing into a dead buffer.
        try { act(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void MenuStartSignsInShowsTheMainPanelAndTheBannerAfterASecond()
    {
        // Starting at 0 makes the later check for 1 prove that loading the menu resets the time
        // scale itself.
        Time.timeScale = 0;
        Assert.Contains("Play Games: signed in", Output(() => Load("Main")));
        var ui = Find<UIMain>();
        Assert.Equal(1, Time.timeScale);
        Assert.True(ui.UIPrincipal.activeSelf && ui._Player.activeSelf);
        Assert.False(ui.UIShop.activeSelf || ui._Shop.activeSelf);
        // The banner must not appear by 0.9 s. The next 0.2 s takes the total to 1.1 s, past the
        // one-second delay.
        Assert.DoesNotContain("shown", Output(() => Engine.Run(0.9f)));
        Assert.Contains("Banner banner-android shown", Output(() => Engine.Run(0.2f)));
    }

    [Fact]
    public void PlayDropsTheBannerAndLoadsTheRound()
    {
        Play();
        Assert.False(BannerView.Showing);
        Assert.Equal("Game", SceneManager.activeSceneName);
        Assert.NotNull(Player);
    }

    [Fact]
    public void ShopOpensAndGoesBack()
    {
        Load("Main");
        var ui = Find<UIMain>();
        Press(ui.clickShop);
        Assert.True(ui.UIShop.activeSelf && ui._Shop.activeSelf);
        Assert.False(ui.UIPrincipal.activeSelf || ui._Player.activeSelf);
        Assert.Equal("Joe", Find<ShopManager>().txtNomePersonagem.text);
        Press(ui.clickBackShop);
        Assert.True(ui.UIPrincipal.activeSelf && ui._Player.activeSelf);
        Assert.False(ui.UIShop.activeSelf || ui._Shop.activeSelf);
    }

    [Fact]
    public void ShopSlidesToTheChosenCharacterAndStopsAtTheEnds()
    {
        Load("Main");
        Press(Find<UIMain>().clickShop);
        var shop = Find<ShopManager>();
        // Five presses against four characters: the index must stop at 3 rather than wrap or
        // overflow. The one-second run that follows lets the slide finish before positions are
        // compared.
        for (int i = 0; i < 5; i++) Press(shop.clickNext);
        Engine.Run(1);
        Assert.Equal(3, shop.indexSelect);
        Assert.Equal("Zoe", shop.txtNomePersonagem.text);
        Assert.Equal(0, shop.players[3].player.transform.position.x, 2);
        // The same five extra presses toward the start must clamp the index at 0, with the shop
        // sliding back to x = 0.
        for (int i = 0; i < 5; i++) Press(shop.clickBack);
        Engine.Run(1);
        Assert.Equal(0, shop.indexSelect);
        Assert.Equal(0, shop.transform.position.x, 2);
    }

    [Fact]
    public void BuyingTakesCoinsAndUnlocksThenSelectsAndTooFewCoinsBuyNothing()
    {
        // With 6 coins, the second character at a price of 2 leaves 4. The buy button's text
        // carries the price, and the coin count is shown zero-padded to six digits as 000004.
        PlayerPrefs.SetInt("Coins", 6);
        Load("Main");
        Press(Find<UIMain>().clickShop);
        var shop = Find<ShopManager>();
        Press(shop.clickNext);
        Assert.Equal("Buy 2", shop.txtButton.text);
        Press(shop.clickBuy);
        Assert.Equal("000004", shop.txtCoins.text);
        Assert.Equal(100, PlayGamesPlatform.Instance.achievements["ACHIEVEMENT_ID_01"]);
        Assert.Equal("Select", shop.txtButton.text);
        Press(shop.clickBuy);
        Assert.Equal(1, PlayerPrefs.GetInt("SelectPlayer"));
        Assert.Equal("Selected", shop.txtButton.text);
        Assert.False(shop.btnBuy.interactable);

        // The third character costs 5 against 4 coins left, so pressing buy must leave the label,
        // the coins and the lock as they were.
        Press(shop.clickNext);
        Press(shop.clickBuy);
        Assert.Equal("Buy 5", shop.txtButton.text);
        Assert.Equal(4, PlayerPrefs.GetInt("Coins"));

        // The unlock is stored: a new visit reads it back.
        Load("Main");
        Press(Find<UIMain>().clickShop);
        Press(Find<ShopManager>().clickNext);
        Assert.True(Find<ShopManager>().players[1].isUnLock);
        Assert.Equal("Selected", Find<ShopManager>().txtButton.text);
    }

    [Fact]
    public void SelectedSkinShowsOnTheMenuPlayerAndInTheRound()
    {
        // Presets the third character as unlocked, so the single buy press below selects it
        // without spending coins.
        PlayerPrefs.SetString("Player_2", "True");
        Load("Main");
        var ui = Find<UIMain>();
        Press(ui.clickShop);
        var shop = Find<ShopManager>();
        Press(shop.clickNext);
        Press(shop.clickNext);
        Press(shop.clickBuy);
        Press(ui.clickBackShop);
        // The menu player's material must be the very object in Scenes.skins at the selected
        // index, which is why Same is used rather than Equal.
        Assert.Same(Scenes.skins[2], ui._Player.GetComponent<Renderer>().sharedMaterial);
        Engine.Run(1.1f);
        Press(ui.clickPlay);
        Assert.Same(Scenes.skins[2], Player.Skin.GetComponent<Renderer>().sharedMaterial);
    }

    [Theory]
    [InlineData("clickAchiev", "Play Games: achievements")]
    [InlineData("clickRanking", "Play Games: leaderboards")]
    [InlineData("clickCraftRunnerPelnonex", "Open URL: https://play.google.com/store/apps/details?id=com.jaldelin.craftrunnerd")]
    [InlineData("clickBlockyPortal", "Open URL: https://play.google.com/store/apps/details?id=com.zenvovia.blockyportal")]
    public void MenuButtonsOpenPlayGamesAndTheStore(string button, string shown)
    {
        Load("Main");
        var ui = Find<UIMain>();
        // Reflection finds the public parameterless handler by its name from InlineData and
        // invokes it. Its console output must contain the expected text.
        Assert.Contains(shown, Output(() => typeof(UIMain).GetMethod(button).Invoke(ui, null)));
    }

    [Fact]
    public void RoundCountsDownFromSixtyAndTheHudShowsScoreBurnedAndTheButton()
    {
        Play();
        var ui = Find<UIManager>();
        Assert.Equal("60", ui.txtTimeFase.text);
        Engine.Run(1.5f);
        // The round starts at 60, so after 1.5 s 58.5 remains. The expected 58 shows the display
        // does not round that up.
        Assert.Equal("58", ui.txtTimeFase.text);
        Assert.Equal("0", ui.txtScore.text);
        Assert.Equal("0000", ui.txtBunerd.text);
        // The round starts with the player hidden. The button therefore shows the hide image until
        // the first toggle switches it to the run image.
        Assert.Same(ui.imgHide, ui.btnRunHide.image.sprite);
        Press(Player.ClickHideOnOff);
        Assert.Same(ui.imgRun, ui.btnRunHide.image.sprite);
    }

    [Fact]
    public void RunningPlayerMovesAtMaxSpeedEachWayAndWallsStopIt()
    {
        Play();
        var player = Player.transform;
        Press(Player.ClickHideOnOff);
        Engine.Run(1);
        // A running player covers 5 units in one second, which is its maximum speed.
        Assert.Equal(5, player.position.x, 2);
        Press(Player.clickRight);
        float x = player.position.x;
        Engine.Run(0.5f);
        // After the direction press, a change of 2.5 in 0.5 s is the same speed of 5.
        Assert.Equal(x - 2.5, player.position.x, 2);
        Press(Player.clickLeft);
        Engine.Run(2.5f);
        // Running 2.5 s the other way would carry the player past 9 units from the start. Stopping
        // at 9 shows a wall holds it there.
        Assert.Equal(9, player.position.x, 2);
    }

    [Fact]
    public void HidingShowsTheTreeAndStandsRunningShowsTheSkinWithAShortEffect()
    {
        Play();
        var player = Player;
        Press(player.ClickHideOnOff);
        Assert.False(Game.playerHide || player.Arvore.activeSelf);
        Assert.True(player.Skin.activeSelf && player.Efeito.activeSelf);
        Assert.Same(player.musicPlayerRun, player.asPlayer.clip);
        // The run effect is still on at 0.3 s and off by 0.5 s, so it lasts somewhere between
        // those two times.
        Engine.Run(0.3f);
        Assert.True(player.Efeito.activeSelf);
        Engine.Run(0.2f);
        Assert.False(player.Efeito.activeSelf);

        Press(player.ClickHideOnOff);
        float x = player.transform.position.x;
        Engine.Run(1);
        // Exact equality: a hidden player must not drift at all, not even by a fraction.
        Assert.Equal(x, player.transform.position.x);
        Assert.True(Game.playerHide && player.Arvore.activeSelf);
        Assert.False(player.Skin.activeSelf);
        Assert.Same(player.musicPlayerHide, player.asPlayer.clip);
    }

    [Fact]
    public void SpawnerAddsAnEnemyEveryRateAtASpawnPointUpToItsCap()
    {
        Play();
        // No enemy by 1.9 s and one by 2.1 s brackets the first spawn near two seconds. It appears
        // at a spawn point about 7 units out on either side.
        Engine.Run(1.9f);
        Assert.Empty(All<EnemyController>());
        Engine.Run(0.2f);
        var enemy = Assert.Single(All<EnemyController>());
        Assert.InRange(Math.Abs(enemy.transform.position.x), 6.8, 7.2);
        // Twenty more seconds would spawn well over three enemies at that rate. A count of exactly
        // 3 in the scene and in EnemyCount shows the cap.
        Engine.Run(20);
        Assert.Equal(3, All<EnemyController>().Length);
        Assert.Equal(3, Game.EnemyCount);
    }

    [Fact]
    public void EnemyWalksSlowlyWhileThePlayerHidesAndBurnsOnTouchingARunningPlayer()
    {
        Play();
        Engine.Run(2.2f);
        var enemy = Assert.Single(All<EnemyController>());
        Assert.Contains(enemy.rendEnemy.sharedMaterial, enemy.skins);
        Assert.Equal(Math.Sign(enemy.transform.localScale.x), Math.Sign(enemy.Rig.velocity.x));
        // The player is still hidden here, so the enemy walks at speed 1, facing the way its scale
        // points.
        Assert.Equal(1, Math.Abs(enemy.Rig.velocity.x));

        // Turns the player toward the enemy's side before making it run, so the two meet.
        Press(enemy.transform.position.x > 0 ? Player.clickLeft : Player.clickRight);
        Press(Player.ClickHideOnOff);
        Engine.Frame();
        Assert.Equal(enemy.maxSpeed, Math.Abs(enemy.Rig.velocity.x));
        // The loop waits up to 200 frames for the touch instead of a fixed time, because the spawn
        // side and distance vary.
        for (int i = 0; i < 200 && Game.burned == 0; i++) Engine.Frame();
        Assert.Equal(1, Game.burned);
        // A single burn is worth 1500 points and removes the enemy from the live count.
        Assert.Equal(1500, Game.Score);
        Assert.Equal(0, Game.EnemyCount);
        Assert.False(enemy.myCollider.enabled || enemy.fire.activeSelf);
        Engine.Run(0.3f);
        Assert.True(enemy.fire.activeSelf);
        Engine.Run(2);
        // A destroyed object compares as false through UnityEngine.Object's bool conversion, so
        // this checks the enemy was destroyed within the two seconds.
        Assert.False(enemy);
    }

    [Fact]
    public void EnemyPassesAHiddenPlayerAndTurnsAtAWall()
    {
        Play();
        Engine.Run(2.2f);
        var enemy = Assert.Single(All<EnemyController>());
        int way = Math.Sign(enemy.Rig.velocity.x);
        // Places the enemy 1.5 units behind the hidden player at x = 0, relative to its own
        // walking direction.
        enemy.transform.position = new Vector3(-1.5f * way, 0, 0);
        Engine.Run(3);
        // At speed 1 for 3 s it moves 3 units, from -1.5 to +1.5 times way, passing the player
        // without a burn.
        Assert.Equal(1.5 * way, enemy.transform.position.x, 1);
        Assert.Equal(0, Game.burned);

        // Placed 8.8 units out, near a wall, it must reverse both its velocity and its facing
        // within half a second.
        enemy.transform.position = new Vector3(8.8f * way, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal(-way, Math.Sign(enemy.Rig.velocity.x));
        Assert.Equal(-way, Math.Sign(enemy.transform.localScale.x));
    }

    [Fact]
    public void CloudWalksBetweenWallsAndItsRainGoesOffAndOn()
    {
        Play();
        var cloud = Find<Nuvem>();
        Assert.True(cloud.chuva.activeSelf);
        // Rain is on at the start, off after 3.1 s and on again 3 s later, so it toggles about
        // every three seconds.
        Engine.Run(3.1f);
        Assert.False(cloud.chuva.activeSelf);
        Engine.Run(3);
        Assert.True(cloud.chuva.activeSelf);
        Assert.True(cloud.Rig.velocity.x > 0);
        Engine.Run(2);
        Assert.True(cloud.Rig.velocity.x < 0);
    }

    [Fact]
    public void RainTakesRoundTimeFromARunningPlayerAndShrinksItButSparesAHiddenOne()
    {
        Play();
        var cloud = Find<Nuvem>();
        var player = Player.transform;
        // Stopping the cloud and setting timeEnabled to 100 keep it raining in one spot for the
        // whole test.
        cloud.maxSpeed = 0;
        cloud.timeEnabled = 100;
        cloud.transform.position = new Vector3(0, 2, 0);
        float time = Game.timeFase;
        Engine.Run(1);
        // Under rain the hidden player loses only the normal second of round time and keeps its
        // full height.
        Assert.Equal(time - 1, Game.timeFase, 2);
        Assert.Equal(1, player.localScale.y);

        cloud.transform.position = new Vector3(8.4f, 2, 0);
        // Two seconds of running carries the player toward the wall at 9, beside the cloud moved
        // to 8.4.
        Press(Player.ClickHideOnOff);
        Engine.Run(2);
        time = Game.timeFase;
        float scale = player.localScale.y;
        Engine.Run(1);
        // The expected drop of 21 in one second is the normal 1 plus 20 taken by the rain. The
        // player's height shrinks by 0.3 over the same second.
        Assert.Equal(time - 21, Game.timeFase, 0);
        Assert.Equal(scale - 0.3, player.localScale.y, 1);
    }

    [Fact]
    public void GameCameraShowsWidthToBeSeenAndFollowsThePlayerWithinLimits()
    {
        Play();
        var camera = Camera.main;
        // The round camera's view must be 5 units wide, to three decimals.
        Assert.Equal(5, camera.OrthographicBounds().size.x, 3);
        Press(Player.ClickHideOnOff);
        Engine.Run(0.6f);
        Assert.Equal(Player.transform.position.x, camera.transform.position.x, 3);
        Engine.Run(2);
        // The camera follows the player exactly at first. Two seconds later it is held at x = 6
        // while the player runs on toward the wall.
        Assert.Equal(6, camera.transform.position.x);
    }

    [Fact]
    public void MenuCameraFollowsWithinItsBoundsAndShakes()
    {
        Load("Main");
        var target = Find<UIMain>()._Player.transform;
        CameraController.PlayerToFollow = target;
        Assert.Same(target, CameraController.PlayerToFollow);
        target.position = new Vector3(20, 0, 0);
        Engine.Run(2);
        var camera = Camera.main.transform;
        // The bounds are 12 wide and the view 10 * 1080 / 1920.
        Assert.Equal(6 - 5 * 0.5625, camera.position.x, 2);
        Assert.Equal(-10, camera.position.z);
        var still = camera.position;
        CameraController.Shake(5, 0.2f);
        // Shake must move the camera at once, and two more seconds must bring it back to its
        // resting x.
        Assert.NotEqual(0, Vector3.Distance(still, camera.position));
        Engine.Run(2);
        Assert.Equal(still.x, camera.position.x, 2);
    }

    [Fact]
    public void PauseStopsTimeAndShowsThePanelAndBannerUntilResumed()
    {
        Play();
        Engine.Run(1.1f);
        var ui = Find<UIManager>();
        Press(ui.clickPause);
        Assert.Equal(0, Time.timeScale);
        Assert.True(ui.UIPause.activeSelf && BannerView.Showing);
        Assert.False(ui.UIJogo.activeSelf);
        float time = Game.timeFase;
        // With the time scale at 0, a second of engine time must leave the round clock unchanged.
        Engine.Run(1);
        Assert.Equal(time, Game.timeFase);
        Press(ui.clickPause);
        Assert.Equal(1, Time.timeScale);
        Assert.True(ui.UIJogo.activeSelf);
        Assert.False(ui.UIPause.activeSelf || BannerView.Showing);
    }

    [Fact]
    public void GameOverComesOnceWhenTimeRunsOutPaysBurnedAsCoinsAndReportsTheScore()
    {
        PlayerPrefs.SetInt("Coins", 5);
        Play();
        Press(Player.ClickHideOnOff);
        // Hiding and running 61 s runs out the 60-second clock. Enemies are burned along the way,
        // so there is something to pay out.
        Engine.Run(61);
        var ui = Find<UIManager>();
        Assert.True(ui.UIGameOver.activeSelf);
        Assert.False(ui.UIJogo.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.True(BannerView.Showing && InterstitialAd.Showing);
        Assert.True(Game.burned > 0);
        Assert.Equal(5 + Game.burned, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(Game.Score, PlayGamesPlatform.Instance.scores["LEADERBOARD_ID"]);
        // One more second must not pay the coins again, so game over is handled only once.
        Engine.Run(1);
        Assert.Equal(5 + Game.burned, PlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void GameOverBeforeTheInterstitialHasLoadedShowsItOnceLoaded()
    {
        Play();
        // Game over comes only 1.1 s into the round. The interstitial is expected to be shown
        // within the next 1.1 s once it has loaded.
        Engine.Run(1.1f);
        Press(Find<UIManager>().GameOver);
        Assert.Contains("Interstitial interstitial-android shown", Output(() => Engine.Run(1.1f)));
    }

    [Fact]
    public void RestartReloadsTheRoundAndExitGoesBackToTheMenu()
    {
        Play();
        Engine.Run(1.1f);
        var ui = Find<UIManager>();
        Press(ui.clickPause);
        Press(ui.clickRestart);
        Assert.Equal(1, Time.timeScale);
        Assert.False(BannerView.Showing || InterstitialAd.Showing);
        // Restart must reload the round: a new UIManager and a clock back at 60.
        Assert.NotSame(ui, Find<UIManager>());
        Assert.Equal("60", Find<UIManager>().txtTimeFase.text);
        Engine.Run(1.1f);
        Press(Find<UIManager>().clickExit);
        Assert.Equal("Main", SceneManager.activeSceneName);
        Assert.Equal(1, Time.timeScale);
    }
}

/// <summary>The clamping rules the camera's follow rests on.</summary>
public class MyBoundsTests
{
    // x from 0 to 10, y from -3 to 3.
    static readonly MyBounds area = new MyBounds(new Vector2(5, 0), 10, 6);

    [Fact]
    public void APointIsClampedIntoTheRectangle()
    {
        // (12, -4) lies beyond the right and bottom edges, so each axis is clamped to 10 and -3.
        // (4, 1) is inside and stays as it is.
        var p = area.Clamp(new Vector2(12, -4));
        Assert.Equal((10f, -3f), (p.x, p.y));
        p = area.Clamp(new Vector2(4, 1));
        Assert.Equal((4f, 1f), (p.x, p.y));
    }

    [Fact]
    public void ARectangleIsShiftedBackByItsOverhangOrCentredWhenTooLarge()
    {
        // A 4-wide rectangle centred at 9 reaches 11, overhanging by 1, so it shifts to 8. Centred
        // at -1 it reaches -3, so it shifts to 2. The y cases shift the same way, by 3.
        Assert.Equal(8, area.Clamp(new MyBounds(new Vector2(9, 0), 4, 2)).x);
        Assert.Equal(2, area.Clamp(new MyBounds(new Vector2(-1, 0), 4, 2)).x);
        Assert.Equal(2, area.Clamp(new MyBounds(new Vector2(0, 5), 4, 2)).y);
        Assert.Equal(-2, area.Clamp(new MyBounds(new Vector2(0, -5), 4, 2)).y);
        var inside = area.Clamp(new MyBounds(new Vector2(3, 1), 4, 2));
        Assert.Equal((3f, 1f), (inside.x, inside.y));
        // A 12 by 8 rectangle cannot fit into 10 by 6, so it is centred on the area at (5, 0)
        // instead.
        var large = area.Clamp(new MyBounds(new Vector2(30, 30), 12, 8));
        Assert.Equal((5f, 0f), (large.x, large.y));
    }

    [Fact]
    public void ACameraSeesTwiceItsSizeHighAndItsAspectTimesThatWide()
    {
        // A new camera keeps the default orthographic size of 5, so it sees 10 units high. At the
        // 1080 by 1920 aspect, 10 * 0.5625 gives 5.625 units wide.
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(1, 2, -10);
        var view = MyBounds.GetBounds(camera);
        Assert.Equal((1f, 2f, 10f, 5.625f), (view.center.x, view.center.y, view.height, view.width));
    }
}
