using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Loads the example's scene afresh and drives it with the example's own commands.
static class Play
{
    public static void Start(params (string key, int value)[] saved)
    {
        typeof(GameManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        PlayerPrefs.DeleteAll();
        foreach ((string key, int value) in saved) PlayerPrefs.SetInt(key, value);
        Scene.Load();
        EngineLoop.Frame();
    }

    public static string Run(params string[] commands)
    {
        string printed = "";
        foreach (string command in commands) printed += Program.Run(command);
        return printed;
    }

    public static GameManager Game => GameManager.GetInstance();
    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    public static bool Lit(string mark) => GameObject.Find(mark).transform.GetChild(0).gameObject.activeSelf;
}
