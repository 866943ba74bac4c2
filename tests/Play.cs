using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Loads the example's scene afresh and drives it with the example's own commands.
static class Play
{
    public static void Start(params (string key, int value)[] saved) => Start(null, saved);

    // onlyMap: the map chunk that MapManager spawns every time, instead of a random one.
    public static void Start(string onlyMap, params (string key, int value)[] saved)
    {
        PlayerPrefs.DeleteAll();
        foreach ((string key, int value) in saved) PlayerPrefs.SetInt(key, value);
        Load(onlyMap);
    }

    // Starts the game again, keeping the saved data.
    public static void Load(string onlyMap = null)
    {
        Random.InitState(1);
        typeof(GameManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Scene.Load();
        if (onlyMap != null) Camera.GetComponent<MapManager>().mapPrefabs = new[] { Resources.Load<GameObject>("Prefabs/Map/" + onlyMap) };
        EngineLoop.Frame();
        EngineLoop.Frame();
    }

    public static string Run(params string[] commands)
    {
        string printed = "";
        foreach (string command in commands) printed += Program.Run(command);
        return printed;
    }

    public static int Count(string name) => EngineLoop.Live().FindAll(o => o.name == name).Count;

    // Waits for the fight's arrow and answers it with the matching key, or with a wrong one.
    public static void Answer(bool right)
    {
        for (int i = 0; i < 300 && !Shown("tipArrow"); i++) EngineLoop.Frame();
        string[] keys = { "W", "A", "S", "D" };
        int matching = System.Array.IndexOf(new[] { 0f, 90f, 180f, -90f }, GameObject.Find("tipArrow").transform.localRotation.eulerAngles.z);
        Run("key " + keys[right ? matching : (matching + 1) % 4]);
    }

    public static GameObject Camera => GameObject.Find("MainCamera");
    public static PlayerController Player => GameObject.Find("Player").GetComponent<PlayerController>();
    public static Vector2 Velocity => Player.playerRd2D.velocity;
    public static GameManager Game => GameManager.GetInstance();
    public static bool Shown(string name) => GameObject.Find(name) != null;
    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    public static bool Lit(string mark) => GameObject.Find(mark).transform.GetChild(0).gameObject.activeSelf;
}
