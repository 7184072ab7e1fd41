// The example does the engine's part: it builds the two scenes, runs frames and hands the
// player's clicks and keys, one command a line from standard input, to the scripts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

// Builds the menu and runs its first frame, then prints it before any command is read.
Host.Load(0);
Host.Show();
// Runs until input ends, when ReadLine gives null; blank lines run nothing.
for (string line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim().Length == 0)
        continue;
    Console.WriteLine("> " + line);
    Host.Do(line);
    Host.Show();
}

public static class Host
{
    public const float FrameTime = 0.02f;

    /// <summary>Drops the current scene and builds the one asked for, as the engine loads a scene, then runs its first frame.</summary>
    public static void Load(object _scene)
    {
        // Must be cleared first: Frame below calls LoadAskedScene, which would otherwise load this
        // scene again without end.
        Application.requestedLevel = null;
        Engine.Clear();
        // While true, AddComponent holds back Awake so Add can set fields first; those Awakes run
        // in the first Frame.
        Engine.Loading = true;
        // Index 0 is the menu, and 2 or "Gameplay" is the gameplay scene; anything else, such as
        // 1, throws.
        if (_scene is 0)
            Menu();
        else if (_scene is 2 or "Gameplay")
            Gameplay();
        else
            throw new ArgumentException("No scene " + _scene);
        Engine.Loading = false;
        Frame();
    }

    public static void Frame()
    {
        Engine.Frame(FrameTime);
        // A scene asked for during the frame loads at once, and Load runs its first frame, so one
        // call can run two frames.
        LoadAskedScene();
    }

    static void LoadAskedScene()
    {
        if (Application.requestedLevel != null)
            Load(Application.requestedLevel);
    }

    public static void Wait(float _seconds)
    {
        // Rounds to whole frames of FrameTime: 1.5 seconds gives 75 frames, and under half a frame
        // gives none.
        for (int i = (int)Math.Round(_seconds / FrameTime); i > 0; i--)
            Frame();
    }

    /// <summary>`Type.Method [argument]`, `wait SECONDS` or `key KEY`.</summary>
    public static void Do(string _command)
    {
        // Splits at the first space only, so "Type.Method a b" gives the argument "a b".
        string[] _words = _command.Trim().Split(' ', 2);
        string _argument = _words.Length > 1 ? _words[1] : null;
        if (_words[0] == "wait")
            Wait(float.Parse(_argument, CultureInfo.InvariantCulture));
        else if (_words[0] == "key")
        {
            // Frame clears pressed keys at its end, so GetKeyDown sees the key in this one frame
            // only.
            Input.Press(Enum.Parse<KeyCode>(_argument));
            Frame();
        }
        else
        {
            // A word without a dot, or a type not in the assembly of Gamemanager, throws;
            // GetMethod finds public methods only.
            string[] _names = _words[0].Split('.');
            Type _type = typeof(Gamemanager).Assembly.GetType(_names[0]);
            MethodInfo _method = _type.GetMethod(_names[1]);
            ParameterInfo[] _parameters = _method.GetParameters();
            // For a method without parameters, the argument names an object that becomes the
            // EventSystem's selection before the call.
            if (_parameters.Length == 0 && _argument != null)
                EventSystem.current.SetSelectedGameObject(Find(_argument));
            // With no argument each parameter takes its default; otherwise the one argument is
            // converted for every parameter. The target is the first component of the type, active
            // or not.
            _method.Invoke(Get(_type), _parameters.Select(p => _argument == null ? p.DefaultValue : Convert(_argument, p.ParameterType)).ToArray());
            // A scene the method asked for loads now, with no frame in between.
            LoadAskedScene();
        }
    }

