using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PaintIn3D;
using SleekRender;
using DalraVo.TransportLayer;
using static Build;

/// <summary>
/// The game's one scene, built in code as the Unity scene held it: services and managers first (their
/// Awake sets the singletons others read in theirs), then the characters, camera, and the UI.
/// </summary>
public static class GameScene
{
    public static GameObject Root, Prefabs;
    public static FloatingJoystick Joystick;
    /// <summary>Names of the canvas roots: `screen` lists the texts and buttons under them.</summary>
    public static readonly HashSet<string> Canvases = new HashSet<string> { "Canvas", "KillCanvas" };
    /// <summary>Popup roots, listed by `screen` when open; they cover the buttons outside them.</summary>
    public static readonly List<GameObject> Popups = new List<GameObject>();
    /// <summary>Objects that stay active but show only while their animator is in the given state.</summary>
    public static readonly Dictionary<GameObject, KeyValuePair<Animator, string>> Gates = new Dictionary<GameObject, KeyValuePair<Animator, string>>();

    static GameValues values;
    static Font font;

    public static GameObject BuildGame()
    {
        Popups.Clear();
        Gates.Clear();
        Root = Obj("Scene", null, false);
        Prefabs = Obj("Prefabs", null, false);
        var root = Root.transform;
        font = new Font("Arial");

        values = Load<GameValues>("GameValues");
        var colors = LoadColors();
        var skins = LoadSkins();

        Obj("TransportLayer", root).AddComponent<TransportLayer>();
        Make<RemoteSettingsUtility>(root, "RemoteSettingsUtility").GeneralConfig = Load<GeneralGameConfig>("GeneralGameConfig");
        Make<SessionCounter>(root, "SessionCounter");
        Make<SocialMediaUtils>(root, "SocialMediaUtils");

        var gm = Make<GameManager>(root, "GameManager");
        Set(gm, "gameValues", values);
        gm.ColorStore = colors;
        gm.SkinStore = skins;
        var map = Make<P3dPaintableTexture>(Prefabs.transform, "Map");
        map.transform.localScale = new Vector3(10, 1, 10);
        Set(gm, "paintableTexturePrefab", map);

        var ssm = Make<SkinStoreManager>(root, "SkinStoreManager");

        var ai = Make<AIManager>(root, "AIManager");
        ai.itemContainer = Obj("AICharacters", root).transform;
        ai.itemPrefab = Cube<AICharacter>(Prefabs.transform, "AICharacter");

        var player = Cube<PlayerCharacter>(root, "Player");
        player.transform.position = new Vector3(0, 0.5f, 0);
        gm.PlayerCharacter = player;
        gm.SpeedBoost = MakePowerUp(root, GameTags.SpeedBoostTag);
        gm.ColorBomb = MakePowerUp(root, GameTags.ColorBombTag);
        Walls(root);

        // Cameras: the main one follows the player; the UI camera shows the menu's preview cube.
        var camGo = Obj("Main Camera", root);
        camGo.tag = "MainCamera";
        var cam = camGo.AddComponent<Camera>();
        cam.fieldOfView = 60;
        var post = camGo.AddComponent<SleekRenderPostProcess>();
        post.enabled = false;
        camGo.AddComponent<Grayscale>().NormalProfile = new SleekRenderSettings();
        var follow = camGo.AddComponent<FollowingCamera>();
        follow.target = player.transform;
        follow.postProcess = post;
        follow.DeadPlayerDisplayCamera = Make<Camera>(camGo.transform, "DeadPlayerDisplayCamera", false);

        var uiCam = Make<Camera>(root, "UICamera");
        uiCam.fieldOfView = 60;
        var background = Obj("BackgroundPlane", uiCam.transform).transform;
        background.localPosition = new Vector3(0, 0, 100);
        var selector = Make<SkinSelector>(uiCam.transform, "SkinSelector");
        selector.SkinMesh = MeshObj<CubeMesh>(selector.transform, "m_OuterSkin");
        selector.m_OuterSkin = selector.SkinMesh.GetComponent<MeshRenderer>();
        selector.InnerCube = MeshObj<InnerCube>(selector.SkinMesh.transform, "InnerCube");
        selector.costumeContainer = Obj("costumeContainer", selector.transform).transform;

        // UI
        var canvasGo = Rect(root, "Canvas", 1080, 1920).gameObject;
        var ctrl = canvasGo.AddComponent<UIScreenController>();
        ctrl._CanvasScaler = canvasGo.AddComponent<CanvasScaler>();
        var safe = Rect(canvasGo.transform, "SafeArea", 1080, 1920);
        safe.gameObject.AddComponent<IOSUIPanelResizer>().panel = safe;

        ctrl.menuScreen = Menu(safe, selector, uiCam, background);
        ctrl.gameScreen = Game(safe, uiCam);
        player.Joystick = Joystick;
        ctrl.resultScreen = Result(safe);
        ctrl.victoryScreen = Victory(safe);
        ctrl.skinScreen = Skins(safe, selector, uiCam, background, ssm);
        ctrl.congratsScreen = Congrats(safe);
        Respawn(safe);

        Make<FPSDisplay>(root, "FPSDisplay");
        var shot = Make<CaptureScreenshot>(root, "CaptureScreenshot");
        shot.NameText = Tmp(Rect(shot.transform, "ShotLabels", 1080, 300), "NameText");
        shot.PercentageText = Tmp(shot.transform.GetChild(0), "PercentageText");
        shot.SkinPose = Make<SkinPoseScript>(shot.transform, "SkinPose");
        shot.SkinPose.SkinMesh = MeshObj<CubeMesh>(shot.SkinPose.transform, "m_OuterSkin");
        shot.SkinPose.m_OuterSkin = shot.SkinPose.SkinMesh.GetComponent<MeshRenderer>();
        shot.SkinPose.InnerCube = MeshObj<InnerCube>(shot.SkinPose.SkinMesh.transform, "InnerCube");
        shot.SkinPose.costumeContainer = Obj("costumeContainer", shot.SkinPose.transform).transform;
        return Root;
    }

