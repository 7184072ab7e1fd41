/*
 * Runs one level of play. Awake finds the player, reads the level index from PlayerPrefs "Level"
 * and picks the matching Levels entry. It places the player, applies that level's settings, loads
 * its prefab from Resources and shows the objective dialog, which pauses time until OnObjectiveOK.
 * Each frame Update pulses the alarm light and counts the timer down. OnGameDecision settles the
 * level once, whether it is called by timer expiry, an alarm set with camera loss, or an outside
 * win. UI button handlers toggle player states and dialogs. Ad calls and the final time freeze run
 * half a second later through Invoke.
 */
using UnityEngine;

public class Gamemanager : MonoBehaviour
{
    /// <summary>
    /// Maantain Gamestates
    /// </summary>

    [System.Serializable]
    public class Levels
    {
        /// <summary>
        /// Appended to "Level/" to form the Resources path of the level prefab, so "3" loads
        /// "Level/3".
        /// </summary>
        public string _levelNumber;
        public float _timeLimit;
        public string _gameObjective;
        public Transform _referencePosition;
        /// <summary>
        /// Copied into _loseOnAlarm when the level starts.
        /// </summary>
        public bool _alarmLose;
        public Vector3 _playerMapMarkScale;
    }

    public enum GameStates
    {
        Win,
        Lose
    }

    /// <summary>
    /// The integer value indexes _dialogs, so that array must follow the order Pause, Win, Lose,
    /// Objective, Notification.
    /// </summary>
    public enum Dialogs
    {
        Pause,
        Win,
        Lose,
        Objective,
        Notification
    }

    /// <summary>
    /// Refrences: Cameras
    /// </summary>
    Camera _mainCamera;

    /// <summary>
    /// Reference: Culling masks to switch while lock picking.
    /// </summary>
    [HeaderAttribute("Main Camera Settings")]
    [SerializeField]
    LayerMask _lockPickingState;

    /// <summary>
    /// OnPickLocking sets the camera culling mask to _lockPickingState, and OnPickLockingComplete
    /// puts this one back.
    /// </summary>
    [SerializeField]
    LayerMask _normalState;

    [HeaderAttribute("General Interface Reference's")]

    [SerializeField]
    GameObject _punchButton;
    [SerializeField]
    GameObject _batButton;
    /// <summary>
    /// Each dialog object sits two levels below a container that DialogWindow shows and hides
    /// together with it.
    /// </summary>
    [SerializeField]
    GameObject[] _dialogs;
    [SerializeField]
    UILabel _objectiveText;
    [SerializeField]
    UILabel _notificationText;
    [SerializeField]
    GameObject _nextButton;
    [SerializeField]
    Transform _playerMapMark;

    public GameObject _enemyTakeDownButton;

    [SerializeField]
    UILabel _enemiesKillCount;
    [SerializeField]
    UILabel _countDownTimerCount;
    [SerializeField]
    GameObject _loadingScreen;
    [SerializeField]
    AudioClip _buttonClickSound;
    [SerializeField]
    UIButton _runningSprite;
    [SerializeField]
    UIButton _crouchingSprite;

    public ClassLockPicking _classicLockReference;
    public DigitalLock _digitalLockReference;
    [HeaderAttribute("Prison Alarm Lightning&Settings")]


    [SerializeField]
    Light _prisonLight;
    [SerializeField]
    Color _alertColor;
    /// <summary>
    /// Upper bound of the alarm light pulse; the intensity moves back and forth between 0 and this
    /// value.
    /// </summary>
    [SerializeField]
    float _alertIntensityMax;
    /// <summary>
    /// Speed factor on Time.time for the alarm pulse; doubling it doubles how fast the light
    /// pulses.
    /// </summary>
    [SerializeField]
    float _damping;
    [SerializeField]
    AudioSource _alarmAudioSource;

    AudioSource _uiAudioSource;
    [HeaderAttribute("Gameplay Levels")]
    [SerializeField]
    //Reference Gamelevels
    Levels[] _levels;

    //Status of the game states
    bool _gameDecision;

    /// <summary>
    /// While true, countdownTimer does not run.
    /// </summary>
    bool _pickingLock;

    /// <summary>
    /// initializeLevel replaces this with the level's time limit before the first Update.
    /// </summary>
    float _timer = 2023;

    /// <summary>
    /// Static references are set in getReferences so other scripts can reach this manager and the
    /// player.
    /// </summary>
    public static Gamemanager _gameManagerInstance;

    public static Transform _playerTransform;

    [HideInInspector]
    public bool _loseOnAlarm;
    /// <summary>
    /// Makes sure loseGame is scheduled only once after a losing alarm.
    /// </summary>
    bool _alarmLoseMessage;
    bool _camLose;

    /// <summary>
    /// Static, so the value set by OnNext stays set after the scene load that follows it.
    /// </summary>
    public static bool _nextLevel = false;