    /// <summary>
    /// A GameObject takes an object name and an enum a member name; anything else goes through
    /// invariant-culture ChangeType, so "1.5" gives 1.5 for a float.
    /// </summary>
    static object Convert(string _argument, Type _type) =>
        _type == typeof(GameObject) ? Find(_argument)
        : _type.IsEnum ? Enum.Parse(_type, _argument)
        : System.Convert.ChangeType(_argument, _type, CultureInfo.InvariantCulture);

    /// <summary>
    /// Returns the first match in creation order, inactive objects included, and throws when none
    /// matches.
    /// </summary>
    public static GameObject Find(string _name) => Engine.Objects.First(o => o.name == _name);

    public static Component Get(Type _type) => Engine.Objects.Select(o => o.GetComponent(_type)).First(c => c != null);

    public static T Get<T>() where T : Component => (T)Get(typeof(T));

    /// <summary>Prints the active windows and dialogs, and the texts of the active labels.</summary>
    public static void Show()
    {
        // Active means the object and all its parents are active. Prints the names of active
        // Window-tagged objects in brackets, then each active label as "name: text"; Where(l => l)
        // drops objects without a label through Object's bool conversion.
        GameObject[] _active = Engine.Objects.Where(o => o.activeInHierarchy).ToArray();
        Console.WriteLine("  [" + string.Join("] [", _active.Where(o => o.tag == "Window").Select(o => o.name)) + "] "
            + string.Join("  ", _active.Select(o => o.GetComponent<UILabel>()).Where(l => l).Select(l => l.name + ": " + l.text)));
    }

    static GameObject Go(string _name, GameObject _parent = null, bool _active = true, string _tag = "Untagged")
    {
        // The constructor adds the object to Engine.Objects, where Find, Get and Show look.
        GameObject _object = new GameObject(_name) { tag = _tag };
        _object.transform.parent = _parent?.transform;
        _object.SetActive(_active);
        return _object;
    }

    static GameObject Window(string _name, GameObject _parent, bool _active = false) => Go(_name, _parent, _active, "Window");

    static Transform Point(string _name, GameObject _parent, float x, float y, float z, float _yaw = 0)
    {
        // Sets a world position and a yaw about the vertical axis in degrees; the parent does not
        // offset them.
        Transform _point = Go(_name, _parent).transform;
        _point.position = new Vector3(x, y, z);
        _point.rotation = Quaternion.Euler(0, _yaw, 0);
        return _point;
    }

    /// <summary>Adds a component and sets its serialized fields, as the scene loader does.</summary>
    static T Add<T>(GameObject _object, params object[] _fields) where T : Component, new()
    {
        T _component = _object.AddComponent<T>();
        // _fields alternates name and value; fields are looked up on T, public or not, and set
        // before Awake runs because scenes are built while Loading is true.
        for (int i = 0; i < _fields.Length; i += 2)
            typeof(T).GetField((string)_fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_component, _fields[i + 1]);
        return _component;
    }

    static UILabel Label(string _name, GameObject _parent) => Add<UILabel>(Go(_name, _parent));

    /// <summary>
    /// Clips are not GameObjects, so they stay out of Engine.Objects.
    /// </summary>
    static AudioClip Clip(string _name) => new AudioClip { name = _name };

    static AudioClip[] Clips(params string[] _names) => _names.Select(Clip).ToArray();