    static ColorStore LoadColors()
    {
        var file = JsonUtility.FromJson<ColorsFile>(Text("Colors"));
        var store = ScriptableObject.CreateInstance<ColorStore>();
        store.name = "ColorStore";
        store.DeadColor = ToColorData(file.deadColor);
        store.Colors = new ColorData[file.colors.Length];
        for (int i = 0; i < file.colors.Length; i++) store.Colors[i] = ToColorData(file.colors[i]);
        return store;
    }

    static ColorData ToColorData(string json)
    {
        var c = ScriptableObject.CreateInstance<ColorData>();
        JsonUtility.FromJsonOverwrite(json, c);
        c.name = c.ColorName;
        Set(c, "deathParticleMaterial", new Material(Shader.Find("Particles/Standard Unlit")) { name = c.ColorName + "Particle" });
        Set(c, "characterUISprite", Spr(c.ColorName));
        return c;
    }

    static SkinStore LoadSkins()
    {
        var file = JsonUtility.FromJson<SkinsFile>(Text("Skins"));
        var store = ScriptableObject.CreateInstance<SkinStore>();
        store.name = "SkinStore";
        store.skins = new SkinSettings[file.skins.Length];
        for (int i = 0; i < file.skins.Length; i++)
        {
            var s = store.skins[i] = ScriptableObject.CreateInstance<SkinSettings>();
            JsonUtility.FromJsonOverwrite(file.skins[i], s);
            s.name = s.Name;
            // The costumes are blank placeholder objects named after the skin.
            s.SkinData.SkinPrefab = Obj("Skin_" + s.Name, Prefabs.transform).transform;
            s.SkinData.UIPrefab = Obj("SkinUI_" + s.Name, Prefabs.transform).transform;
        }
        return store;
    }

    [System.Serializable] class ColorsFile { public string[] colors; public string deadColor; }
    [System.Serializable] class SkinsFile { public string[] skins; }

