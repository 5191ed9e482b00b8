// The start: builds the scene, shows the start panel, then takes a player's typed commands, one a
// line, and runs a frame after each (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static class Player
{
    public const float Step = 1f / 60;

    /// <summary>
    /// Runs one frame before the first "show", so the opening listing reflects the built scene
    /// after one step; the loop ends on "quit" or when input runs out, since ReadLine then gives
    /// null.
    /// </summary>
    public static void Main() {
        Scene.Build();
        Engine.Frame(Step);
        Run("show");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) {
            Run(line);
        }
    }

    public static void Run(string line) {
        // With RemoveEmptyEntries, a blank or spaces-only line yields no words, FirstOrDefault
        // gives null, and the null case returns without running a frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing argument, a number that won't parse, an unknown key name or a failed Find
        // throws; the catch prints the message, and the frame at the end still runs.
        try {
            switch (words.FirstOrDefault()) {
                case null: return;
                case "click": Click(words[1]); break;
                case "tap": Engine.Tap(Number(words[1]), Number(words[2])); break;
                case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
                case "wait":
                    // The loop starts at 1, so it runs one frame fewer than seconds times 60, and
                    // the frame after the switch makes up the count: "wait 2" gives 119 frames
                    // here plus 1, which is 120.
                    for (int i = 1; i < Number(words[1]) * 60; i++) Engine.Frame(Step);
                    break;
                // A menu item's name may hold spaces, so every word after the path is joined back
                // with single spaces.
                case "menu": Menu(Find(words[1]), string.Join(" ", words.Skip(2))); break;
                case "set": Set(Find(words[1]), words[2], words[3]); break;
                case "show": Show(); break;
                // Returns before the trailing frame; Main's loop sees the flag and stops reading.
                case "quit": Engine.quit = true; return;
                // An unknown command prints this usage line and runs no frame.
                default: Console.WriteLine("commands: click PATH, tap X Y, key NAME, wait S, menu PATH ITEM, set PATH FIELD VALUE, show, quit"); return;
            }
        } catch (Exception e) {
            Console.WriteLine(e.Message);
        }
        // Every command that reaches this line advances the game by one frame, including one whose
        // action threw.
        Engine.Frame(Step);
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // PATH: object names joined by /, each a name that stands, in order, above the last; where
    // several objects fit, the one nearest the root.
    public static GameObject Find(string path) {
        string[] names = path.Split('/');
        // The last name must be the object's own. Walking up through its parents, each ancestor
        // that matches the next name from the end uses that name up, and other ancestors are
        // skipped. So "BattlePanel/pauseBut" matches a pauseBut with a BattlePanel anywhere above
        // it, and i < 0 means every name was found in order.
        var found = Engine.Objects.Where(o => {
            if (o.name != names[^1]) return false;
            int i = names.Length - 2;
            for (Transform t = o.transform.parent; t != null && i >= 0; t = t.parent) {
                if (t.gameObject.name == names[i]) i--;
            }
            return i < 0;
        }).GroupBy(o => PathOf(o.transform).Length).OrderBy(g => g.Key).FirstOrDefault()?.ToList() ?? new List<GameObject>();
        // Zero or several matches throw, and Run prints the message.
        if (found.Count != 1) throw new ArgumentException(found.Count == 0 ? "no object " + path : path + " names " + found.Count + " objects");
        return found[0];
    }

    static void Click(string path) {
        GameObject go = Find(path);
        // Checks run in order: no UIButton, then hidden in the hierarchy, then disabled. OnClick
        // is called only when all three pass.
        UIButton but = go.GetComponent<UIButton>();
        if (but == null) Console.WriteLine(path + " is no button");
        else if (!go.activeInHierarchy) Console.WriteLine(path + " is hidden");
        else if (!but.isEnabled) Console.WriteLine(path + " is off");
        else but.OnClick();
    }

    // A [ContextMenu] item, as the editor runs it.
    static void Menu(GameObject go, string item) {
        // Looks at every MonoBehaviour on the object and at its public and private instance
        // methods. The first method whose ContextMenu text equals the item is invoked with no
        // arguments, and the search stops.
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>()) {
            foreach (MethodInfo m in b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                if (m.GetCustomAttribute<ContextMenu>()?.menuItem == item) {
                    m.Invoke(b, null);
                    return;
                }
            }
        }
        Console.WriteLine("no menu item " + item);
    }

    // A public field, as the inspector sets it.
    static void Set(GameObject go, string name, string value) {
        foreach (Component c in go.GetComponents<Component>()) {
            // GetField with no flags finds only public fields. The first component that declares
            // the name gets the value; Convert.ChangeType throws InvalidCastException for types
            // such as enums or Vector3, and Run prints it.
            FieldInfo f = c.GetType().GetField(name);
            if (f != null) {
                f.SetValue(c, Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
                return;
            }
        }
        Console.WriteLine("no field " + name);
    }

    static string PathOf(Transform t) {
        // Both a parentless object and the UI root end the path, so a widget reads
        // "BattlePanel/pauseBut" without "UI Root", and a root object is just its name.
        return t.parent == null || t.parent == Scene.ui ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
    }

    // Widgets as a player reads them; world objects of one name on one line, with their positions.
    static void Show() {
        // Only objects active in the hierarchy are listed, and the UI root itself is left out.
        var shown = Engine.Objects.Where(o => o.activeInHierarchy && o.transform != Scene.ui).ToList();
        // Widgets print first. An object with both a label and a sprite, such as a labelled
        // button, prints two lines.
        foreach (GameObject o in shown.Where(o => IsUi(o.transform))) {
            UILabel label = o.GetComponent<UILabel>();
            UISprite sprite = o.GetComponent<UISprite>();
            if (label != null) Console.WriteLine(PathOf(o.transform) + ": " + label.text);
            if (sprite != null) Console.WriteLine(PathOf(o.transform) + ": [" + sprite.spriteName + "]");
        }
        // Copies sharing one path, such as spawned monsters, collapse to one line with a count and
        // every position.
        foreach (var group in shown.Where(o => !IsUi(o.transform)).GroupBy(o => PathOf(o.transform))) {
            Console.WriteLine(group.Key + (group.Count() > 1 ? " ×" + group.Count() : "") + " " + string.Join(" ", group.Select(o => o.transform.position)));
        }
        // Scene adds BlurOptimized to the camera, disabled, so this line reads "blur off" until
        // game code turns it on.
        Console.WriteLine("blur " + (Camera.main.GetComponent<BlurOptimized>().enabled ? "on" : "off") + ", timeScale " + Time.timeScale);
    }

    static bool IsUi(Transform t) {
        // True when any ancestor is Scene.ui; the root's direct children and everything below them
        // count as interface.
        return t.parent != null && (t.parent == Scene.ui || IsUi(t.parent));
    }
}
