// The build's scenes, laid out in code with blank placeholder boxes: each holds what the game's
// scripts look up by name, tag, layer and component, and nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each scene is built as plain objects; the names, tags and component placement below are what the
/// game scripts find with GameObject.Find, FindGameObjectWithTag, GetComponent and transform.Find.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Program.Boot registers 8 as "Blocks" and 9 as "Menu"; every Cube goes on 8, while buttons
    /// and slider handles go on 9.
    /// </summary>
    public const int BlocksLayer = 8;
    public const int MenuLayer = 9;

    // Scenes 1, 2, ... of the build.
    public static readonly Action[] Levels = { Level1, Level2, Level3 };

    private static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);

    // The link drawn between linked blocks: ConnectorBehavior > Connection > Mesh_Connection.
    public static GameObject Connector()
    {
        // The root gets the behaviour. The mesh box is 0.5 deep and offset 0.25 along z, so it
        // spans z 0 to 0.5 from the Connection origin instead of being centred on it.
        GameObject connector = Make("Connector", null, Vector3.zero);
        connector.AddComponent<ConnectorBehavior>();
        GameObject connection = Make("Connection", connector.transform, Vector3.zero);
        Box(Make("Mesh_Connection", connection.transform, new Vector3(0f, 0f, 0.25f)), new Vector3(0.1f, 0.1f, 0.5f), Color.white);
        return connector;
    }

    // A cube of faces round the origin seen from outside, and a second one of level pages at
    // LevelSelection; the camera rig turns and moves between them.
    public static void MainMenu(int levels)
    {
        GameObject manager = Make("MainMenuManager", null, Vector3.zero);
        manager.AddComponent<MainMenuManager>();
        manager.AddComponent<AudioSource>();
        // The camera is a child of the rig, 10 units behind its origin, so turning the rig swings
        // the camera round the faces.
        GameObject rig = Make("MenuCamera", manager.transform, Vector3.zero);
        rig.AddComponent<MainMenuCamera>();
        GameObject cam = Make("MenuCam", rig.transform, new Vector3(0f, 0f, -10f));
        // The tag is what Camera.main looks for, and Camera.main drives the pointer raycasts.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<ButtonMouseOver>();
        Audio(false);

        // At depth -2.2, yaw 0 puts the title face at (0, 0, -2.2) between the origin and the
        // camera, yaw 90 puts the about face at (-2.2, 0, 0) and yaw 270 puts the options face at
        // (2.2, 0, 0).
        Transform title = Face("TitleFace", null, Vector3.zero, 0f, -2.2f);
        Button<ButtonFeedback>(title, "PlayBtn", 0f, 1f);
        Button<ButtonFeedback>(title, "OptionsBtn", 0f, 0.3f);
        Button<ButtonFeedback>(title, "AboutBtn", 0f, -0.4f);
        Button<ButtonFeedback>(title, "QuitBtn", 0f, -1.1f);
        Button<ButtonFeedback>(Face("AboutFace", null, Vector3.zero, 90f, -2.2f), "BackBtn", 0f, -1.2f);
        Transform options = Options(Face("OptionsFace", null, Vector3.zero, 270f, -2.2f));
        Button<ButtonFeedback>(options, "UnlockAllBtn", -1f, -1f);
        Button<ButtonFeedback>(options, "ResetGameBtn", 1f, -1f);

        GameObject selection = Make("LevelSelection", null, new Vector3(0f, 30f, 0f));
        // The pages go round at 0, 270, 180, 90, so each next page sits a further 270 degrees
        // round the LevelSelection centre.
        float[] yaws = { 0f, 270f, 180f, 90f };
        for (int page = 0; page < 4; page++)
        {
            Transform face = Face("LevelPage" + (page + 1), selection.transform, Vector3.zero, yaws[page], -2.2f);
            Button<ButtonFeedback>(face, "TitleBtn", 0f, 1.5f);
            Button<ButtonFeedback>(face, "BackBtn", -1.3f, -1.5f);
            Button<ButtonFeedback>(face, "NextBtn", 1.3f, -1.5f);
            // level n on page (n - 1) % 4
            for (int level = page + 1; level <= levels; level += 4)
            {
                // The column is (level - 1) / 4 * 1.2: with three levels, levels 1 to 3 each sit
                // at u 0 on pages 1 to 3 and page 4 has none, while a level 5 would go on page 1
                // at u 1.2.
                GameObject button = Button<LevelButton>(face, "LevelBtn", (level - 1) / 4 * 1.2f, 0f);
                // This relies on Button having already made the BtnInterior child.
                GameObject canvas = Make("Canvas", button.transform.Find("BtnInterior"), Vector3.zero);
                Make("LevelNum", canvas.transform, Vector3.zero).AddComponent<Text>().text = level.ToString();
                // The lock sits 0.15 towards the camera, in front of the button; the stars below
                // fall at u -0.3, 0 and 0.3.
                Box(Make("Lock", button.transform, new Vector3(0f, 0f, -0.15f)), new Vector3(0.3f, 0.3f, 0.05f), Grey);
                for (int star = 1; star <= 3; star++)
                    Box(Make("Star" + star, button.transform, new Vector3(star * 0.3f - 0.6f, -0.4f, 0f)), new Vector3(0.2f, 0.2f, 0.05f), new Color(1f, 0.9f, 0f));
            }
        }
    }

    // Free blocks: a same-colour linked pair and a one-way link.
    private static void Level1()
    {
        Color red = new Color(1f, 0f, 0f), blue = new Color(0f, 0f, 1f);
        BlockBehavior red1 = Block<BlockBehavior>("Red1", new Vector3(-3f, 1f, 0f), red);
        BlockBehavior red2 = Block<BlockBehavior>("Red2", new Vector3(-3f, 0f, 0f), red);
        // The link is stored only in red1's list; red2's list stays empty, and the same goes for
        // Blue and Green below.
        red1.linked.Add(red2.gameObject);
        BlockBehavior blue1 = Block<BlockBehavior>("Blue", new Vector3(0f, -3f, 0f), blue);
        blue1.linked.Add(Block<BlockBehavior>("Green", new Vector3(1f, -3f, 0f), new Color(0f, 1f, 0f)).gameObject);
        // A 3 x 3 x 1 target centred on the origin spans -1.5 to 1.5 in x and y and -0.5 to 0.5 in
        // z, so it holds unit blocks at integer x and y from -1 to 1 and z 0.
        Level(new Vector3(3f, 3f, 1f), 2, 3, 4);
    }

    // A constrained block linked to a timer block, a long block and a locked block.
    private static void Level2()
    {
        ConstrainedBlock constrained = Block<ConstrainedBlock>("Constrained", new Vector3(-1f, -3f, 0f), new Color(1f, 1f, 0f));
        constrained.movementAxis = BlockBehavior.Axis.Y;
        TimerBlock timer = Block<TimerBlock>("TimerBlock", new Vector3(1f, -3f, 0f), new Color(0f, 1f, 1f));
        timer.life = 3;
        GameObject feedback = Make("Feedback", timer.transform, Vector3.zero);
        // The counters sit 0.51 out, just past the unit cube's faces at 0.5: one on the front face
        // towards the camera and one on top.
        Make("Counter1", feedback.transform, new Vector3(0f, 0f, -0.51f)).AddComponent<Text>();
        Make("Counter2", feedback.transform, new Vector3(0f, 0.51f, 0f)).AddComponent<Text>();
        constrained.linked.Add(timer.gameObject);
        LongBlock long1 = Block<LongBlock>("LongBlock", new Vector3(-1f, 3f, 0f), new Color(1f, 0f, 1f));
        long1.longAxis = BlockBehavior.Axis.X;
        // pivot on the lower unit
        long1.GetComponent<Renderer>().localBounds = new Bounds(new Vector3(0.5f, 0f, 0f), new Vector3(2f, 1f, 1f));
        // Collider and renderer are moved together, so raycasts, Program.Centre and the win check
        // all see the block as spanning x from -1.5 to 0.5.
        long1.GetComponent<BoxCollider>().center = new Vector3(0.5f, 0f, 0f);
        long1.GetComponent<BoxCollider>().size = new Vector3(2f, 1f, 1f);
        // Tagged Locked rather than Block and given no behaviour, so LevelManager's win check
        // ignores it.
        Cube("Locked", new Vector3(2f, 3f, 0f), Grey, "Locked");
        Level(new Vector3(3f, 3f, 1f), 2, 3, 4);
    }

    // A master block that carries the blocks on its line, and a free block.
    private static void Level3()
    {
        MasterBlock master = Block<MasterBlock>("Master", new Vector3(-3f, 0f, 0f), new Color(1f, 0.5f, 0f));
        master.movementAxis = BlockBehavior.Axis.Y;
        Box(Make("Indicator", master.transform, Vector3.zero), new Vector3(1.2f, 0.05f, 1.2f), Color.white);
        Block<BlockBehavior>("Carried", new Vector3(-2f, 0f, 1f), new Color(0.5f, 0f, 1f));
        Block<BlockBehavior>("Free", new Vector3(1f, 3f, 0f), new Color(0f, 0.5f, 0f));
        // This target is three deep, so it covers z from -1.5 to 1.5 and takes in Carried at z 1.
        Level(new Vector3(3f, 3f, 3f), 2, 3, 4);
    }

    // What every level holds beside its blocks, which are laid out first so that they start first.
    private static void Level(Vector3 targetSize, int reqFor3, int reqFor2, int reqFor1)
    {
        GameObject target = Make("TargetArea", null, Vector3.zero);
        target.tag = "TargetArea";
        // LevelManager.CheckWin reads only this Renderer's bounds and needs every Block's bounds
        // inside them; no colour is set, because Box is not used here.
        target.AddComponent<Renderer>().localBounds = new Bounds(Vector3.zero, targetSize);
        GameObject indicator = Make("PlaneIndicator", null, Vector3.zero);
        indicator.tag = "PlaneIndicator";
        Box(indicator, new Vector3(11f, 11f, 0.05f), Grey);
        // LevelManager.CalculateStars finds this object by name; with 2, 3 and 4, two moves or
        // fewer score 3 stars, three score 2, four score 1 and more score 0.
        StarRequirements requirements = Make("StarRequirements", null, Vector3.zero).AddComponent<StarRequirements>();
        requirements.reqFor3 = reqFor3;
        requirements.reqFor2 = reqFor2;
        requirements.reqFor1 = reqFor1;

        GameObject manager = Make("GameManager", null, Vector3.zero);
        // These share one object because LevelManager fetches SelectionManager and
        // InGameMenuManager with GetComponent on itself, and UndoBtn finds "GameManager" by name
        // to reach UndoTracker.
        manager.AddComponent<SelectionManager>();
        manager.AddComponent<LevelManager>();
        manager.AddComponent<UndoTracker>();
        manager.AddComponent<InGameMenuManager>();
        manager.AddComponent<AudioSource>();
        Audio(true);

        GameObject holder = Make("CameraHolder", null, Vector3.zero);
        holder.AddComponent<CameraOrbit>();
        // The camera must be a direct child of the holder, since LevelManager.Start takes the
        // CameraOrbit from Camera.main.transform.parent; only this camera is tagged MainCamera in
        // a level.
        GameObject cam = Make("Main Camera", holder.transform, new Vector3(0f, 0f, -15f));
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        // As a child of the camera, the HUD stays in view as the camera moves; its items sit 5
        // units ahead, at y 2.4 for the buttons and y -2.4 for the displays.
        GameObject hud = Make("HUD", cam.transform, Vector3.zero);
        hud.AddComponent<GuiManager>();
        HudButton<ResetBtn>(hud, "ResetBtn", -3.2f);
        HudButton<UndoBtn>(hud, "UndoBtn", -2.4f);
        HudButton<MainMenuBtn>(hud, "MainMenuBtn", 3.2f);
        GameObject counter = Make("MoveCounter", hud.transform, new Vector3(-3f, -2.4f, 5f));
        counter.AddComponent<Text>();
        counter.AddComponent<MoveDisplay>();
        GameObject levelNum = Make("LevelNum", hud.transform, new Vector3(3f, -2.4f, 5f));
        levelNum.AddComponent<Text>();
        levelNum.AddComponent<LevelNumDisplay>();

        // The menu camera's holder rises from (0, 0, 0) to the win menu at (0, 12, 0) and from
        // (10, 0, 0) to the pause menu at (10, 12, 0), turning to 270 there for the options; the
        // whole sits so that the options face lies on the world's x axis, as MenuSlider's plane needs.
        GameObject menus = Make("Menus", null, new Vector3(20f, -12f, 0f));
        GameObject camHolder = Make("MenuCamHolder", menus.transform, Vector3.zero);
        camHolder.AddComponent<InGameMenuCamera>();
        // Left untagged, so Camera.main stays the level camera.
        GameObject menuCam = Make("MenuCam", camHolder.transform, Vector3.zero);
        menuCam.AddComponent<Camera>();
        menuCam.AddComponent<ButtonMouseOver>();

        // With Menus at (20, -12, 0), this face is at world (30, 0, 4), while the options face
        // below, yaw 270 at depth 4, sits at local (6, 12, 0), which is world (26, 0, 0).
        Transform pause = Face("PauseMenu", menus.transform, new Vector3(10f, 12f, 0f), 0f, 4f);
        pause.gameObject.AddComponent<PauseMenuManager>();
        Make("PauseLevelDisplay", pause, new Vector3(0f, 1.5f, 0f)).AddComponent<Text>();
        Make("PauseMovesDisplay", pause, new Vector3(0f, 1f, 0f)).AddComponent<Text>();
        Button<ButtonFeedback>(pause, "ResumeBtn", 0f, 0.3f);
        Button<ButtonFeedback>(pause, "ResetBtn", 0f, -0.3f);
        Button<ButtonFeedback>(pause, "MenuBtn", 0f, -0.9f);
        Button<ButtonFeedback>(pause, "OptionsBtn", 0f, -1.5f);

        Options(Face("OptionsMenu", menus.transform, new Vector3(10f, 12f, 0f), 270f, 4f));

        Transform win = Face("WinMenu", menus.transform, new Vector3(0f, 12f, 0f), 0f, 4f);
        win.gameObject.AddComponent<WinMenuManager>();
        Make("ScoreDisplay", win, new Vector3(0f, 1.6f, 0f)).AddComponent<Text>();
        for (int i = 1; i <= 3; i++)
        {
            // The three cubes fall at x -1.2, 0 and 1.2.
            Vector3 place = new Vector3(i * 1.2f - 2.4f, 0.6f, 0f);
            Box(Make("Cube" + i + "_empty", win, place), new Vector3(1f, 1f, 1f), Grey);
            // The filled cube starts at the empty cube's front face, half a unit towards the
            // camera, and is flattened to 0.01 deep.
            GameObject filled = Make("Cube" + i + "_filled", win, place - new Vector3(0f, 0f, 0.5f));
            filled.transform.localScale = new Vector3(1f, 1f, 0.01f);
            Box(filled, Vector3.one, new Color(1f, 0.9f, 0f));
            filled.AddComponent<StarCubeBehavior>();
            Make("Req" + i + "Display", win, place - new Vector3(0f, 0.7f, 0f)).AddComponent<Text>();
        }
        Button<ButtonFeedback>(win, "NextBtn", 1.5f, -1.2f);
        Button<ButtonFeedback>(win, "ResetBtn", 0f, -1.2f);
        Button<ButtonFeedback>(win, "MenuBtn", -1.5f, -1.2f);
    }

    // The options buttons and volume sliders, on a face turned 270.
    private static Transform Options(Transform face)
    {
        Button<ButtonFeedback>(face, "MusicBtn", -1f, 1.2f);
        Button<ButtonFeedback>(face, "SfxBtn", 1f, 1.2f);
        Button<ButtonFeedback>(face, "BackBtn", 0f, -1.6f);
        Slider(face, "MusicSliderHandle", 0.4f);
        Slider(face, "SfxSliderHandle", -0.3f);
        return face;
    }

    // A handle on a bar, starting at its right end (full volume). MenuSlider measures the handle's
    // travel in world terms, the bar's world-x half-size (its depth here, on a face turned 270)
    // less the handle's world-z half-size: 1.7 - 0.2.
    private static void Slider(Transform face, string name, float v)
    {
        // The bar's name replaces "SliderHandle" with "Bar", giving MusicBar and SfxBar.
        GameObject bar = Make(name.Replace("SliderHandle", "Bar"), face, new Vector3(0f, v, 0f));
        Box(bar, new Vector3(3.4f, 0.1f, 3.4f), Grey);
        // The local x of 1.5 is the 1.7 - 0.2 travel named above, which puts the handle at the
        // right end.
        GameObject handle = Make(name, bar.transform, new Vector3(1.5f, 0f, 0f));
        handle.tag = "Slider";
        handle.layer = MenuLayer;
        Box(handle, new Vector3(0.4f, 0.4f, 0.2f), Color.white);
        // The collider matches the drawn box, so the handle can be clicked over its whole face.
        handle.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.2f);
        handle.AddComponent<MenuSlider>();
    }

    // A face: items placed at (u, v) on it face their camera, which sits on their local -z side.
    private static Transform Face(string name, Transform parent, Vector3 centre, float yaw, float depth)
    {
        Quaternion turn = Quaternion.Euler(0f, yaw, 0f);
        // For example, yaw 90 and depth -2.2 give a local position of centre + (-2.2, 0, 0).
        GameObject face = Make(name, parent, centre + turn * new Vector3(0f, 0f, depth));
        face.transform.localRotation = turn;
        return face.transform;
    }

    private static GameObject Button<T>(Transform face, string name, float u, float v) where T : Component, new()
    {
        // The name is not unique: every face has its own BackBtn or ResetBtn, so GameObject.Find
        // by name alone may pick any of them.
        GameObject button = Make(name, face, new Vector3(u, v, 0f));
        button.tag = "Button";
        button.layer = MenuLayer;
        // The collider is 1.1 x 0.5, a little larger than the 1 x 0.4 interior, so clicks just off
        // the drawn box still hit. The script is added after the BtnInterior child exists.
        button.AddComponent<BoxCollider>().size = new Vector3(1.1f, 0.5f, 0.2f);
        Box(Make("BtnInterior", button.transform, Vector3.zero), new Vector3(1f, 0.4f, 0.2f), Grey);
        button.AddComponent<T>();
        return button;
    }

    private static void HudButton<T>(GameObject hud, string name, float x) where T : Component, new()
    {
        GameObject button = Make(name, hud.transform, new Vector3(x, 2.4f, 5f));
        button.AddComponent<Image>();
        // The collider is what lets the engine's pointer raycast reach the script's OnMouseDown.
        button.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.1f);
        button.AddComponent<T>();
    }

    private static T Block<T>(string name, Vector3 position, Color color) where T : BlockBehavior, new()
    {
        T script = Cube(name, position, color, "Block").AddComponent<T>();
        // A fresh list lets the level code add links right after creation.
        script.linked = new List<GameObject>();
        return script;
    }

    private static GameObject Cube(string name, Vector3 position, Color color, string tag)
    {
        GameObject cube = Make(name, null, position);
        cube.tag = tag;
        cube.layer = BlocksLayer;
        Box(cube, Vector3.one, color);
        cube.AddComponent<BoxCollider>();
        return cube;
    }

    // Placeholder audio: the sources keep their state, and the clips are named blanks.
    private static void Audio(bool level)
    {
        GameObject audio = Make("Audio", null, Vector3.zero);
        audio.AddComponent<AudioSource>();
        // Level scenes also get the in-game clips; both kinds of scene get the menu clips.
        if (level)
        {
            InGameAudioManager inGame = audio.AddComponent<InGameAudioManager>();
            // The clips are empty apart from their names, which Program.Show prints to tell which
            // sound played last.
            inGame.goodMove = new AudioClip { name = "move" };
            inGame.win = new AudioClip { name = "win" };
        }
        MenuAudioManager menu = audio.AddComponent<MenuAudioManager>();
        menu.buttonSquish = new AudioClip { name = "squish" };
        menu.buttonClick = new AudioClip { name = "click" };
    }

    private static GameObject Make(string name, Transform parent, Vector3 localPosition)
    {
        GameObject o = new GameObject(name);
        // A null parent leaves the object at the root; the position is then set in the parent's
        // space.
        o.transform.SetParent(parent, false);
        o.transform.localPosition = localPosition;
        return o;
    }

    private static void Box(GameObject o, Vector3 size, Color color)
    {
        Renderer renderer = o.AddComponent<Renderer>();
        // The bounds are centred on the object's own origin, so position alone places the box.
        renderer.localBounds = new Bounds(Vector3.zero, size);
        renderer.material.color = color;
    }
}