    static void Menu()
    {
        GameObject _root = Go("UI Root"), _topBar = Go("Top Bar", _root);
        GameObject _mainMenu = Window("Main Menu", _root, true), _levelSelection = Window("Level Selection", _root);
        GameObject _description = Go("Level Description", _levelSelection, false), _levels = Go("Levels", _levelSelection);
        for (int n = 1; n <= 15; n++)
        {
            // Buttons "1" to "15", each with a disabled collider, a grey sprite and a Lock child.
            GameObject _button = Go(n.ToString(), _levels);
            Add<BoxCollider>(_button, "enabled", false);
            Add<UISprite>(_button, "color", new Color(0.5f, 0.5f, 0.5f));
            Go("Lock", _button);
        }
        GameObject _manager = Go("Main Menu Manager");
        Add<InappPurchases>(_manager);
        // _levels gets indices 0 to 14; index 0 has the objective "Escape from block 1" and "2"
        // guards to kill.
        Add<MainMenuManager>(_manager,
            "_mainMenuWindow", _mainMenu, "_levelSelectionWindow", _levelSelection,
            "_loadingWindow", Window("Loading", _root), "_quitWindow", Window("Quit Dialog", _root),
            "_sectionHeaderLabel", Label("Header", _topBar), "_playerXPLevel", Add<UISprite>(Go("XP Bar", _topBar)),
            "_playerCash", Label("Cash", _topBar), "_guardsToKill", Label("Guards To Kill", _description),
            "_objective", Label("Objective", _description), "_startButton", Go("Start Button", _description),
            "_levelDescriptionContainer", _description, "_topBar", _topBar,
            "_removeAddsButton", Go("Remove Ads Button", _topBar), "_unlockAllLevelsButton", Go("Unlock All Levels Button", _topBar),
            "_levelContainer", _levels,
            "_rateusLink", "https://example.com/rate-us", "_gameLink1", "https://example.com/game-1", "_gameLink2", "https://example.com/game-2",
            "_levels", Enumerable.Range(0, 15).Select(i => new MainMenuManager.GameLevel { _levelIndex = i, _levelObjective = "Escape from block " + (i + 1), _targetGuardsCount = (i + 2).ToString() }).ToArray(),
            "_buttonClick", Clip("Click"), "Errorbutton", Go("Error Button", _root));
    }