    void Awake()
    {
        // Win, lose and pause leave time scale at 0 and restart reloads the scene, so it must be
        // set back to 1 here.
        Time.timeScale = 1.0f;
        // Must run first, because initializeLevel moves _playerTransform.
        getReferences();
        initializeLevel();
    }

    void getReferences()
    {
        _gameManagerInstance = this;
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void initializeLevel()
    {
        // The Next button is shown only while the stored level index is below 14.
        _nextButton.SetActive(PlayerPrefs.GetInt("Level", 0) < 14);
        // The alarm flag is static and would otherwise carry over from the previous scene.
        _alarmStatus = false;
        // PlayerPrefs "Level" defaults to 0, and its value is used directly as the array index.
        Levels _localLevel = _levels[PlayerPrefs.GetInt("Level", 0)];
        _playerMapMark.localScale = _localLevel._playerMapMarkScale;
        _loseOnAlarm = _localLevel._alarmLose;
        _playerTransform.position = _localLevel._referencePosition.position;
        _playerTransform.rotation = _localLevel._referencePosition.rotation;
        // This sets time scale to 0, so the level starts frozen and the countdown does not move
        // until the player confirms the objective.
        displayObjectiveDialog(_localLevel._gameObjective);
        _timer = _localLevel._timeLimit;
        
        GameObject _localPrefab = Resources.Load("Level/" + _localLevel._levelNumber) as GameObject;
        Instantiate(_localPrefab, Vector3.zero, Quaternion.identity);

    }
    void Start()
    {
        // Banner calls are made only while the "Remove Adds" preference is 0; the same check
        // guards every ad call below.
        if (PlayerPrefs.GetInt("Remove Adds", 0) == 0)
        {
            AdsManager.Instance.HideBanner();
        }
        // The click sound source is added at runtime, so button handlers must not be called before
        // Start.
        _uiAudioSource = gameObject.AddComponent<AudioSource>();
        _mainCamera = Camera.main;
    }

    void Update()
    {
        handlePrisonAlertLightning();
        countdownTimer();
    }

    public void displayObjectiveDialog(string _text)
    {
        Time.timeScale = 0;
        _objectiveText.text = _text;
        DialogWindow(Dialogs.Objective, true);
    }

    public void displayNotificaitonDialog(string _text)
    {
        Time.timeScale = 0;
        _notificationText.text = _text;
        DialogWindow(Dialogs.Notification, true);
    }

    void countdownTimer()
    {
        // The countdown stops once the level is decided and while a lock is being picked.
        if (_gameDecision || _pickingLock)
            return;
        // Subtracts the frame time and then drops the fraction. For example 120.7 shows "120", and
        // "D3" pads 7 to "007". When less than one second remains, the value becomes 0 and the
        // level is lost.
        int _localTimer = (int)(_timer -= Time.deltaTime);
        if (_localTimer > 0)
            _countDownTimerCount.text = _localTimer.ToString("D3");
        else
        {
            _countDownTimerCount.text = "000";
            OnGameDecision(GameStates.Lose);
        }
    }

    public void OnObjectiveOK()
    {
        Time.timeScale = 1;
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        DialogWindow(Dialogs.Objective, false);
    }

    public void OnNotificationOK()
    {
        Time.timeScale = 1;
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        DialogWindow(Dialogs.Notification, false);
    }

    public void OnGameDecision(GameStates _state)
    {
        // Only the first decision counts, because the timer and the alarm can both call this.
        if (_gameDecision)
            return;
        if (_state == GameStates.Win)
        {
            // "Unlock Levels" starts at 1 and goes up only when it is at most the current level
            // plus one. For example, winning level 2 with 3 unlocked gives 4, while replaying
            // level 0 with 3 unlocked leaves it at 3.
            PlayerPrefs.SetInt("Unlock Levels", (PlayerPrefs.GetInt("Unlock Levels", 1) <= PlayerPrefs.GetInt("Level", 0) + 1 ? PlayerPrefs.GetInt("Unlock Levels", 1) + 1 : PlayerPrefs.GetInt("Unlock Levels", 1)));
            DialogWindow(Dialogs.Win, true);
            // Each win adds 250 to the stored cash.
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash", 0) + 250);
            // Invoke finds the method by its name string, so renaming winads or loseads stops the
            // ads and the time freeze from running.
            Invoke("winads", 0.5f);
            print("Victory");
        }
        else
        {
            DialogWindow(Dialogs.Lose, true);
            Invoke("loseads", 0.5f);
            print("Lost");
        }
        // From here on countdownTimer and further decisions do nothing.
        _gameDecision = true;
    }

    public void winads()
    {
        if (PlayerPrefs.GetInt("Remove Adds", 0) == 0)
        {
            AdsManager.Instance.ShowBannerAtTop();
            AdsManager.Instance.LevelCompleteee();
        }
        Time.timeScale = 0f;
    }
    public void loseads()
    {

        if (PlayerPrefs.GetInt("Remove Adds", 0) == 0)
        {
            AdsManager.Instance.LevelFailleddd();
            AdsManager.Instance.ShowBannerAtTop();
        }
        Time.timeScale = 0f;

    }


    public static bool _alarmStatus = false;
    void handlePrisonAlertLightning()
    {

        if (!_alarmStatus)
            return;
        // The level is lost only if it loses on alarm and the alarm was raised with camera status
        // true. The loss comes 2 seconds later, while the light keeps pulsing.
        if (_alarmStatus && _loseOnAlarm && _camLose && !_alarmLoseMessage)
        {
            Invoke("loseGame", 2.0f);
            _alarmLoseMessage = true;
        }
        _prisonLight.intensity = Mathf.PingPong(Time.time * _damping, _alertIntensityMax);
    }

    void loseGame()
    {
        OnGameDecision(GameStates.Lose);
    }

    public void OnWeapon()
    {
        HandleAnimations._instance.handleWeapons();
    }

    public void OnSwitchWeapon()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // Swaps between Punch and BaseBall on each press.
        PlayerWeaponManager._instance._playerWeaponType = PlayerWeaponManager._instance._playerWeaponType == PlayerWeaponManager.WeaponType.Punch ? PlayerWeaponManager.WeaponType.BaseBall : PlayerWeaponManager.WeaponType.Punch;
        // The button left visible is the one for the weapon not currently held, for example the
        // bat button while punching.
        if (PlayerWeaponManager._instance._playerWeaponType == PlayerWeaponManager.WeaponType.Punch)
        {
            _punchButton.SetActive(false);
            _batButton.SetActive(true);
        }
        else
        {
            _batButton.SetActive(false);
            _punchButton.SetActive(true);
        }

        PlayerWeaponManager._instance.stateSetup(PlayerWeaponManager._instance._playerWeaponType);
    }

