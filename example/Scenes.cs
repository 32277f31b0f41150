/*
 * Builds the Game and MainMenu scenes object by object and registers their builders with
 * EngineHost; GameOver reuses the menu's builder. Both builders first call Persistent, which adds
 * the settings, manager, sound, coin, ad, score and back-button objects. Make creates a named
 * object under a parent at a local position and returns its new component, while Prefab and Orb
 * hand templates to EngineHost.Prefab for the scripts to instantiate. Fields are wired by hand in
 * build order, so each template is made before it is assigned, and panels that start unseen get a
 * CanvasGroup at zero alpha. Play loads the menu, then sets the mode and loads Game.
 */
using System;
using System.Collections.Generic;
using CalsaRa;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as the engine would load them: every object that the scripts
/// find and every field that they read. Sprites and clips are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The orbs' mask is 1 &lt;&lt; 8 = 256, which selects only this layer, the one the slot
    /// template is put on.
    /// </summary>
    const int SlotLayer = 8;

    /// <summary>
    /// Set to the orb template each time Game is built.
    /// </summary>
    public static GameObject orbPrefab;

    public static void Register()
    {
        // Each builder runs under the name that SceneManager.LoadScene or EngineHost.Load is
        // given.
        EngineHost.Register("Game", Game);
        EngineHost.Register("MainMenu", MainMenu);
        // The scripts of the game over scene are not part of this code: it shows the menu.
        EngineHost.Register("GameOver", MainMenu);
    }

    /// <summary>
    /// What the menu's play buttons do: starts at "MainMenu", which makes the persistent objects, sets
    /// the play mode and loads "Game". Endless mode is played only once it is bought.
    /// </summary>
    public static void Play(bool endless)
    {
        EngineHost.Load("MainMenu");
        // Runs after MainMenu is loaded, because that build creates the GameSettings and
        // GameManager objects read and set here.
        if (endless && !GameSettings.settings.endlessmode)
        {
            Console.WriteLine("endless mode is locked until it is bought; playing Classic");
            endless = false;
        }
        GameManager.instance.gameMode = endless ? GameManager.GamePlayMode.Infinity : GameManager.GamePlayMode.Classic;
        EngineHost.Load("Game");
    }

    /// <summary>
    /// Creates the object, places it, and returns the one component added, typed as T.
    /// </summary>
    static T Make<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component, new()
    {
        var go = new GameObject(name);
        // Passing false keeps the local values, so the position set next is relative to the
        // parent, or to the world when the parent is null.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        return go.AddComponent<T>();
    }

    static GameObject Prefab<T>(string name) where T : Component, new()
    {
        // The object is built in the scene first, and EngineHost.Prefab's result is what callers
        // receive.
        return EngineHost.Prefab(Make<T>(name).gameObject);
    }

    static Sound Sound(string name, bool loop = false)
    {
        // The clip is blank and carries only the sound's name.
        return new Sound { clip = new AudioClip { name = name }, loop = loop };
    }

    static CanvasGroup Hidden(Component panel)
    {
        var group = panel.gameObject.AddComponent<CanvasGroup>();
        // Alpha 0 with interaction and raycasts off leaves the panel unseen and unclickable until
        // a script shows it.
        group.alpha = 0;
        group.interactable = group.blocksRaycasts = false;
        return group;
    }

    static List<AnimateData> Slide(AnimateData.UIADirection direction, params Component[] items)
    {
        var list = new List<GameObject>();
        foreach (var item in items) list.Add(item.gameObject);
        // One AnimateData group that slides in and out in the same direction.
        return new List<AnimateData> { new AnimateData { list = list, dirStart = direction, dirOut = direction } };
    }

    static void Persistent()
    {
        Make<GameSettings>("GameSettings");
        var manager = Make<GameManager>("GameManager");
        // One sprite more than GameManager.Colors has entries; with five colors, six sprites.
        manager.sprites = new Sprite[GameManager.Colors.Length + 1];
        for (int i = 0; i < manager.sprites.Length; i++) manager.sprites[i] = new Sprite();
        manager.gameObject.AddComponent<SoundManager>().sounds = new[] {
            Sound("tap"), Sound("move"), Sound("combo"), Sound("background_music", true) };
        Make<CoinManager>("CoinManager");
        Make<AdDisplayer>("AdDisplayer");
        Make<ScoreReporter>("ScoreReporter");
        Make<AndroidBackButtonHandler>("AndroidBackButtonHandler");
    }

    static GameObject Orb(string name)
    {
        var orb = Make<CircleColor>(name).gameObject;
        orb.tag = "CircleColor";
        orb.AddComponent<SpriteRenderer>();
        // An empty controller is assigned so that the Animator is not left without one.
        orb.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
        var circle = orb.GetComponent<CircleColor>();
        circle.mask = 1 << SlotLayer;
        circle.speed = 10;
        circle.text = Make<Text>("Text", orb.transform);
        Make<SpriteRenderer>("CircleGlow", orb.transform);
        circle.tailGlow = Make<SpriteRenderer>("TailGlow", orb.transform).gameObject;
        // The tail glow starts switched off.
        circle.tailGlow.SetActive(false);
        return EngineHost.Prefab(orb);
    }

    static GameObject Particle()
    {
        var particle = Prefab<ParticleSystem>("Particle");
        // The renderer is added to the template, so instantiated particles carry it.
        particle.AddComponent<ParticleSystemRenderer>();
        return particle;
    }

    static void Game()
    {
        Persistent();
        var camera = Make<Camera>("Main Camera", null, 0, 0);
        camera.gameObject.tag = "MainCamera";
        // At z -10 the camera sits in front of sprites at z 0, looking along +z.
        camera.transform.position = new Vector3(0, 0, -10);
        camera.gameObject.AddComponent<CameraScale>().cam = camera;

        var slot = Make<Circle>("Slot").gameObject;
        slot.layer = SlotLayer;
        slot.AddComponent<CircleCollider2D>().radius = 0.5f;
        slot.GetComponent<Circle>().bgSprite = Make<SpriteRenderer>("bgSprite", slot.transform).gameObject;
        // The result is discarded; slotPrefab below gets the object that was passed in.
        EngineHost.Prefab(slot);
        orbPrefab = Orb("CircleColor");
        var line = Prefab<LineRenderer>("Line");
        line.AddComponent<Line>();
        var wave = Prefab<SpriteRenderer>("Wave");
        wave.AddComponent<Wave>();
        var rewardText = Prefab<Text>("RewardText");
        rewardText.AddComponent<RewardText>();

        var contour = Make<Contour>("Contour");
        var pivot = Make<PivotRotation>("Pivot", contour.transform);
        // Placed 3 units above the pivot; Player reads the current orb from this object's
        // children.
        var circleRotate = Make<CircleRotate>("CircleRotate", pivot.transform, 0, 3);
        pivot.tailParticle = Make<ParticleSystem>("Tail", circleRotate.transform);
        pivot.linePrefab = line;
        // Without a parent, (4, 4) is a world position.
        var next = Make<NextObject>("NextObject", null, 4, 4);
        next.prefab = orbPrefab;
        // The preview orb uses its own template, separate from orbPrefab.
        next.nextPrefab = Orb("NextCircleColor");
        pivot.nextObjectScript = next;

        var gamePlay = Make<GamePlay>("GamePlay");
        // GameLevel and FindCircleNeighbors live on the GamePlay object, so a lookup of either
        // finds that object.
        var level = gamePlay.gameObject.AddComponent<GameLevel>();
        level.startPosition = contour.transform;
        level.slotPrefab = slot;
        gamePlay.gameObject.AddComponent<FindCircleNeighbors>();
        contour.gameLevel = level;

        var hud = Make<GameHud>("GameHud");
        var score = Make<ScorePanel>("ScorePanel", hud.transform, 540, 1800);
        score.scoreText = Make<Text>("Score", score.transform);
        // "0" and "x1" are what Player's state shows before any scoring.
        score.scoreText.text = "0";
        score.comboText = Make<Text>("Combo", score.transform, 0, -60);
        score.comboText.text = "x1";
        score.comboBar = Make<Image>("ComboBar", score.transform, 0, -90).gameObject.AddComponent<ComboBar>();
        hud.scorePanel = score;
        hud.lapsText = Make<Text>("Laps", hud.transform, 540, 1650);
        var comboReward = Make<Text>("ComboReward", hud.transform, 540, 1550);
        // At zero scale the reward text draws nothing until something scales it up.
        comboReward.transform.localScale = Vector3.zero;
        hud.comboReward = comboReward.gameObject.AddComponent<ComboReward>();
        hud.comboReward.wait = 1;
        hud.rewardText = rewardText;
        hud.wavePrefab = wave;
        hud.pivotRotation = pivot;
        hud.contour = contour.gameObject;

        var discard = Make<Button>("Discard", hud.transform, 200, 150);
        var pauseButton = Make<Button>("PauseButton", hud.transform, 540, 150);
        var swap = Make<Button>("Swap", hud.transform, 880, 150);
        gamePlay.gameHud = hud;
        gamePlay.pivotRotation = pivot;
        gamePlay.particle = Particle();
        gamePlay.discardText = Make<Text>("DiscardText", discard.transform);
        gamePlay.discard = discard.gameObject;
        gamePlay.pause = pauseButton.gameObject;
        // Both fields get the same button object.
        gamePlay.swapButton = gamePlay.swapp = swap.gameObject;
        // Player reports swap as locked while either overlay is active.
        gamePlay.locked = Make<Image>("Locked", swap.transform).gameObject;
        gamePlay.lockedAd = Make<Image>("LockedAd", swap.transform).gameObject;

        var animation = Make<HudAnimation>("HudAnimation");
        animation.panel = Make<Image>("Panel", hud.transform, 540, 1700).rectTransform;
        // CanvasGroups are added here because these HudAnimation fields take CanvasGroups, not the
        // Text or panel itself.
        animation.laps = hud.lapsText.gameObject.AddComponent<CanvasGroup>();
        animation.score = score.gameObject.AddComponent<CanvasGroup>();
        animation.contour = contour;
        // The three bottom buttons slide together, downwards both in and out.
        animation.data = Slide(AnimateData.UIADirection.UIADown, discard, pauseButton, swap);
        contour.hudAnimation = animation;

        var pause = Make<Pause>("Pause");
        // The pause panel starts hidden, and the HUD holds its CanvasGroup.
        hud.pause = Hidden(pause);
        pause.sound = Make<ButtonToggle>("Sound", pause.transform, 400, 960);
        pause.music = Make<ButtonToggle>("Music", pause.transform, 680, 960);
        pause.contour = contour;
        pause.data = Slide(AnimateData.UIADirection.UIAUp, pause.sound, pause.music);

        var prompt = Make<Continue>("Continue");
        // Its script fades in its parts and leaves the group's alpha alone.
        Hidden(prompt).alpha = 1;
        var background = Make<Image>("Background", prompt.transform);
        // The background, progress bar and title start fully transparent and the buttons at zero
        // scale, so nothing of the prompt shows before its script fades and scales them in.
        background.color = Color.clear;
        prompt.background = background.rectTransform;
        var progressBar = Make<Image>("ProgressBar", prompt.transform, 540, 1000);
        progressBar.color = new Color(1, 1, 1, 0);
        prompt.progressBar = progressBar.rectTransform;
        prompt.progressBar.gameObject.AddComponent<CPProgressBar>();
        prompt.buttons = Make<RectTransform>("Buttons", prompt.transform, 540, 700);
        prompt.buttons.localScale = Vector3.zero;
        var title = Make<Text>("Title", prompt.transform, 540, 1200);
        title.color = new Color(1, 1, 1, 0);
        prompt.title = title.rectTransform;
        prompt.contour = contour;
        prompt.gameplay = gamePlay;
        gamePlay.continueScript = prompt;

        // The "tap" command clicks this component, the only Background component built in Game.
        Make<Background>("Background").gamePlay = gamePlay;
        var glimmer = Make<Glimmer>("GlimmerButton", hud.transform, 540, 300);
        glimmer.gameObject.AddComponent<Button>();
        // The glimmer template is registered like the others and stays outside the HUD.
        glimmer.prefab = Prefab<Image>("Glimmer");
    }

    static void MainMenu()
    {
        // The menu makes the persistent objects too, so starting from either scene finds them.
        Persistent();

        var settings = Make<Settings>("Settings");
        // Settings and Shop both start hidden and slide in from opposite sides.
        Hidden(settings);
        settings.sound = Make<ButtonToggle>("Sound", settings.transform, 400, 960);
        settings.music = Make<ButtonToggle>("Music", settings.transform, 680, 960);
        settings.data = Slide(AnimateData.UIADirection.UIARight, settings.sound, settings.music);

        var shop = Make<Shop>("Shop");
        Hidden(shop);
        shop.data = Slide(AnimateData.UIADirection.UIALeft, Make<Button>("Video", shop.transform, 540, 960));

        var xp = Make<LevelXP>("LevelXP", null, 540, 1500);
        // Named "LevelText" because Player looks up the level line by that name.
        xp.text = Make<Text>("LevelText", xp.transform);
        xp.bar = Make<Image>("Bar", xp.transform, 0, -50).gameObject;
        xp.levelupParticle = Particle();
        // Level-up particles appear at the XP object's own position.
        xp.particlePosition = xp.transform;

        var levelingUp = Make<Levelingup>("Levelingup");
        // Its script slides its items in and leaves the group's alpha alone.
        Hidden(levelingUp).alpha = 1;
        levelingUp.data = Slide(AnimateData.UIADirection.UIAUp, Make<Text>("LevelUpText", levelingUp.transform, 540, 960));

        var endless = Make<EndlessButton>("EndlessButton", null, 540, 600);
        // The lock icon and price are the transforms listed for the endless button's destroy
        // field.
        endless.destroy = new List<Transform> { Make<Image>("Lock", endless.transform).transform, Make<Text>("Price", endless.transform).transform };

        var toggle = Make<Toggle>("RemoveAdsToggle", null, 540, 400);
        var state = toggle.gameObject.AddComponent<ButtonImageState>();
        state.image = Make<Image>("Icon", toggle.transform);
        // Only the highlighted and disabled sprites are set; the other states stay unset.
        state.states = new SpriteState { highlightedSprite = new Sprite(), disabledSprite = new Sprite() };

        Make<ContinuePlaying>("ContinuePlaying");
    }
}