    /// <summary>A cube character with all its parts; AI ones also get their Perception.</summary>
    static T Cube<T>(Transform parent, string name) where T : Character
    {
        var go = Obj(name, parent);
        go.tag = GameTags.CharacterTag;
        go.layer = GameLayers.Character.Value;
        var col = go.AddComponent<SphereCollider>();
        col.isTrigger = true;
        col.radius = 0.54f;
        var body = go.AddComponent<Rigidbody>();
        var move = go.AddComponent<CharacterMovement>();
        var painter = go.AddComponent<CharacterPainter>();
        painter.PaintDecal = Add<P3dPaintDecal>(go);
        var c = go.AddComponent<T>();
        c.CharacterMovement = move;
        c.CharacterPainter = painter;
        c.Team = Add<P3dTeam>(go);
        c.sphereCollider = col;
        move.Rigidbody = body;
        c.CharacterVisuals = move.CharacterVisuals = Obj("CharacterVisuals", go.transform).transform;
        c.CubeMesh = MeshObj<CubeMesh>(c.CharacterVisuals, "CubeMesh");
        c.InnerCube = MeshObj<InnerCube>(c.CharacterVisuals, "InnerCube");
        c.CubeMesh.gameObject.layer = c.InnerCube.gameObject.layer = go.layer;
        c.CostumeContainer = Obj("CostumeContainer", c.CharacterVisuals).transform;
        c.ParticleSystem = Make<ParticleSystem>(go.transform, "ParticleSystem");
        c.ParticleSystem.gameObject.AddComponent<ParticleSystemRenderer>();
        c.TrailParticle = Make<ParticleSystem>(go.transform, "TrailParticle");
        c.Crown = Obj("Crown", go.transform, false);
        c.Crown.transform.localPosition = new Vector3(0, 1, 0);

        var ui = Make<CharacterUiController>(go.transform, "CharacterUiController");
        ui.transform.localPosition = new Vector3(0, 2, -1);
        ui.owner = c;
        ui.Name = Label(ui.transform, "Name");
        ui.Level = Label(ui.transform, "Level");
        var kills = Obj("KillCanvas", ui.transform);
        ui.killCountText = Tmp(kills.transform, "killCountText");
        ui.haveKillAnim = Anim(kills);
        ui.ProgressBar = Make<SpriteRenderer>(ui.transform, "ProgressBar");
        int pieces = values.LevelScores.Count + 1;
        ui.ProgressPieces = new SpriteRenderer[pieces];
        for (int i = 0; i < pieces; i++)
        {
            ui.ProgressPieces[i] = Make<SpriteRenderer>(ui.transform, "ProgressPiece" + (i + 1), false);
            ui.ProgressPieces[i].transform.localPosition = new Vector3(-2.16f + 4.32f * i / pieces, 0, 0);
        }
        c.CharacterUiController = ui;

        if (c is AICharacter a)
        {
            a.Perception = go.AddComponent<Perception>();
            a.Perception.owner = a;
        }
        return c;
    }

    static TextMesh Label(Transform parent, string name)
    {
        var g = Obj(name, parent);
        g.AddComponent<MeshRenderer>();
        var t = g.AddComponent<TextMesh>();
        t.font = font;
        t.fontSize = 40;
        t.characterSize = 0.1f;
        return t;
    }

    static PowerUp MakePowerUp(Transform root, string tag)
    {
        var g = Obj(tag, root, false);
        g.tag = tag;
        g.layer = GameLayers.PowerUp.Value;
        var col = g.AddComponent<SphereCollider>();
        col.isTrigger = true;
        col.radius = 1;
        return g.AddComponent<PowerUp>();
    }

    /// <summary>Four trigger walls just inside the map's edges at +-50.</summary>
    static void Walls(Transform root)
    {
        var parent = Obj("Walls", root).transform;
        string[] tags = { GameTags.LeftWallTag, GameTags.RightWallTag, GameTags.TopWallTag, GameTags.BottomWallTag };
        Vector3[] pos = { new Vector3(-50, 0.5f, 0), new Vector3(50, 0.5f, 0), new Vector3(0, 0.5f, 50), new Vector3(0, 0.5f, -50) };
        for (int i = 0; i < 4; i++)
        {
            var g = Obj(tags[i], parent);
            g.tag = tags[i];
            g.layer = GameLayers.Wall.Value;
            g.transform.position = pos[i];
            var box = g.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = i < 2 ? new Vector3(1, 4, 102) : new Vector3(102, 4, 1);
        }
    }

    static GameObject ScreenObj(Transform parent, string name)
    {
        return Rect(parent, name, 1080, 1920, false).gameObject;
    }

    static GameObject Popup(Transform parent, string name)
    {
        var g = ScreenObj(parent, name);
        Popups.Add(g);
        return g;
    }

