/*
 * Builds the Menu and Game scenes in code and wires their objects to one another as the scene
 * files would. Register hands the two builders to SceneManager under their names. BuildMenu makes
 * the manager, the click sound and the start menu, whose two sub-menus start hidden. BuildGame
 * makes the camera, the player with its sounds and ragdoll template, the rope, the particle
 * template, the score and summary UI, and the scrolling floor and trees.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Menu and Game scenes as the engine's scene files would hold them, registered under their
/// names for SceneManager.LoadScene. Sound and art are blank placeholders.
/// </summary>
public static class Scenes
{
    // The ragdoll's parts: name, place in the ragdoll, and the part its joint holds it to.
    static readonly (string name, float x, float y, string joinedTo)[] ragdollParts =
    {
        ("Stomach", 0.0f, 0.6f, null),
        ("Chest", 0.0f, 1.1f, "Stomach"),
        ("Head", 0.0f, 1.6f, "Chest"),
        ("Pelvis", 0.0f, 0.2f, "Stomach"),
        ("UpperArmRight", 0.2f, 1.4f, "Chest"),
        ("LowerArmRight", 0.2f, 1.8f, "UpperArmRight"),
        ("HandRight", 0.2f, 2.1f, "LowerArmRight"),
        ("RopeAnchorRight", 0.2f, 2.2f, "HandRight"),
        ("UpperArmLeft", -0.2f, 1.4f, "Chest"),
        ("LowerArmLeft", -0.2f, 1.8f, "UpperArmLeft"),
        ("HandLeft", -0.2f, 2.1f, "LowerArmLeft"),
        ("RopeAnchorLeft", -0.2f, 2.2f, "HandLeft"),
        ("ThighRight", 0.1f, -0.2f, "Pelvis"),
        ("CalfRight", 0.1f, -0.7f, "ThighRight"),
        ("FootRight", 0.15f, -1.1f, "CalfRight"),
        ("ThighLeft", -0.1f, -0.2f, "Pelvis"),
        ("CalfLeft", -0.1f, -0.7f, "ThighLeft"),
        ("FootLeft", -0.15f, -1.1f, "CalfLeft")
    };

    public static void Register()
    {
        SceneManager.scenes["Menu"] = BuildMenu;
        SceneManager.scenes["Game"] = BuildGame;
    }

    /// <summary>
    /// Here x and y are world coordinates even for children, because the position is set while the
    /// object has no parent and SetParent keeps it; Head lands at (0, 1.6) whatever the root's
    /// place. A null parent gives a top-level object.
    /// </summary>
    static GameObject Create(string name, GameObject parent, float x = 0.0f, float y = 0.0f)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.position = new Vector2(x, y);
        gameObject.transform.SetParent(parent?.transform);
        return gameObject;
    }

    static Text Label(string name, GameObject parent, string text)
    {
        Text label = Create(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void BuildMenu()
    {
        // The name matters, because OptionsMenu and MenuTutorial look this object up as
        // "MenuManager" in their Awake.
        MenuManager menuManager = Create("MenuManager", null).AddComponent<MenuManager>();

        // Its Awake fills the static Instance through which every menu's click handler plays the
        // sound.
        GameEngineAudio audio = Create("GameEngineAudio", null).AddComponent<GameEngineAudio>();
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.clipClick = new AudioClip("click");

        StartMenu startMenu = Create("StartMenu", null).AddComponent<StartMenu>();
        Label("PlayButton", startMenu.gameObject, "Play");
        Label("OptionsButton", startMenu.gameObject, "Options");
        Label("DifficultyButton", startMenu.gameObject, "Difficulty");
        // One Image is made per level, named DifficultyEasy, DifficultyMedium and DifficultyHard,
        // and the array keeps that order.
        startMenu.difficultyImages = new[] { "Easy", "Medium", "Hard" }
            .Select(level => Create("Difficulty" + level, startMenu.gameObject).AddComponent<Image>()).ToArray();
        startMenu.optionsMenu = Menu<OptionsMenu>("OptionsMenu", "Options", "BackButton", "Back");
        startMenu.tutorialMenu = Menu<MenuTutorial>("MenuTutorial", "Tap to throw the rope, tap again to let go", "ContinueButton", "Continue");
        menuManager.startMenu = startMenu;
    }

    // Hidden until MenuManager shows it.
    static T Menu<T>(string name, string title, string buttonName, string buttonText) where T : GameEngineMenu, new()
    {
        GameObject menu = Create(name, null);
        Label(name + "Title", menu, title);
        Label(buttonName, menu, buttonText);
        // Deactivating before AddComponent keeps the new behaviour asleep: the object is not live,
        // so no Awake runs until SetActive(true) shows the menu. By then MenuManager, made first
        // in BuildMenu, can be found.
        menu.SetActive(false);
        return menu.AddComponent<T>();
    }

    static void BuildGame()
    {
        GameObject cameraObject = Create("Main Camera", null);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();

        PlayerScript player = Create("Player", null, -6.0f, 1.0f).AddComponent<PlayerScript>();
        player.auRope = Sound(player, "rope");
        player.auImpact = Sound(player, "impact");
        player.auVoice = Sound(player, "voice");
        player.auMisc = Sound(player, "misc");
        player.clipGrunt = new[] { new AudioClip("grunt1"), new AudioClip("grunt2") };
        player.clipThrowIn = new AudioClip("throwIn");
        // The ragdoll is a template flagged as a prefab, so it and its parts stay out of Find,
        // FindObjectsOfType, physics and the frame loop; only copies made with Instantiate come
        // alive.
        player.prefabRagdoll = BuildRagdoll();
        cameraObject.AddComponent<CameraScript>().player = player;

        GameObject rope = Create("Rope", null);
        RopeHandlerScript ropeHandler = rope.AddComponent<RopeHandlerScript>();
        ropeHandler.holderObject = Create("RopeHolder", null);
        // Being kinematic gives the holder zero inverse mass, so gravity skips it and a joint tied
        // to it moves only the other body.
        ropeHandler.holderObject.AddComponent<Rigidbody2D>().isKinematic = true;
        ropeHandler.yMasterObject = Create("RopeHeight", null, 0.0f, 5.0f);
        ropeHandler.verletRopeScript = rope.AddComponent<GameEngineVerletRope>();
        ropeHandler.verletRopeScript.lineRenderer = rope.AddComponent<LineRenderer>();
        ropeHandler.verletRopeScript.lineRenderer.enabled = false;
        player.ropeHandlerScript = ropeHandler;

        player.particleCreator = Create("ParticleCreator", null).AddComponent<ParticleCreator>();
        GameObject particle = Create("Particle", null);
        // The flag is set before any component is added, so AddComponent finds the object not live
        // and wakes nothing, and the template itself never falls under gravity.
        particle.isPrefab = true;
        particle.AddComponent<SpriteRenderer>().size = new Vector2(0.1f, 0.1f);
        particle.AddComponent<Rigidbody2D>().mass = 0.1f;
        player.particleCreator.prefabParticle = particle;

        GameCommunication gameCommunication = Create("GameCommunication", null).AddComponent<GameCommunication>();
        gameCommunication.player = player;
        player.gameCommunication = gameCommunication;
        // The pause button in the top-left corner, which PlayerScript.TouchedScreen keeps free.
        Label("PauseButton", null, "Pause");
        gameCommunication.scoreCounter = Label("Score", null, "0").gameObject.AddComponent<ScoreCounter>();
        GameObject summary = Create("Summary", null);
        Label("SummaryTitle", summary, "Game over");
        gameCommunication.summaryScoreLabel = Label("SummaryScore", summary, "");
        Label("RetryButton", summary, "Retry");
        Label("MenuButton", summary, "Menu");
        // While hidden, the summary's title, score and buttons are skipped by Find and by the show
        // command.
        summary.SetActive(false);
        gameCommunication.summary = summary;

        gameCommunication.scrollBorder = Create("Border", null).AddComponent<ScrollBorder>();
        gameCommunication.scrollBorder.player = player;
        gameCommunication.scrollBorder.pieces = Pieces("Floor", -4.5f, 1.0f, true);
        gameCommunication.scrollTrees = Create("Trees", null).AddComponent<ScrollTrees>();
        gameCommunication.scrollTrees.player = player;
        gameCommunication.scrollTrees.pieces = Pieces("Trees", 0.0f, 6.0f, false);
    }

    static AudioSource Sound(PlayerScript player, string clipName)
    {
        AudioSource source = player.gameObject.AddComponent<AudioSource>();
        source.clip = new AudioClip(clipName);
        return source;
    }

    static GameObject BuildRagdoll()
    {
        GameObject root = Create("Ragdoll", null);
        // This is set before the parts are made, so every part's root is a prefab and none of them
        // wakes or takes part in physics.
        root.isPrefab = true;
        Ragdoll ragdoll = root.AddComponent<Ragdoll>();
        // Each part's joinedTo must come earlier in ragdollParts, because its rb field has to be
        // filled already; otherwise connectedBody is null and the distance below throws.
        foreach(var (name, x, y, joinedTo) in ragdollParts)
        {
            GameObject part = Create(name, root, x, y);
            if(name.StartsWith("Thigh") || name.StartsWith("Calf") || name.StartsWith("Foot"))
            {
                part.tag = "LegPart";
            }
            Rigidbody2D body = part.AddComponent<Rigidbody2D>();
            // Stomach, Chest and Pelvis weigh 4; every other part, the rope anchors included,
            // weighs 2.
            body.mass = name == "Stomach" || name == "Chest" || name == "Pelvis" ? 4.0f : 2.0f;
            part.AddComponent<SpriteRenderer>().size = new Vector2(0.2f, 0.4f);
            part.AddComponent<RagdollPart>();

            // The scene file's references: goHead, rbHead, srHead and so on.
            typeof(Ragdoll).GetField("go" + name).SetValue(ragdoll, part);
            typeof(Ragdoll).GetField("rb" + name).SetValue(ragdoll, body);
            typeof(Ragdoll).GetField("sr" + name)?.SetValue(ragdoll, part.GetComponent<SpriteRenderer>());
            if(joinedTo != null)
            {
                DistanceJoint2D joint = part.AddComponent<DistanceJoint2D>();
                joint.connectedBody = (Rigidbody2D)typeof(Ragdoll).GetField("rb" + joinedTo).GetValue(ragdoll);
                // The joint's length is the distance at build time, so the ragdoll starts at rest:
                // Head to Chest is 0.5, and UpperArmRight to Chest is √0.13 ≈ 0.36.
                joint.distance = Vector2.Distance(part.transform.position, joint.connectedBody.transform.position);
            }
        }
        return root;
    }

    // Three pieces side by side, 20 m wide, the first left of the start.
    static GameObject[] Pieces(string name, float y, float height, bool solid)
    {
        // The centers fall at x = -10, 10 and 30, so the three 20 m pieces cover -20 to 40 with no
        // gaps.
        var pieces = new GameObject[3];
        for(int i = 0; i < pieces.Length; i++)
        {
            pieces[i] = Create(name + (i + 1), null, -10.0f + 20.0f * i, y);
            pieces[i].AddComponent<SpriteRenderer>().size = new Vector2(20.0f, height);
            if(solid)
            {
                // Only solid pieces collide: the floor (y = -4.5, height 1, top at -4.0) stops
                // bodies, and the trees do not.
                pieces[i].AddComponent<BoxCollider2D>().size = new Vector2(20.0f, height);
            }
        }
        return pieces;
    }
}
