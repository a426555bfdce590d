using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for the scripts: registers the five scenes by build index, creates the
/// assets, loads scene 0 and turns typed commands into input and frames.
/// </summary>
public static class Game
{
    public static void Start()
    {
        EngineLoop.Reset();
        GameAssets.Create();
        SceneManager.RegisterBuilder(0, MenuScene.Build);
        SceneManager.RegisterBuilder(1, WorldScene.Build);
        SceneManager.RegisterBuilder(2, BattleScene.Build);
        SceneManager.RegisterBuilder(3, StatusScene.Build);
        SceneManager.RegisterBuilder(4, DialogueScene.Build);
        SceneManager.LoadScene(0);
        EngineLoop.Frame();
    }

    /// <summary>Runs one typed command: show, click [PARENT/]LABEL, key NAME, move DIRECTION, wait SECONDS or quit.</summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "show":
                Show();
                break;
            case "click":
                string[] path = argument.Split('/', 2);
                string label = path[path.Length - 1];
                Button button = EngineLoop.Objects().Select(go => go.GetComponent<Button>())
                    .FirstOrDefault(b => b != null && (Label(b) == label || b.name == label) && (path.Length == 1 || Within(b.transform, path[0])));
                if (button == null)
                {
                    Console.WriteLine("There is no button " + argument);
                    return;
                }
                Invoke(button.onClick.Invoke);
                EngineLoop.Run(0.1f);
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(argument, true));
                EngineLoop.Run(0.1f);
                break;
            case "move":
                Input.HoldAxis(argument == "left" || argument == "right" ? "Horizontal" : "Vertical", argument == "left" || argument == "down" ? -1f : 1f);
                EngineLoop.Run(0.5f);
                break;
            case "wait":
                EngineLoop.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("Commands: show, click [PARENT/]LABEL, key NAME, move left|right|up|down, wait SECONDS, quit");
                break;
        }
    }

    /// <summary>The scene, the player's cell and facing, every active Text and Button, and dimmed Images.</summary>
    private static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        foreach (GameObject go in EngineLoop.Objects())
        {
            if (go.CompareTag("Player"))
            {
                Console.WriteLine("Player: " + (Vector2)go.transform.position + " facing " + PlayerData.Instance.playerDirection);
            }
            Text text = go.GetComponent<Text>();
            if (text != null) Console.WriteLine(go.name + ": " + text.text);
            Button button = go.GetComponent<Button>();
            Image image = go.GetComponent<Image>();
            if (button != null) Console.WriteLine("[" + Label(button) + "]" + (image != null && image.color.g == 0f && image.color.b == 0f ? " (red)" : ""));
            else if (image != null && image.color.a < 1f) Console.WriteLine(go.name + ": dimmed");
        }
    }

    private static string Label(Button button)
    {
        Text text = button.transform.Cast<Transform>().Select(child => child.GetComponentInChildren<Text>()).FirstOrDefault(t => t != null);
        return text != null ? text.text : button.name;
    }

    /// <summary>Whether an ancestor has that name: click Basket/Mana Potion picks the one in the basket.</summary>
    private static bool Within(Transform transform, string ancestor)
    {
        for (Transform t = transform.parent; t != null; t = t.parent)
        {
            if (t.name == ancestor) return true;
        }
        return false;
    }

    private static void Invoke(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    public static GameObject Canvas()
    {
        return new GameObject("Canvas", typeof(RectTransform));
    }

    /// <summary>An inactive holder: prefabs under it are copied by Instantiate but never run.</summary>
    public static Transform Prefabs()
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        return holder.transform;
    }

    public static GameObject Panel(string name, Transform parent, bool active = true)
    {
        GameObject panel = new GameObject(name, typeof(RectTransform));
        panel.transform.SetParent(parent, false);
        panel.SetActive(active);
        return panel;
    }

    public static Text Label(string name, Transform parent, string value = "")
    {
        Text text = Panel(name, parent).AddComponent<Text>();
        text.text = value;
        return text;
    }

    /// <summary>A button labelled by its object name, wired as the scene file would wire it.</summary>
    public static Button Button(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = Panel(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>An inventory button prefab: child 0 name Text, child 1 amount Text; Button, Image, InventoryItem.</summary>
    public static GameObject ItemButtonPrefab(Transform prefabs)
    {
        GameObject prefab = Button("ItemButton", prefabs, null).gameObject;
        prefab.AddComponent<InventoryItem>();
        Label("ItemName", prefab.transform);
        Label("Amount", prefab.transform);
        return prefab;
    }

    /// <summary>A button prefab with a Text as child 0.</summary>
    public static GameObject TextButtonPrefab(string name, Transform prefabs)
    {
        GameObject prefab = Button(name, prefabs, null).gameObject;
        Label("Label", prefab.transform);
        return prefab;
    }

    /// <summary>Sets a serialized field as the scene file holds it, private ones included.</summary>
    public static void SetSerialized(object target, string field, object value)
    {
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }
}
