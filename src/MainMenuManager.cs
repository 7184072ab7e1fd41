/*
 * Drives the main menu scene by switching between the main menu, level selection, loading and quit
 * windows. It shows saved progress from the PlayerPrefs keys "Unlock Levels", "Cash" and "Remove
 * Adds", and triggers purchases and ads. _openedWindowStack tracks how deep the navigation is, and
 * OnPlay, OnBack and OnQuitNo keep it matched to the visible window. Starting a level stores the
 * "Level" key, shows the loading window and uses timed Invoke calls to request an interstitial and
 * then load scene 2. Each ad call here runs only while "Remove Adds" is 0.
 */
using UnityEngine;
using System;

public class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// Per-level data set in the Inspector. OnLevelSelection looks an entry up by the level
	/// button's name minus one.
	/// </summary>
	[Serializable]
	public class GameLevel
	{
		public int _levelIndex;
		public string _levelObjective;
		public string _targetGuardsCount;
	}

	// Major UI Windows
	[Header("Major UI Windows")]
	[SerializeField]private GameObject 		_mainMenuWindow;
	[SerializeField]private GameObject 		_levelSelectionWindow;
	[SerializeField]private GameObject 		_loadingWindow;
	[SerializeField]private GameObject 		_quitWindow;
	
	// UI Components
	[Header("UI Component's")]
	[SerializeField]private UILabel			_sectionHeaderLabel;
	[SerializeField]private UISprite		_playerXPLevel;
	[SerializeField]private UILabel			_playerCash;
	[SerializeField]private UILabel			_guardsToKill;
	[SerializeField]private UILabel			_objective;
	[SerializeField]private GameObject 		_startButton;
	[SerializeField]private GameObject 		_levelDescriptionContainer;
	[SerializeField]private GameObject 		_topBar;
	[SerializeField]private GameObject 		_removeAddsButton;
	[SerializeField]private GameObject 		_unlockAllLevelsButton;

	// Level Container's
	[Header("Level Container's")]
	[SerializeField]private GameObject 		_levelContainer;
	
	// URL's
	[Header("URL's")]
	[SerializeField]private string			_rateusLink;
	[SerializeField]private string			_gameLink1;
	[SerializeField]private string			_gameLink2;
	
	// GameLevels
	[Header("Gameplay Levels")]
	[SerializeField]private GameLevel[] 	_levels;
	
	// Audio Clips
	[Header("Audio Clips")]
	[SerializeField]private AudioClip 		_buttonClick;
	private AudioSource						_interfaceAudioSource;
	/// <summary>
	/// Navigation depth: 0 while the main menu shows and 1 on level selection. Escape opens the
	/// quit dialog only at 0.
	/// </summary>
	private int 							_openedWindowStack;
	/// <summary>
	/// True while the quit window is open, so further Escape presses do not open it again.
	/// </summary>
	private bool							_quitDialogStatus;

	private InappPurchases					_inappReference;

	public GameObject Errorbutton;
	public static MainMenuManager instance;

	// Initializers
	void Start ()
	{
		// Invoke delays in this class run on scaled time, so a time scale of zero would stop them
		// from firing.
		Time.timeScale = 1.0f;
		instance = this;
		reward = false;
		_inappReference = GetComponent<InappPurchases> ();
		_interfaceAudioSource = gameObject.AddComponent<AudioSource> ();
		processLevels ();
		processDefaults();
		inappRefresh ();
		// This static flag sends the player straight to level selection. It is then cleared so the
		// next menu visit starts on the main menu.
		if (Gamemanager._nextLevel) {
			OnPlay ();
			Gamemanager._nextLevel=false;
		}
		
		if (PlayerPrefs.GetInt ("Remove Adds")==0) {

			AdsManager.Instance.HideBanner();
			
		}
		
	}
	public static bool reward = false;

	void Update ()
	{
		// UI Cash Update
		_playerCash.text = ": " + PlayerPrefs.GetInt ("Cash", 0)+"$";

		// Escape button - Quit
		if (Input.GetKeyDown (KeyCode.Escape)&& _quitDialogStatus ==false && _openedWindowStack ==0) {
			playButtonClickSound();
			OnQuitDialog();
		}
	}

	private void processDefaults ()
	{
		_sectionHeaderLabel.text = "Main Menu";
		refreshableContents ();
	}

	public void CloseError(){
		// Hides whichever UI object the EventSystem currently has selected, normally the button
		// that made this call.
		UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.SetActive (false);
	}
	public void onrewardedvideo() {
		reward = true;
		AdsManager.Instance.Rewardedvideo ();
	}
	private void refreshableContents ()
	{
		_playerCash.text = ": " + PlayerPrefs.GetInt ("Cash",0)+"$";
		// The XP bar's width is the unlocked fraction of 15 levels. For example, 3 unlocked levels
		// give an X scale of 0.2.
		_playerXPLevel.transform.localScale = new Vector3 (PlayerPrefs.GetInt ("Unlock Levels", 1) / 15f, 1f, 1f);
	}

	public void inappRefresh ()
	{
		if (PlayerPrefs.GetInt ("Remove Adds") == 1) {
			_removeAddsButton.SetActive(false);
		}
		// 15 matches the divisor used for the XP bar.
		if (PlayerPrefs.GetInt ("Unlock Levels") == 15) {
			_unlockAllLevelsButton.SetActive(false);
		}
	}
	
	private void processLevels ()
	{
		// Enables the first N children of the container, where N is the unlocked count (default
		// 1). With 3 unlocked, children 0 to 2 get their collider, a white tint and their first
		// child hidden, and GetChild throws if N exceeds the child count.
		for (int i =0; i<PlayerPrefs.GetInt("Unlock Levels",1); i++) {
			GameObject _levelButton = _levelContainer.transform.GetChild(i).gameObject;
			_levelButton.GetComponent<BoxCollider>().enabled = true;
			_levelButton.transform.GetChild(0).gameObject.SetActive(false);
			_levelButton.GetComponent<UISprite>().color = Color.white;
		}
	}

	private void windowManager (GameObject _targetWindow, GameObject _currentWindow)
	{
		_currentWindow.SetActive (false);
		_targetWindow.SetActive (true);
	}

	private void playButtonClickSound ()
	{
		_interfaceAudioSource.PlayOneShot (_buttonClick);
	}

	public void OnPlay ()
	{
		if (PlayerPrefs.GetInt ("Remove Adds", 0) == 0) {
		}
		_sectionHeaderLabel.text = "Level Selection";
		playButtonClickSound ();
		windowManager (_levelSelectionWindow, _mainMenuWindow);
		_openedWindowStack ++;
	}

	public void OnBack ()
	{
		playButtonClickSound ();
		// At depth 0 the quit dialog opens and the counter drops to -1. OnQuitNo sets it back to
		// 0.
		if (_openedWindowStack == 0) {
			OnQuitDialog();
			_openedWindowStack --;
		} else if (_openedWindowStack == 1) {
			_sectionHeaderLabel.text = "Main Menu";
			windowManager (_mainMenuWindow, _levelSelectionWindow);
			_openedWindowStack --;
		}
	}

	public void OnRateUs ()
	{
		playButtonClickSound ();
		Application.OpenURL (_rateusLink);
	}

	public void OnRemoveAdds ()
	{
		playButtonClickSound ();
		_inappReference.Purchase ("removeads");
	}

	public void OnUnlockAllLevels ()
	{
		playButtonClickSound ();
		_inappReference.Purchase ("levelunlocks");
	}

	public void OnLevelSelection (GameObject _level)
	{
		playButtonClickSound ();
		_levelDescriptionContainer.SetActive (true);
		// Button names are 1-based level numbers, so a button named "4" reads _levels[3]. A
		// non-numeric name makes int.Parse throw.
		int _levelVariable = int.Parse (_level.name) - 1;
		PlayerPrefs.SetInt ("Level", _levels[_levelVariable]._levelIndex);
		_guardsToKill.text = _levels[_levelVariable]._targetGuardsCount; 
		_objective.text = _levels[_levelVariable]._levelObjective;
	}
	
	public void OnStartGame ()
	{
		_topBar.SetActive (false);
		windowManager (_loadingWindow, _levelSelectionWindow);
		if (PlayerPrefs.GetInt ("Remove Adds", 0) == 0) {
			
			AdsManager.Instance.ShowBannerAtTop();
			
		}
		// The interstitial request fires at 1.5 s and scene 2 loads at 3 s, so the request comes
		// before the scene changes.
		Invoke("loading_ads", 1.5f);
		Invoke ("loading", 3);
	}

	void loading_ads()
	{
		if (PlayerPrefs.GetInt ("Remove Adds", 0) == 0) {
			AdsManager.Instance.ShowInterstitial();
		}
		
	}
	
	void loading()
	{
		
		Application.LoadLevel (2);
	}

	private void OnQuitDialog ()
	{
		_quitDialogStatus = true;
		_quitWindow.SetActive (true);
		
		// Ads follow after 0.5 s. OnQuitNo cancels this pending call if the player closes the
		// dialog first.
		Invoke ("quit_ads", .5f);
		
	}
	public void quit_ads ()
	{
		if (PlayerPrefs.GetInt ("Remove Adds", 0) == 0) {
			AdsManager.Instance.LevelQuittt();
			AdsManager.Instance.ShowBannerAtBottom();
		}
		
	}
	public void OnOpenGame1 ()
	{
		Application.OpenURL (_gameLink1);
	}
	public void OnOpenGame2 ()
	{
		Application.OpenURL (_gameLink2);
	}
	public void OnQuitYes ()
	{
		playButtonClickSound();
		Application.Quit ();
	}
	public void OnQuitNo ()
	{
		CancelInvoke ("quit_ads");
		if (PlayerPrefs.GetInt ("Remove Adds", 0) == 0) {
			AdsManager.Instance.HideBanner();
		}
		
		playButtonClickSound ();
		_quitWindow.SetActive (false);
		_quitDialogStatus = false;
		// Always resets the depth to 0, which also undoes the -1 left by OnBack.
		_openedWindowStack = 0;
	}
}
