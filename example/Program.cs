// The host's part in Unity's place: loads the scene, then takes one command a line from standard
// input, runs frames and prints what the scene shows.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        string line;
        while ((line = Console.ReadLine()) != null) Console.Write(Run(line));
    }

    // Runs one command (then one frame, but for show and wait) and returns what it prints.
    public static string Run(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            switch (words[0])
            {
                case "": return "";
                case "show": return Show(arg);
                case "wait":
                    for (int i = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * 60); i > 0; i--) EngineLoop.Frame();
                    return "";
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(arg));
                    break;
                case "swipe":
                    Vector2 move = arg == "up" ? new Vector2(0, 100) : arg == "down" ? new Vector2(0, -100) : arg == "left" ? new Vector2(-100, 0) : new Vector2(100, 0);
                    Input.SetTouch(new Touch { phase = TouchPhase.Began });
                    EngineLoop.Frame();
                    Input.SetTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = move });
                    break;
                case "click":
                    GameObject found = GameObject.Find(arg);
                    Button button = found == null ? null : found.GetComponent<Button>();
                    if (button == null) return "no active button " + arg + "\n";
                    if (!button.enabled) return arg + " is off\n";
                    button.onClick.Invoke();
                    break;
                case "hit":
                case "leave":
                    GameObject player = GameObject.FindWithTag("Player"), target = Nearest(player, arg);
                    if (target == null) return "no active " + arg + "\n";
                    if (words[0] == "hit") Physics2D.Touch(player, target);
                    else Physics2D.Part(player, target);
                    break;
                default:
                    return "unknown command " + words[0] + "\n";
            }
        }
        catch (Exception e)
        {
            return e.Message + "\n";
        }
        EngineLoop.Frame();
        return "";
    }

    static GameObject Nearest(GameObject player, string name)
    {
        GameObject nearest = null;
        foreach (GameObject o in EngineLoop.Live())
            if ((o.name == name || o.name == name + "(Clone)") && (nearest == null || Distance(player, o) < Distance(player, nearest))) nearest = o;
        return nearest;
    }

    static float Distance(GameObject a, GameObject b) => Vector2.SqrMagnitude(a.transform.position - b.transform.position);

    static string Show(string name)
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2} fps {1:F1}", Time.time, GameSetting.GetFPS()));
        if (name != "")
        {
            GameObject found = GameObject.Find(name);
            if (found == null) return text + "no active " + name + "\n";
            Describe(found, 0, text);
        }
        else
        {
            foreach (GameObject o in EngineLoop.Live()) if (o.transform.parent == null) Describe(o, 0, text);
        }
        return text.ToString();
    }

    static void Describe(GameObject o, int depth, StringBuilder text)
    {
        text.Append(new string(' ', depth * 2)).Append(o.name).Append(' ').Append(o.transform.position);
        float z = o.transform.localRotation.eulerAngles.z;
        if (z != 0) text.Append(" rot ").Append(z.ToString("F0", CultureInfo.InvariantCulture));
        Text label = o.GetComponent<Text>();
        if (label != null) text.Append(" \"").Append(label.text).Append('"');
        Image image = o.GetComponent<Image>();
        if (image != null && image.sprite != null) text.Append(" sprite ").Append(image.sprite.name);
        SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
        if (sprite != null) text.Append(' ').Append(sprite.color);
        Button button = o.GetComponent<Button>();
        if (button != null && !button.enabled) text.Append(" off");
        AudioSource audio = o.GetComponent<AudioSource>();
        if (audio != null && audio.isPlaying) text.Append(" playing");
        text.AppendLine();
        foreach (Transform child in o.transform) if (child.gameObject.activeSelf) Describe(child.gameObject, depth + 1, text);
    }
}
