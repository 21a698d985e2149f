// The host's part of the engine: the "Main" and "Game" scenes, built in code from the game's own
// scripts and registered by name, as Unity would load them from scene files. Art is blank
// placeholders: named Materials, Sprites and AudioClips.
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder creates its scene's objects, adds the game's scripts and sets their fields
/// directly. Engine.Frame runs the builder during its scene load and only then sends Awake and
/// Start, so every field set here is in place before those run in that same frame.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Index i of names, prices and skins describes one character: Joe costs 0, Ana 2, Max 5 and
    /// Zoe 10. The arrays must stay the same length, because BuildMain reads prices[i] and skins[i]
    /// for each name.
    /// </summary>
    public static readonly string[] names = { "Joe", "Ana", "Max", "Zoe" };
    public static readonly int[] prices = { 0, 2, 5, 10 };
    /// <summary>The characters' skins, shared by the menu player, the shop and the round's player.</summary>
    public static readonly Material[] skins = names.Select(n => new Material { name = n }).ToArray();

    /// <summary>
    /// This must run before the first LoadScene. Engine.Load looks the builder up by the scene's
    /// name, and the dictionary indexer throws KeyNotFoundException for a name that was never
    /// registered.
    /// </summary>
    public static void Register()
    {
        SceneManager.builders["Main"] = BuildMain;
        SceneManager.builders["Game"] = BuildGame;
    }

    static void BuildMain()
    {
        var follow = MainCamera().gameObject.AddComponent<CameraController>();
        // bounds is a private field, so it is set by reflection. If the field is renamed, GetField
        // returns null and SetValue throws NullReferenceException.
        typeof(CameraController).GetField("bounds", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(follow, new MyBounds(new Vector2(0, 0), 12, 10));
        Ads();
        var ui = Make("UI").AddComponent<UIMain>();
        ui.UIPrincipal = Make("UIPrincipal");
        Label("txtTitle", ui.UIPrincipal, "Main menu");
        ui.UIShop = Make("UIShop");
        ui._Player = Make("Player", 0, -1);
        // The menu player's SetSkin draws on the player's own Renderer, with isInMain set to true.
        Skin(ui._Player, ui._Player.AddComponent<Renderer>(), true);
        follow.m_PlayerToFollow = ui._Player.transform;

        ui._Shop = Make("Shop");
        var shop = ui._Shop.AddComponent<ShopManager>();
        shop.factorSpace = 3;
        // Each character gets a child of Shop named after it, paired with the price at the same
        // index.
        shop.players = names.Select((name, i) => new ShopManager.CharacterData { name = name, price = prices[i], player = Make(name, parent: ui._Shop) }).ToArray();
        // The loop runs over skins.Length, so each shop child gets the skin with its own index.
        for (int i = 0; i < skins.Length; i++) shop.players[i].player.AddComponent<Renderer>().sharedMaterial = skins[i];
        shop.txtNomePersonagem = Label("txtName", ui.UIShop);
        shop.txtCoins = Label("txtCoins", ui.UIShop);
        shop.btnBuy = Make("btnBuy", parent: ui.UIShop).AddComponent<Button>();
        shop.txtButton = Label("txtButton", shop.btnBuy.gameObject);
        // While Shop is inactive, activeInHierarchy is false for it and every child.
        // FindObjectsOfType skips them, so they get no Awake, Start or Update and no physics until
        // something activates Shop.
        ui._Shop.SetActive(false);
    }

    static void BuildGame()
    {
        var view = MainCamera().gameObject.AddComponent<GameCamera>();
        view.xMin = -6;
        view.xMax = 6;
        // sprits receives two SpriteRenderers, Ground first and Sky second.
        Make("GameController").AddComponent<GameController>().sprits = new[] { "Ground", "Sky" }.Select(n => Make(n).AddComponent<SpriteRenderer>()).ToArray();
        // These are two solid 1-by-20 walls at x = -10 and x = 10. They have no Rigidbody2D, so
        // they only stop or touch objects that have one.
        foreach (var x in new[] { -10f, 10f }) Make("Wall", x, tag: "Parede").AddComponent<BoxCollider2D>().size = new Vector2(1, 20);

        // The player uses the default 1-by-1 solid box, and it is tagged and layered so that
        // scripts and layer rules can single it out.
        var player = Make("Player", tag: "Player", layer: 10);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        var control = player.AddComponent<PlayerController>();
        control.Arvore = Art("Tree", player);
        control.Skin = Make("Skin", parent: player);
        control.Efeito = Art("Effect", player);
        control.musicPlayerHide = new AudioClip { name = "hide" };
        control.musicPlayerRun = new AudioClip { name = "run" };
        control.asPlayer = player.AddComponent<AudioSource>();
        // The skin's Renderer sits on the Skin child, not on the player object itself.
        Skin(player, control.Skin.AddComponent<Renderer>(), false);
        view.target = player.transform;

        var prefabs = Make("Prefabs");
        // Prefabs is inactive, so the enemy template under it gets no frames or physics.
        // Instantiate clears the copy's parent, so each spawned enemy is active.
        prefabs.SetActive(false);
        var enemyPrefab = Make("Enemy", parent: prefabs, layer: 8);
        var enemy = enemyPrefab.AddComponent<EnemyController>();
        enemy.Rig = enemyPrefab.AddComponent<Rigidbody2D>();
        enemy.myCollider = enemyPrefab.AddComponent<BoxCollider2D>();
        enemy.anim = enemyPrefab.AddComponent<Animator>();
        enemy.rendEnemy = enemyPrefab.AddComponent<Renderer>();
        // Three enemy materials are made, named enemy0 to enemy2.
        enemy.skins = Enumerable.Range(0, 3).Select(i => new Material { name = "enemy" + i }).ToArray();
        // The fire starts inactive, and copies keep that state. Instantiate points each copy's
        // fire, Rig, myCollider, anim and rendEnemy at the copy's own objects.
        enemy.fire = Art("Fire", enemyPrefab);
        enemy.fire.SetActive(false);
        var spawner = Make("Spawner").AddComponent<SpawnController>();
        // Two spawn points are children of Spawner, at x = -7 and x = 7.
        spawner.pos = new[] { -7f, 7f }.Select(x => Make("Spawn", x, parent: spawner.gameObject).transform).ToArray();
        spawner.Enemy = enemyPrefab;
        spawner.rateSpawn = 2;
        spawner.maxSpawn = 3;

        // The cloud's box reaches down to the player's height, so its rain falls on the player.
        var cloud = Make("Cloud", -6, 2);
        var nuvem = cloud.AddComponent<Nuvem>();
        nuvem.Rig = cloud.AddComponent<Rigidbody2D>();
        nuvem.myCollider = cloud.AddComponent<BoxCollider2D>();
        // As a trigger, the cloud gets OnTriggerEnter2D and OnTriggerStay2D with the player
        // instead of being stopped by it. The physics step also never pushes a body whose own box
        // is a trigger.
        nuvem.myCollider.isTrigger = true;
        // Centred at y = 2, the 6-high box spans y = -1 to 5, which covers the player's box from y
        // = -0.5 to 0.5.
        nuvem.myCollider.size = new Vector2(2, 6);
        // The rain sits 1 below the cloud, at world y = 1.
        nuvem.chuva = Art("Rain", cloud, -1);
        nuvem.Player = player;
        nuvem.maxSpeed = 2;

        var ui = Make("UI").AddComponent<UIManager>();
        ui.txtTimeFase = Label("txtTime", ui.gameObject);
        ui.txtScore = Label("txtScore", ui.gameObject);
        ui.txtBunerd = Label("txtBurned", ui.gameObject);
        ui.UIJogo = Make("UIJogo");
        ui.btnRunHide = Make("btnRunHide", parent: ui.UIJogo).AddComponent<Button>();
        // Button.image returns the Image on the same object, so without this line it would be
        // null.
        ui.btnRunHide.gameObject.AddComponent<Image>();
        ui.imgHide = new Sprite { name = "hide" };
        ui.imgRun = new Sprite { name = "run" };
        ui.UIPause = Make("UIPause");
        Label("txtPaused", ui.UIPause, "Paused");
        ui.UIGameOver = Make("UIGameOver");
        Label("txtGameOver", ui.UIGameOver, "Game over");
        Ads();
    }

    /// <summary>
    /// x and y are local to parent. A null parent leaves a root object, whose local position is
    /// also its world position.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged", int layer = 0)
    {
        var g = new GameObject(name) { tag = tag, layer = layer };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>A child drawn with a placeholder material of its own name.</summary>
    static GameObject Art(string name, GameObject parent, float y = 0)
    {
        // The material takes the lower-case name, so Tree gets the material tree.
        var art = Make(name, 0, y, parent);
        art.AddComponent<Renderer>().sharedMaterial = new Material { name = name.ToLower() };
        return art;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The MainCamera tag lets Camera.main find it, and z = -10 places it in front of the 2D scene.
    /// </summary>
    static Camera MainCamera()
    {
        var camera = Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    static void Ads()
    {
        // Each scene gets its own ADControll, with fixed unit id strings and the banner at the
        // bottom.
        var ads = Make("ADControll").AddComponent<ADControll>();
        ads.ID_Banner_Android = "banner-android";
        ads.ID_Banner_iOS = "banner-ios";
        ads.ID_Int_Android = "interstitial-android";
        ads.ID_Int_iOS = "interstitial-ios";
        ads.BannerPosition = AdPosition.Bottom;
    }

    static void Skin(GameObject player, Renderer renderer, bool isInMain)
    {
        // Every caller passes the shared skins array, so the menu, the shop and the round all
        // index the same Materials.
        var skin = player.AddComponent<SetSkin>();
        skin.rendPlayer = renderer;
        skin.skins = skins;
        skin.isInMain = isInMain;
    }
}
