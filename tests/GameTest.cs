/*
 * Base class of the test classes. xUnit builds a fresh instance for each case, so the constructor
 * resets the engine, points persistentDataPath at a new temp folder and clears the game's writable
 * static fields, and Dispose deletes that folder afterwards. Parallel runs are turned off because
 * the engine, time and data path are shared statics. The helpers drive Host with text commands and
 * read the results back from named objects and data files.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each case starts the game anew on a fresh data folder, with the game's statics cleared, and plays
/// it through the example's scene as a user would.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Const and readonly statics are skipped and keep their values; every other static field
        // in the game's assembly is set to null.
        foreach (Type type in typeof(UIManager).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, null);
    }

    public void Dispose() => Directory.Delete(Application.persistentDataPath, true);

    protected static void Play(params string[] commands)
    {
        foreach (string command in commands) Host.Do(command);
    }

    protected static bool Open(string screen) => Host.Find(screen + "(Clone)");

    /// <summary>
    /// Splits at the last slash: "Level_2/SubLevel_1/Background" finds Level_2/SubLevel_1, then
    /// reads the sprite name of its child Background.
    /// </summary>
    protected static string Sprite(string path)
    {
        int slash = path.LastIndexOf('/');
        return Host.Find(path[..slash]).transform.FindChild(path[(slash + 1)..]).GetComponent<UISprite>().spriteName;
    }

    protected static string DataFile(string name) => Path.Combine(Application.persistentDataPath, name);

    protected static string[] Rows(string table) => File.ReadAllLines(DataFile("bmob/" + table + ".txt"));

    /// <summary>
    /// Progress is written before launch; Escape then leaves the info screen and StartGame opens
    /// the level picker.
    /// </summary>
    protected static void StartAt(int passedLevel, int passedSubLevel, params string[] commands)
    {
        UserData.Instance.setPassedUserLevelAndSubLevelId(passedLevel, passedSubLevel);
        Host.Start();
        Play("key Escape", "click StartGame", "wait 0.5");
        Play(commands);
    }
}