    static MenuScreen Menu(Transform parent, SkinSelector selector, Camera uiCam, Transform background)
    {
        var go = ScreenObj(parent, "MenuScreen");
        var m = go.AddComponent<MenuScreen>();
        m.m_CanvasGroup = go.AddComponent<CanvasGroup>();
        m.animator = Anim(go);
        m.UICamera = uiCam;
        m.BackgroundPlane = background;
        m.SkinSelector = selector;
        var t = m.ScreenContainer = Rect(go.transform, "ScreenContainer", 1080, 1920);
        m.Title = Tmp(t, "Title", "PAINT CUBES").gameObject;
        m.m_PlayerName = Rect(t, "m_PlayerName", 500, 90).gameObject.AddComponent<InputField>();
        m.m_BestScorePercentage = Tmp(t, "m_BestScorePercentage");
        m.m_BestScoreImage = Img(t, "m_BestScoreImage", 400, 40);
        selector.m_PreviousSkinButton = Btn(t, "m_PreviousSkinButton", 120, 120);
        selector.m_NextSkinButton = Btn(t, "m_NextSkinButton", 120, 120);
        m.m_StartGameButton = Btn(t, "m_StartGameButton", 500, 160);
        m.m_SkinsButton = Btn(t, "m_SkinsButton");
        m.m_NoAdsButton = Btn(t, "m_NoAdsButton");
        m.m_SettingsButton = Btn(t, "m_SettingsButton", 120, 120);

        var ss = Popup(go.transform, "StartStrongerPopup").AddComponent<StartStrongerController>();
        Tmp(ss.transform, "StartStrongerText", "Start bigger? Watch a video to start at level 4!", 900, 200);
        ss.WatchButton = Btn(ss.transform, "WatchButton");
        ss.NoThanksButton = Btn(ss.transform, "NoThanksButton");
        ss.Animator = Anim(ss.gameObject);
        m.StartStrongerPopup = ss;

        var st = m.settings = Popup(go.transform, "SettingsPopUp").AddComponent<SettingsPopUp>();
        st.settingsBackground = Btn(st.transform, "settingsBackground", 1080, 1920);
        st.popUpAnimator = Anim(st.gameObject);
        st.vibration = Btn(st.transform, "vibration");
        st.rankings = Btn(st.transform, "rankings");
        st.openGDPR = Btn(st.transform, "openGDPR");
        st.openGDPR.gameObject.SetActive(false);
        st.closeSettings = Btn(st.transform, "closeSettings", 120, 120);
        st.vibrationON = Spr("vibrationON");
        st.vibrationOFF = Spr("vibrationOFF");
        st.vibrationONPushed = Spr("vibrationONPushed");
        st.vibrationOFFPushed = Spr("vibrationOFFPushed");

        var sp = m.skins = Popup(go.transform, "SkinsPopUp").AddComponent<SkinsPopUp>();
        sp.Background = Btn(sp.transform, "Background", 1080, 1920);
        sp.popUpAnimator = Anim(sp.gameObject);
        sp.Close = Btn(sp.transform, "Close", 120, 120);

        var rate = m.rate = Popup(go.transform, "RatePopup").AddComponent<RatePopup>();
        Tmp(rate.transform, "RateText", "Enjoying the game? Rate us!", 900, 120);
        rate.Rate = Btn(rate.transform, "Rate");
        rate.Close = Btn(rate.transform, "Close", 120, 120);
        return m;
    }

