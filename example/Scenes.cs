// The game's three scenes, built in code as their scene files would hold them: only the objects, children
// and prefabs that the scripts use or find by name, with their fields set as the inspector would set them.
// Sprites and clips are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static AnimateData.UIADirection;

public static class Scenes
{
    /// <summary>
    /// These four colours are shared by the sector images, the circle prefab and the combo bar. A
    /// circle's random colour is one of these values, so it equals exactly one sector's colour, and
    /// index i matches sector i.
    /// </summary>
    public static readonly Color[] ring =
    {
        new Color(0.9f, 0.3f, 0.3f), new Color(0.95f, 0.8f, 0.2f), new Color(0.3f, 0.8f, 0.4f), new Color(0.3f, 0.5f, 0.9f)
    };

    /// <summary>
    /// Names here must match the strings passed to LoadScene.
    /// </summary>
    public static void Register()
    {
        Engine.Register("MainMenu", MainMenuScene);
        Engine.Register("GameScene", GameScene);
        Engine.Register("GameOver", GameOverScene);
    }

    /// <summary>
    /// Parents first and then sets the world position, so x and y are screen coordinates whatever
    /// the parent; the default is the centre of the 1080 by 1920 screen. E.g. Title at y 1500 under
    /// Menu at 960 ends up 540 above it locally.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 540f, float y = 960f)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        o.transform.position = new Vector3(x, y, 0f);
        return o;
    }

    static T Make<T>(string name, GameObject parent = null, float x = 540f, float y = 960f) where T : Component, new() =>
        Make(name, parent, x, y).AddComponent<T>();

    /// <summary>
    /// Every GameObject is created with a RectTransform, so this finds one for any object.
    /// </summary>
    static RectTransform Rect(GameObject o) => o.GetComponent<RectTransform>();

    static AnimateData Slide(AnimateData.UIADirection direction, params GameObject[] list) =>
        new AnimateData { list = list.ToList(), dirStart = direction, dirIn = direction, dirOut = direction };

    /// <summary>
    /// Makes the object invisible and unresponsive to input. Levelingup's Start reads the group
    /// added here, and its OnClose returns the panel to this same state.
    /// </summary>
    static CanvasGroup Hidden(GameObject o)
    {
        var group = o.AddComponent<CanvasGroup>();
        group.alpha = 0f;
        group.interactable = group.blocksRaycasts = false;
        return group;
    }

    static ButtonToggle Toggle(string name, GameObject parent, float y)
    {
        var toggle = Make<ButtonToggle>(name, parent, 540f, y);
        toggle.enable = new Sprite { name = name + " on" };
        toggle.disable = new Sprite { name = name + " off" };
        toggle.iconColor = new Color(1f, 1f, 1f);
        return toggle;
    }

    static Sound Clip(string name, bool loop) => new Sound { clip = new AudioClip { name = name }, loop = loop };

    /// <summary>
    /// Builders run with Awake held back until the whole scene is built, so fields set after
    /// AddComponent are in place by then. GameManager.Awake keeps its object across loads, so only
    /// this scene builds it; a second load of MainMenu builds a copy that destroys itself.
    /// </summary>
    static void MainMenuScene()
    {
        var manager = Make("GameManager");
        manager.AddComponent<GameSettings>();
        var game = manager.AddComponent<GameManager>();
        game.soundManager = manager.AddComponent<SoundManager>();
        game.soundManager.sounds = new[] { Clip("tap", false), Clip("background_music", true) };
        game.iapManager = manager.AddComponent<IAPManager>();
        game.everyplay = manager.AddComponent<EveryplayScript>();

        var menu = Make<Menu>("Menu");
        menu.background = Rect(Make<Image>("Background", menu.gameObject).gameObject);
        menu.title = Rect(Make("Title", menu.gameObject, 540f, 1500f));
        var buttons = Make("Buttons", menu.gameObject);
        var play = Make("Play", buttons, 540f, 900f);
        var endless = Make<EndlessButton>("Endless", buttons, 540f, 700f);
        endless.destroy = new List<Transform> { Make<Image>("Lock", endless.gameObject).transform };
        menu.video = Toggle("Video", buttons, 500f);
        // Play, Endless and Video slide down as one group.
        menu.data = new List<AnimateData> { Slide(UIADown, play, endless.gameObject, menu.video.gameObject) };
        // A prefab is kept out of the scene's objects, so it never shows, wakes or updates; only
        // copies made from it by Instantiate do.
        menu.wave = Engine.Prefab("Wave");
        menu.wave.AddComponent<Image>();
        menu.wave.AddComponent<Wave>();

        var settings = menu.settings = Make<Settings>("Settings");
        Hidden(settings.gameObject);
        settings.sound = Toggle("Sound", settings.gameObject, 1100f);
        settings.music = Toggle("Music", settings.gameObject, 900f);
        settings.data = new List<AnimateData> { Slide(UIARight, settings.sound.gameObject, settings.music.gameObject) };
    }

    static void GameScene()
    {
        var play = Make<GamePlay>("GamePlay");
        play.gameObject.AddComponent<TestAction>();
        play.sectors = new Image[ring.Length];
        for (int i = 0; i < ring.Length; i++)
        {
            // Places the sectors 400 units from the centre at 45, 135, 225 and 315 degrees, e.g.
            // Ring0 at about (822.8, 1242.8). Each sector sits mid-way in the range 90i to 90i +
            // 90 that GamePlay.SectorAt maps to it.
            double angle = (90 * i + 45) * Math.PI / 180;
            play.sectors[i] = Make<Image>("Ring" + i, null, 540f + 400f * (float)Math.Cos(angle), 960f + 400f * (float)Math.Sin(angle));
            play.sectors[i].color = ring[i];
        }

        var pivot = play.pivot = Make<PivotRotation>("Pivot");
        // Places CircleRotate 400 units right of the pivot, on the same radius as the sectors.
        Make("CircleRotate", pivot.gameObject, 940f);
        pivot.tailParticle = Make<ParticleSystem>("Tail", pivot.gameObject);
        pivot.linePrefab = Engine.Prefab("Line");
        pivot.linePrefab.AddComponent<Image>();
        pivot.linePrefab.AddComponent<Line>();
        pivot.nextObjectScript = Make<NextObject>("Next", null, 540f, 400f);
        var circle = pivot.nextObjectScript.circlePrefab = Engine.Prefab("Circle");
        circle.AddComponent<Image>();
        circle.AddComponent<CircleColor>().colors = ring;
        // Parenting under the prefab keeps Glow out of the scene too. It starts inactive and is
        // copied with each circle, where showTailGlow finds it by this name.
        Make<Image>("Glow", circle).gameObject.SetActive(false);

        var panel = play.scorePanel = Make<ScorePanel>("ScorePanel", null, 540f, 1700f);
        panel.scoreText = Make<Text>("Score", panel.gameObject);
        panel.comboText = Make<Text>("Combo", panel.gameObject);
        panel.comboBar = Make<ComboBar>("ComboBar", panel.gameObject);
        panel.comboBar.bar = Make<Image>("Bar", panel.comboBar.gameObject);
        panel.comboBar.colors = ring;
        panel.comboBar.duration = 4f;
        play.lapsText = Make<Text>("Laps", null, 540f, 1500f);
        play.rewardText = Engine.Prefab("RewardText");
        play.rewardText.AddComponent<Text>();
        play.rewardText.AddComponent<RewardText>();
    }

    static void GameOverScene()
    {
        var over = Make<GameOver>("GameOver");
        var root = over.gameObject;
        over.panel = Rect(Make("Panel", root));
        over.scoreGroup = Make<CanvasGroup>("Score", over.panel.gameObject);
        Make<Text>("Score", over.scoreGroup.gameObject);
        var data = Make("Data", root, 540f, 1200f);
        // Each of the three entries gets its own Text named Score, told apart by path, e.g.
        // GameOver/Data/Average/Score.
        foreach (var name in new[] { "High Score", "Average", "Today High" })
            Make<Text>("Score", Make(name, data));

        var level = over.levelXP = Make<LevelXP>("Level", root, 540f, 700f);
        level.text = Make<Text>("Text", level.gameObject);
        level.bar = Make<Image>("Bar", level.gameObject).gameObject;
        level.particlePosition = level.transform;
        level.levelupParticle = Engine.Prefab("LevelUp");
        level.levelupParticle.AddComponent<ParticleSystem>();
        level.levelupParticle.AddComponent<ParticleSystemRenderer>();
        over.level = Slide(UIARight, level.gameObject);

        var buttons = Make("Buttons", root, 540f, 400f);
        over.xpButtonText = Make<Text>("Text", Make("DoubleXP", buttons));
        over.data = new List<AnimateData> { Slide(UIALeft, data, buttons) };

        // The help panel starts hidden; the group that Hidden returns also becomes levelingUp.
        var help = Make<Levelingup>("Levelingup", root);
        over.levelingUp = Hidden(help.gameObject);
        var text = Make<Text>("Help", help.gameObject);
        text.text = "EACH LEVEL BRINGS 2 MORE LAPS";
        help.data = new List<AnimateData> { Slide(UIADown, text.gameObject) };
    }
}