    static void Gameplay()
    {
        GameObject _player = Go("Player", null, true, "Player");
        Animator _animator = Add<Animator>(_player);
        // StateManager's Awake finds the CharacterAudioManager and HandleAnimations added after
        // it, because all Awakes wait for the first frame.
        Add<StateManager>(_player);
        Add<CharacterAudioManager>(_player,
            "_audioShots", Clips("Empty Gun", "Reload Gun", "Aim", "Shot"), "_playerFootStepClips", Clips("Step 1", "Step 2", "Step 3"),
            "_hitClips", Clips("Hit 1", "Hit 2"), "_crochingSoundThreshold", 0.5f, "_walkingSoundThreshold", 0.4f, "_runningThreshold", 0.3f,
            "_punchSound", Clip("Punch"), "_neckBreakAudioClip", Clip("Neck Break"),
            "_generalAudioSource", Add<AudioSource>(_player), "_shootingAudioSource", Add<AudioSource>(_player),
            "_footStepsAudioSource", Add<AudioSource>(_player), "_animatorAudioSource", Add<AudioSource>(_player));
        Add<HandleAnimations>(_player);
        // Named so Animator.GetBoneTransform(HumanBodyBones.RightShoulder) finds it.
        Point("RightShoulder", _player, 0.2f, 1.4f, 0);
        GameObject _weaponHolder = Go("Weapon Holder", _player), _pistol = Go("Pistol", _weaponHolder);
        Add<HandleShooting>(_player, "_pistolAnimator", Add<Animator>(_pistol), "_weaponAnimator", Add<Animator>(_weaponHolder),
            "_fireRate", 0.1f, "_bulletSpawnPoint", Point("Bullet Spawn Point", _pistol, 0.2f, 1.4f, 0.3f),
            "_muzzleParticle", Add<ParticleSystem>(Go("Muzzle", _pistol)), "_casingPrefab", Resources.Load("Casing"));
        Add<IkHandler>(_player, "_weaponHolder", _weaponHolder.transform,
            "_rightHandIkTarget", Point("Right Hand Target", Go("Right Hand Pivot", _weaponHolder), 0.2f, 1.3f, 0.2f),
            "_leftHandIkTarget", Point("Left Hand Target", _pistol, 0.1f, 1.3f, 0.3f));
        GameObject _guard = Go("Guard");
        Add<InputHandler>(_player, "_enemyReference", Add<Enemy>(_guard,
            "_enemyTakeDownLeftHand", Point("Take Down Left Hand", _guard, -0.1f, 1.5f, 1), "_enemyTakeDownRightHand", Point("Take Down Right Hand", _guard, 0.1f, 1.5f, 1)));
        // Punch makes PlayerWeaponManager.Start set the fist flag and clear the bat flag.
        Add<PlayerWeaponManager>(_player, "_playerWeaponType", PlayerWeaponManager.WeaponType.Punch);

        // Tagged so Camera.main finds it.
        Add<Camera>(Go("Main Camera", null, true, "MainCamera"));
        // During the first frame, Pool.Awake makes 10 inactive bullet clones in the scene.
        Add<PoolInstanceManager>(Go("Pools"), "_pools", new[] { Add<Pool>(Go("Bullets Pool"), "_poolObject", Resources.Load("Bullet"), "_poolSize", 10) });

        GameObject _hud = Go("HUD"), _levelPoints = Go("Level Start Points");
        // One inactive dialog per Gamemanager.Dialogs name, in declaration order, so (int)Dialogs
        // indexes the array; each sits in an inactive "<name> Panel" of the HUD.
        GameObject[] _dialogs = Enum.GetNames(typeof(Gamemanager.Dialogs)).Select(d => Window(d + " Dialog", Go("Frame", Go(d + " Panel", _hud, false)))).ToArray();
        // Lock picking uses layer 8 alone (256), and the normal mask every other layer. Level n
        // gets time limit 60 + 10n (level 3: 90), a start point at x = 10n, z = 5 with yaw 90,
        // alarm loss on even n, and map-mark scale 1 + n/10 (level 5: 1.5).
        Add<Gamemanager>(Go("Game Manager"),
            "_lockPickingState", new LayerMask { value = 1 << 8 }, "_normalState", new LayerMask { value = ~(1 << 8) },
            "_punchButton", Go("Punch Button", _hud, false), "_batButton", Go("Bat Button", _hud), "_dialogs", _dialogs,
            "_objectiveText", Label("Objective Text", _dialogs[(int)Gamemanager.Dialogs.Objective]),
            "_notificationText", Label("Notification Text", _dialogs[(int)Gamemanager.Dialogs.Notification]),
            "_nextButton", Go("Next Button", _dialogs[(int)Gamemanager.Dialogs.Win]), "_playerMapMark", Go("Player Map Mark", _hud).transform,
            "_enemyTakeDownButton", Go("Take Down Button", _hud, false), "_enemiesKillCount", Label("Enemies Killed", _hud),
            "_countDownTimerCount", Label("Timer", _hud), "_loadingScreen", Window("Loading", _hud), "_buttonClickSound", Clip("Click"),
            "_runningSprite", Add<UIButton>(Go("Run Button", _hud)), "_crouchingSprite", Add<UIButton>(Go("Crouch Button", _hud)),
            "_classicLockReference", Add<ClassLockPicking>(Go("Classic Lock")), "_digitalLockReference", Add<DigitalLock>(Go("Digital Lock")),
            "_prisonLight", Add<Light>(Go("Prison Light")), "_alertColor", Color.red, "_alertIntensityMax", 2f, "_damping", 1f,
            "_alarmAudioSource", Add<AudioSource>(Go("Alarm"), "clip", Clip("Alarm")),
            "_levels", Enumerable.Range(1, 15).Select(n => new Gamemanager.Levels
            {
                _levelNumber = n.ToString(), _timeLimit = 60 + 10 * n, _gameObjective = "Escape from block " + n,
                _referencePosition = Point("Start " + n, _levelPoints, 10 * n, 0, 5, 90), _alarmLose = n % 2 == 0,
                _playerMapMarkScale = new Vector3(1 + n / 10f, 1 + n / 10f, 1)
            }).ToArray());
    }
}