    static GameScreen Game(Transform parent, Camera uiCam)
    {
        var go = ScreenObj(parent, "GameScreen");
        var g = go.AddComponent<GameScreen>();
        g.UICamera = uiCam;
        var t = go.transform;
        g.parentContainer = Rect(t, "parentContainer", 1080, 1920);
        g.topLeftContainer = Rect(g.parentContainer, "topLeftContainer", 400, 500);
        g.topLeftContainer.localPosition = new Vector3(-340, 710, 0);
        g.topLeft = Rect(g.topLeftContainer, "topLeft", 400, 500);
        g.topRightContainer = Rect(g.parentContainer, "topRightContainer", 400, 500);
        g.topRightContainer.localPosition = new Vector3(340, 710, 0);
        g.topRight = Rect(g.topRightContainer, "topRight", 400, 500);
        g.spawnPoints = new Transform[6];
        for (int i = 0; i < g.spawnPoints.Length; i++)
        {
            g.spawnPoints[i] = Rect(g.topLeft, "spawnPoint" + (i + 1), 400, 70);
            g.spawnPoints[i].localPosition = new Vector3(0, 210 - 75 * i - (i == 5 ? 20 : 0), 0);
        }
        g.InGameLeaderBoardElementPrefab = LeaderboardElement();
        g.time = Tmp(g.topRight, "time");
        g.bestText = Tmp(g.topRight, "bestText");
        g.killCount = Tmp(g.topRight, "killCount");
        g.time.transform.localPosition = new Vector3(0, 200, 0);
        g.bestText.transform.localPosition = new Vector3(0, 120, 0);
        g.killCount.transform.localPosition = new Vector3(0, 40, 0);

        var mini = Rect(g.topRight, "MiniMap", 220, 220);
        mini.localPosition = new Vector3(0, -120, 0);
        var mm = mini.gameObject.AddComponent<MiniMap>();
        mm.MiniMapContainer = mini;
        mm.MiniMapRawImage = Rect(mini, "MiniMapRawImage", 220, 220).gameObject.AddComponent<RawImage>();
        mm.MiniMapRawImage.material = new Material(Shader.Find("UI/Default")) { name = "MiniMap" };
        mm.pointerList = Rect(mini, "pointerList", 220, 220);
        mm.positionPointer = Img(mm.pointerList, "positionPointer", 12, 12);

        var cd = Rect(t, "CountDown", 400, 400);
        g.CountDownAnimator = Anim(cd.gameObject);
        g.Tutorial = Rect(t, "Tutorial", 1080, 600, false).gameObject;
        g.tutorialAnimator = Anim(g.Tutorial);
        g.tutorialImage = Img(g.Tutorial.transform, "tutorialImage", 300, 300);
        g.tutorialTxt = Tmp(g.Tutorial.transform, "tutorialTxt", "Move to paint", 900);
        g.tipTxt = Tmp(g.Tutorial.transform, "tipTxt", "", 900);
        g.cursor = Spr("cursor");
        g.levelUp = Rect(t, "levelUp", 600, 200, false).gameObject;
        g.LevelUpAnimator = Anim(g.levelUp);
        Tmp(g.levelUp.transform, "levelUpText", "LEVEL UP!");
        g.atNextLevel = Rect(t, "atNextLevel", 600, 200, false).gameObject;
        g.AtNextLevelAnimator = Anim(g.atNextLevel);
        Tmp(g.atNextLevel.transform, "atNextLevelLabel", "Next level at");
        g.atNextLevelText = Tmp(g.atNextLevel.transform, "atNextLevelText");
        g.remaininTime = Rect(t, "remaininTime", 600, 200).gameObject;
        g.RemainingTimeAnimator = Anim(g.remaininTime);
        g.remaininTimeText = Tmp(g.remaininTime.transform, "remaininTimeText");
        g.SpeedBoostIndicator = Indicator(t, "SpeedBoostIndicator");
        g.ColorBombIndicator = Indicator(t, "ColorBombIndicator");
        Joystick = Rect(t, "Joystick", 1080, 1200).gameObject.AddComponent<FloatingJoystick>();
        return g;
    }

    static InGameLeaderboardElement LeaderboardElement()
    {
        var r = Rect(Prefabs.transform, "InGameLeaderboardElement", 400, 70);
        var e = r.gameObject.AddComponent<InGameLeaderboardElement>();
        Set(e, "colorImage", Img(r, "colorImage", 60, 60));
        Set(e, "nameText", Txt(r, "nameText", "", 240));
        Set(e, "percentageText", Txt(r, "percentageText", "", 100));
        return e;
    }

    static PowerUpIndicator Indicator(Transform parent, string name)
    {
        var r = Rect(parent, name, 100, 100);
        r.gameObject.AddComponent<CanvasGroup>();
        var p = r.gameObject.AddComponent<PowerUpIndicator>();
        p.CanvasGroup = r.GetComponent<CanvasGroup>();
        p.BackgroundImage = Img(r, "BackgroundImage").rectTransform;
        return p;
    }