    public void OnCrouching()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        StateManager._instance._crouching = !StateManager._instance._crouching;
        // The button turns red while crouching.
        _crouchingSprite.defaultColor = (StateManager._instance._crouching ? Color.red : Color.white);
    }

    public void OnRunning()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        StateManager._instance._walk = !StateManager._instance._walk;
        // Red means running, which is the state where _walk is false.
        _runningSprite.defaultColor = (StateManager._instance._walk ? Color.white : Color.red);
    }

    /// <summary>
    /// With the default false, an alarm never ends the level, even on levels that lose on alarm.
    /// </summary>
    public void setAlarm(bool _cameraStatus = false)
    {

        _alarmStatus = true;
        _prisonLight.color = _alertColor;
        _camLose = _cameraStatus;
        _alarmAudioSource.Play();
    }

    public void OnPickLocking()
    {
        _pickingLock = true;
        _mainCamera.cullingMask = _lockPickingState;
    }

    public void OnPickLockingComplete()
    {
        _pickingLock = false;
        _mainCamera.cullingMask = _normalState;
    }

    void DialogWindow(Dialogs _localDialog, bool _windowStatus)
    {
        GameObject _currentWindow = _dialogs[(int)_localDialog];
        _currentWindow.SetActive(_windowStatus);
        // Shows or hides the object two parents up together with the dialog itself.
        _currentWindow.transform.parent.parent.gameObject.SetActive(_windowStatus);
    }

    public void OnPause()
    {
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // The pause dialog shows at once, but time stops only when pasue_ads runs half a second
        // later.
        Invoke("pasue_ads", 0.5f);
        DialogWindow(Dialogs.Pause, true);
    }
    public void pasue_ads()
    {
        if (PlayerPrefs.GetInt("Remove Adds", 0) == 0)
        {
            AdsManager.Instance.LevelPauseddd();
            AdsManager.Instance.ShowBannerAtTop();
        }
        Time.timeScale = 0;
    }

    public void setEnemyKillCountText(string _killCount)
    {
        _enemiesKillCount.text = _killCount;
    }

    public void OnResume()
    {
        if (PlayerPrefs.GetInt("Remove Adds", 0) == 0)
        {
            AdsManager.Instance.HideBanner();
        }
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // Restores normal time after the freeze that pasue_ads applied.
        Time.timeScale = 1;
        DialogWindow(Dialogs.Pause, false);
    }

    public void OnRestart()
    {
        if (PlayerPrefs.GetInt("Remove Adds", 0) == 0)
        {
            AdsManager.Instance.HideBanner();
        }
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // Reloads the gameplay scene, and Awake then sets time scale back to 1.
        Application.LoadLevel("Gameplay");
    }

    public void OnMainMenu()
    {
        if (PlayerPrefs.GetInt("Remove Adds", 0) == 0)
        {
            AdsManager.Instance.HideBanner();
        }
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        Application.LoadLevel(0);
    }

    public void OnNext()
    {
        if (PlayerPrefs.GetInt("Remove Adds", 0) == 0)
        {
            AdsManager.Instance.HideBanner();
        }
        _uiAudioSource.PlayOneShot(_buttonClickSound);
        // Set before returning to scene 0 so it can be read after the load.
        _nextLevel = true;
        Application.LoadLevel(0);
    }
}
