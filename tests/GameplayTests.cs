/*
 * Drives the gameplay scene through its manager's handlers and timed waits, then checks dialogs,
 * time scale, the timer label, stored progress and the player's state. Most tests start from
 * Playing. Playing loads the scene at a stored level index and dismisses the objective dialog. Do
 * then issues commands: a handler name with an optional argument, or a wait in seconds. Printed ad
 * and banner lines are read with Said, which also empties the buffer, so a test calls it once
 * before acting to drop earlier output.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class GameplayTests : Scene
{
    [Fact]
    public void LevelStartPlacesThePlayerAndShowsTheObjectiveWithTimeStopped()
    {
        // Stored level index 3 is the fourth level: the player starts at Start 4, the objective
        // names block 4 and the prefab 4 is spawned.
        PlayerPrefs.SetInt("Level", 3);
        Host.Load(2);
        Transform _player = Find("Player").transform, _start = Find("Start 4").transform;
        Assert.Equal(_start.position, _player.position);
        Assert.Equal(_start.rotation, _player.rotation);
        Assert.Equal(1.4f, Find("Player Map Mark").transform.localScale.x, 4);
        Assert.True(Get<Gamemanager>()._loseOnAlarm);
        Assert.True(Shown("Objective Dialog") && Find("Next Button").activeSelf);
        Assert.Equal("Escape from block 4", Label("Objective Text"));
        // Time stays stopped while the objective dialog is open; Playing dismisses it so the clock
        // can run.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("099", Label("Timer"));
        Assert.NotNull(Find("Level/4(Clone)"));
        Assert.Contains("banner hidden", Said());

        // At index 14, the fifteenth level, the objective dialog offers no Next button.
        PlayerPrefs.SetInt("Level", 14);
        Host.Load(2);
        Assert.False(Find("Next Button").activeSelf);
    }

    [Fact]
    public void DialogsStopTimeUntilOk()
    {
        Playing();
        // After Playing the objective panel is gone and time runs; the notification then stops it
        // again until OK.
        Assert.False(Find("Objective Panel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Gamemanager._gameManagerInstance.displayNotificaitonDialog("Guard spotted");
        Assert.True(Shown("Notification Dialog"));
        Assert.Equal("Guard spotted", Label("Notification Text"));
        Assert.Equal(0, Time.timeScale);
        AudioSource _ui = Find("Game Manager").GetComponent<AudioSource>();
        // Clearing the last clip makes the Click check below prove that OK itself played it.
        _ui.lastPlayed = null;
        Do("Gamemanager.OnNotificationOK");
        Assert.False(Find("Notification Dialog").activeSelf || Find("Notification Panel").activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Click", _ui.lastPlayed.name);
    }

    [Fact]
    public void CountdownStopsWhileLockPickingAndAfterADecisionAndLosesAtZero()
    {
        Playing();
        // After 1.5 s of play the label reads 068, and five more seconds spent picking a lock
        // leave it unchanged.
        Do("wait 1.5");
        Assert.Equal("068", Label("Timer"));
        Do("Gamemanager.OnPickLocking", "wait 5");
        Assert.Equal("068", Label("Timer"));
        // Only the one second between finishing the lock and the win decision is counted, so 068
        // becomes 067; the three seconds after the decision are not.
        Do("Gamemanager.OnPickLockingComplete", "wait 1", "Gamemanager.OnGameDecision Win", "wait 3");
        Assert.Equal("067", Label("Timer"));

        // A fresh load restarts the countdown.
        Playing();
        // At 68.9 s the label reads 001 with no loss yet, and 0.2 s later it reads 000 with the
        // lose dialog shown, so the loss fires in that window.
        Do("wait 68.9");
        Assert.Equal("001", Label("Timer"));
        Assert.False(Shown("Lose Dialog"));
        Do("wait 0.2");
        Assert.Equal("000", Label("Timer"));
        Assert.True(Shown("Lose Dialog"));
    }

    [Fact]
    public void OnlyTheFirstDecisionCountsAndAWinUnlocksTheNextLevelOnce()
    {
        // With three levels unlocked, winning index 2, the third level, raises the unlock count to
        // 4 and pays 250 cash.
        PlayerPrefs.SetInt("Unlock Levels", 3);
        Playing(2);
        // Drops the loading output so the ad check below sees only what followed the win.
        Said();
        // The Lose sent right after the Win is ignored.
        Do("Gamemanager.OnGameDecision Win", "Gamemanager.OnGameDecision Lose");
        Assert.True(Shown("Win Dialog") && !Shown("Lose Dialog"));
        Assert.Equal(4, PlayerPrefs.GetInt("Unlock Levels"));
        Assert.Equal(250, PlayerPrefs.GetInt("Cash"));
        // The 0.6 s wait covers the delay before the result dialog stops time and prints its ad.
        Do("wait 0.6");
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("level complete ad", Said());

        // Winning an earlier level again adds another 250 cash but leaves the unlock count at 4.
        Playing(0);
        Do("Gamemanager.OnGameDecision Win");
        Assert.Equal(4, PlayerPrefs.GetInt("Unlock Levels"));
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));

        Playing(3);
        // Here the loss comes first, so the later win neither unlocks nor pays.
        Do("Gamemanager.OnGameDecision Lose", "Gamemanager.OnGameDecision Win", "wait 0.6");
        Assert.True(Shown("Lose Dialog") && !Shown("Win Dialog"));
        Assert.Equal(4, PlayerPrefs.GetInt("Unlock Levels"));
        Assert.Equal(500, PlayerPrefs.GetInt("Cash"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("level failed ad", Said());
    }

    [Fact]
    public void AlarmLosesTheLevelOnlyWhenTheLevelSaysSoAndACameraSawThePlayer()
    {
        // With setAlarm false on level index 1, the alarm light turns red and its sound plays. The
        // light's intensity keeps changing between checks, but no loss follows.
        Playing(1);
        Do("Gamemanager.setAlarm false", "wait 0.5");
        Light _light = Get<Light>();
        Assert.Equal(Color.red, _light.color);
        Assert.True(Find("Alarm").GetComponent<AudioSource>().isPlaying);
        float _intensity = _light.intensity;
        Do("wait 0.1");
        Assert.NotEqual(_intensity, _light.intensity);
        Do("wait 3");
        Assert.False(Shown("Lose Dialog"));
        // With true, the lose dialog appears between 1.9 and 2.1 seconds later.
        Do("Gamemanager.setAlarm true", "wait 1.9");
        Assert.False(Shown("Lose Dialog"));
        Do("wait 0.2");
        Assert.True(Shown("Lose Dialog"));

        // Level index 0 does not lose on the alarm, even with true.
        Playing(0);
        Do("Gamemanager.setAlarm true", "wait 3");
        Assert.False(Shown("Lose Dialog"));
    }

    [Fact]
    public void PauseStopsTimeAndResumeStartsIt()
    {
        Playing();
        Said();
        // The pause ad is printed within the 0.6 s wait; resuming prints that the banner is
        // hidden.
        Do("Gamemanager.OnPause", "wait 0.6");
        Assert.True(Shown("Pause Dialog"));
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("level paused ad", Said());
        Do("Gamemanager.OnResume");
        Assert.False(Shown("Pause Dialog"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("banner hidden", Said());
    }

    [Fact]
    public void RestartMainMenuAndNextLoadTheirScenes()
    {
        Playing();
        Gamemanager _first = Get<Gamemanager>();
        Do("Gamemanager.OnRestart");
        // Restart reloads gameplay, so a different manager instance is found.
        Assert.NotSame(_first, Get<Gamemanager>());
        Do("Gamemanager.OnMainMenu");
        Assert.True(Shown("Main Menu"));

        Playing();
        // Next after a win opens the menu on level selection. Picking level 2 and starting shows
        // its objective about three seconds later.
        Do("Gamemanager.OnGameDecision Win", "wait 0.6", "Gamemanager.OnNext");
        Assert.True(Shown("Level Selection"));
        Do("MainMenuManager.OnLevelSelection 2", "MainMenuManager.OnStartGame", "wait 3.1");
        Assert.Equal("Escape from block 2", Label("Objective Text"));
    }

    [Fact]
    public void SwitchWeaponSwapsTheButtonsAndThePlayersWeapon()
    {
        StateManager _states = Playing();
        // Fists are equipped at level start.
        Assert.True(_states._fistEquipped && !_states._batEquipped);
        Do("Gamemanager.OnSwitchWeapon");
        Assert.True(_states._batEquipped && !_states._fistEquipped);
        // Button visibility is the opposite of the equipped weapon: with the bat equipped, the
        // punch button shows and the bat button is hidden.
        Assert.True(Shown("Punch Button") && !Shown("Bat Button"));
        Do("Gamemanager.OnSwitchWeapon");
        Assert.True(_states._fistEquipped && !_states._batEquipped);
        Assert.True(!Shown("Punch Button") && Shown("Bat Button"));
    }

    [Fact]
    public void AttackTriggersTheEquippedComboUnlessCrouchingOrTakingDown()
    {
        StateManager _states = Playing();
        // The animator collects set triggers in this set. It is cleared between checks so each
        // assertion sees only the latest attacks.
        HashSet<int> _triggers = Get<Animator>().triggers;
        Do("Gamemanager.OnWeapon");
        Assert.Equal(new[] { AnimatorHashes._punchCombo }, _triggers);
        _triggers.Clear();
        Do("Gamemanager.OnSwitchWeapon", "Gamemanager.OnWeapon");
        Assert.Equal(new[] { AnimatorHashes._batCombo }, _triggers);
        _triggers.Clear();
        // Neither crouching nor a take-down in progress lets an attack set any trigger.
        _states._crouching = true;
        Do("Gamemanager.OnWeapon");
        _states._crouching = false;
        _states._takingDown = true;
        Do("Gamemanager.OnWeapon");
        Assert.Empty(_triggers);
    }

    [Fact]
    public void CrouchAndRunToggleTheStateAndTheButtonColour()
    {
        StateManager _states = Playing();
        UIButton _crouch = Find("Crouch Button").GetComponent<UIButton>(), _run = Find("Run Button").GetComponent<UIButton>();
        // Two passes: the first turns crouch and run on, the second turns them off.
        foreach (bool _on in new[] { true, false })
        {
            // The animator bool is read after a 0.02 s wait, while the state flag and the button
            // colour are read at once.
            Do("Gamemanager.OnCrouching", "wait 0.02");
            Assert.Equal(_on, _states._crouching);
            Assert.Equal(_on ? Color.red : Color.white, _crouch.defaultColor);
            Assert.Equal(_on, Get<Animator>().GetBool(AnimatorHashes._crouching));
            Do("Gamemanager.OnRunning");
            // Run toggles the walk flag. The run button is red while walk is off and white while
            // it is on, the opposite of the crouch button's colours.
            Assert.Equal(_on, _states._walk);
            Assert.Equal(_on ? Color.white : Color.red, _run.defaultColor);
        }
    }

    [Fact]
    public void LockPickingSwitchesTheCameraMask()
    {
        Playing();
        Do("Gamemanager.OnPickLocking");
        // Lock picking renders only layer 8; completing it renders every layer but 8.
        Assert.Equal(1 << 8, Get<Camera>().cullingMask);
        Do("Gamemanager.OnPickLockingComplete");
        Assert.Equal(~(1 << 8), Get<Camera>().cullingMask);
    }

    [Fact]
    public void EnemiesKilledLabelShowsTheCount()
    {
        Playing();
        // The label shows the argument text as given.
        Do("Gamemanager.setEnemyKillCountText 2/5");
        Assert.Equal("2/5", Label("Enemies Killed"));
    }
}