    static ResultScreen Result(Transform parent)
    {
        var go = ScreenObj(parent, "ResultScreen");
        var r = go.AddComponent<ResultScreen>();
        r.Animator = Anim(go);
        r.PlacementText = Tmp(go.transform, "PlacementText");
        var board = Rect(go.transform, "ScoreBoard", 1000, 1300);
        r.Items = new ScoreBoardItem[10];
        for (int i = 0; i < 10; i++)
        {
            var t = Rect(board, "Item" + (i + 1), 1000, 120);
            t.localPosition = new Vector3(0, 585 - 130 * i, 0);
            var it = r.Items[i] = t.gameObject.AddComponent<ScoreBoardItem>();
            it.Background = Rect(t, "Background", 800, 110);
            it.LabelBG = it.Background.gameObject.AddComponent<Image>();
            it.ColorBG = Img(t, "ColorBG", 110, 110);
            it.PositionText = Tmp(t, "PositionText", "", 100);
            var label = Rect(t, "NameLabel", 360, 60);
            var ellipsis = label.gameObject.AddComponent<TextOverflowEllipsis>();
            it.UserNameText = ellipsis.text = Txt(label, "UserNameText", "", 360);
            it.Ellipsis = Txt(label, "Ellipsis", "...", 60);
            it.Ellipsis.gameObject.SetActive(false);
            ellipsis.ellipsis = it.Ellipsis.gameObject;
            it.PercentageText = Tmp(t, "PercentageText", "", 200);
            var skin = Obj("Skin", t);
            it.SkinAnimator = Anim(skin);
            it.SkinMesh = MeshObj<CubeMesh>(skin.transform, "SkinMesh");
            it.m_OuterSkin = it.SkinMesh.GetComponent<MeshRenderer>();
            it.InnerCube = MeshObj<InnerCube>(skin.transform, "InnerCube");
        }
        r.ContinueButton = Btn(go.transform, "ContinueButton");
        return r;
    }

    static VictoryScreen Victory(Transform parent)
    {
        var go = ScreenObj(parent, "VictoryScreen");
        var v = go.AddComponent<VictoryScreen>();
        v.CanvasGroup = go.AddComponent<CanvasGroup>();
        v.Animator = Anim(go);
        Tmp(go.transform, "VictoryTitle", "VICTORY!");
        v.PercentageText = Tmp(go.transform, "PercentageText");
        v.Progress = Img(go.transform, "Progress", 600, 60);
        v.ParticleContainer = Obj("ParticleContainer", go.transform, false);
        v.characterArrow = Obj("characterArrow", go.transform);
        v.ShareButton = Btn(go.transform, "ShareButton");
        v.ContinueButton = Btn(go.transform, "ContinueButton");
        return v;
    }

    static SkinScreen Skins(Transform parent, SkinSelector selector, Camera uiCam, Transform background, SkinStoreManager ssm)
    {
        var go = ScreenObj(parent, "SkinScreen");
        var s = go.AddComponent<SkinScreen>();
        s.UICamera = uiCam;
        s.BackgroundPlane = background;
        s.SkinSelector = selector;
        ssm.GridLayout = Rect(go.transform, "GridLayout", 1000, 1200).gameObject;
        ssm.CostumeItemPrefab = SkinItemPrefab();
        s.CloseButton = Btn(go.transform, "CloseButton", 120, 120);

        var tr = ssm.TrySkinPopup = Popup(go.transform, "TrySkinPopup").AddComponent<TrySkinPopup>();
        tr.Animator = Anim(tr.gameObject);
        Set(tr, "m_CanvasGroup", tr.gameObject.AddComponent<CanvasGroup>());
        tr.WheelTransform = Img(tr.transform, "Wheel", 600, 600).rectTransform;
        Tmp(tr.transform, "TryText", "Spin to try this skin!", 900);

        var rw = ssm.RewardedSkinPopup = Popup(go.transform, "RewardedSkinPopup").AddComponent<RewardedSkinPopup>();
        rw.Animator = Anim(rw.gameObject);
        rw.skinImage = Rect(rw.transform, "skinImage", 500, 500).gameObject;
        rw.ConditionRemaining = Tmp(rw.transform, "ConditionRemaining", "", 900, 200);
        rw.NoVideoMessage = Tmp(rw.transform, "NoVideoMessage", "No video available, try again later", 900).gameObject;
        rw.NoVideoMessage.SetActive(false);
        rw.CountdownMessage = Tmp(rw.transform, "CountdownMessage", "Next video in", 900).gameObject;
        rw.CountdownMessage.SetActive(false);
        rw.Countdown = Tmp(rw.CountdownMessage.transform, "Countdown");
        rw.AndroidButtonImages = Sprs("WatchAd");
        rw.WatchAdButton = Btn(rw.transform, "WatchAdButton");
        rw.WatchAdButton.gameObject.SetActive(false);
        rw.CloseButton = Btn(rw.transform, "CloseButton", 120, 120);
        return s;
    }

