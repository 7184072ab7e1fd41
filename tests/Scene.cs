/*
 * Base for the test classes: it resets shared game state in its constructor and wraps the scene
 * host's load, find and command calls in short helpers.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from fresh preferences and reads what the scripts and stand-ins print.</summary>
public abstract class Scene
{
    /// <summary>
    /// Collects everything written to the console, which Said hands back.
    /// </summary>
    readonly StringWriter _output = new StringWriter();

    protected Scene()
    {
        // xUnit builds a new instance for each test, so this reset runs before every test.
        // Parallel runs are turned off because preferences, the time scale, the console and the
        // static flag are shared by all tests.
        PlayerPrefs.DeleteAll();
        Gamemanager._nextLevel = false;
        Time.timeScale = 1;
        Console.SetOut(_output);
    }

    /// <summary>What was printed since the last call.</summary>
    protected string Said()
    {
        string _text = _output.ToString();
        _output.GetStringBuilder().Clear();
        return _text;
    }

    /// <summary>
    /// Runs the commands one after another, in the given order, through the host.
    /// </summary>
    protected static void Do(params string[] _commands) => Array.ForEach(_commands, Host.Do);
    protected static GameObject Find(string _name) => Host.Find(_name);
    protected static T Get<T>() where T : Component => Host.Get<T>();
    protected static string Label(string _name) => Find(_name).GetComponent<UILabel>().text;
    /// <summary>
    /// Uses activeInHierarchy, so an object under a hidden parent counts as hidden; tests use
    /// activeSelf where only the object's own flag matters.
    /// </summary>
    protected static bool Shown(string _name) => Find(_name).activeInHierarchy;

    /// <summary>
    /// Scene 2 is gameplay and reads the level index from preferences. Dismissing the objective
    /// dialog starts time before the player's StateManager is returned.
    /// </summary>
    protected static StateManager Playing(int _level = 0)
    {
        PlayerPrefs.SetInt("Level", _level);
        Host.Load(2);
        Do("Gamemanager.OnObjectiveOK");
        return Get<StateManager>();
    }
}