    static GameObject SkinItemPrefab()
    {
        var r = Rect(Prefabs.transform, "SkinItem", 300, 420);
        var it = r.gameObject.AddComponent<SkinItem>();
        it.Background = r.gameObject.AddComponent<Image>();
        it.SkinContainer = Rect(r, "SkinContainer", 300, 300).gameObject;
        it.Description = Tmp(r, "Description", "", 300, 100);
        it.ActionButton = Btn(r, "ActionButton", 260, 90);
        it.ActionButtonImage = it.ActionButton.GetComponent<Image>();
        it.SelectedBackground = Spr("SelectedBackground");
        it.NormalBackground = Spr("NormalBackground");
        it.EquipSprite = Spr("Equip");
        it.EquipPushedSprite = Spr("EquipPushed");
        it.UnEquipSprite = Spr("UnEquip");
        it.UnEquipPushedSprite = Spr("UnEquipPushed");
        it.LockedSprite = Spr("Locked");
        it.LockedPushedSprite = Spr("LockedPushed");
        it.TrySprite = Spr("Try");
        it.TryPushedSprite = Spr("TryPushed");
        it.WatchSprite = Spr("Watch");
        it.WatchPushedSprite = Spr("WatchPushed");
        it.AndroidButtonImagesWatch = Sprs("Watch");
        it.AndroidButtonImagesTry = Sprs("Try");
        it.FacebookSprite = Spr("Facebook");
        it.InstagramSprite = Spr("Instagram");
        it.TwitterSprite = Spr("Twitter");
        it.YoutubeSprite = Spr("Youtube");
        it.FacebookPushedSprite = Spr("FacebookPushed");
        it.InstagramPushedSprite = Spr("InstagramPushed");
        it.TwitterPushedSprite = Spr("TwitterPushed");
        it.YoutubePushedSprite = Spr("YoutubePushed");
        return r.gameObject;
    }

    static CongratsScreen Congrats(Transform parent)
    {
        var go = ScreenObj(parent, "CongratsScreen");
        var c = go.AddComponent<CongratsScreen>();
        c.Animator = Anim(go);
        c.panel = Rect(go.transform, "panel", 1000, 1400).gameObject;
        Tmp(c.panel.transform, "CongratsTitle", "CONGRATULATIONS! New skin unlocked", 900);
        c.skinImage = Rect(c.panel.transform, "skinImage", 500, 500).gameObject;
        c.SkinMesh = MeshObj<CubeMesh>(c.skinImage.transform, "SkinMesh");
        c.InnerCube = MeshObj<InnerCube>(c.SkinMesh.transform, "InnerCube");
        c.twitterSprite = Spr("twitter");
        c.instagramButton = Btn(c.panel.transform, "instagramButton");
        c.closeButton = Btn(c.panel.transform, "closeButton");
        return c;
    }

    static void Respawn(Transform parent)
    {
        var r = Rect(parent, "RespawnScreen", 1080, 1920).gameObject.AddComponent<RespawnScreen>();
        r.RespawnAnim = Anim(r.gameObject);
        Gates[r.gameObject] = new KeyValuePair<Animator, string>(r.RespawnAnim, "Open");
        r.KilledBy = Txt(r.transform, "KilledBy", "", 900, 160);
        r.TimeCounter = Tmp(r.transform, "TimeCounter", "", 900, 300);
        r.ProgressBar = Img(r.transform, "ProgressBar", 800, 40);
        r.ReturnToMenu = Btn(r.transform, "ReturnToMenu");
    }
}
