// Stand-in for NGUI, the game's interface plug-in: widgets hold their text, sprite name, colour and
// texture, and buttons run their click delegates. Nothing is drawn; the player prints what they hold.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    // A click takes only on a button that is shown and whose collider, if it has one, is on.
    public bool isEnabled {
        get {
            BoxCollider box = GetComponent<BoxCollider>();
            return gameObject.activeInHierarchy && (box == null || box.enabled);
        }
    }

    public void OnClick() {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class EventDelegate
{
    public delegate void Callback();
    Callback callback;

    public EventDelegate(Callback call) { callback = call; }

    // As a scene wires a button: a target and the name of its method, at any access level.
    public EventDelegate(MonoBehaviour target, string methodName) {
        callback = (Callback)Engine.Find(target.GetType(), methodName).CreateDelegate(typeof(Callback), target);
    }

    public static void Add(List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate(callback)); }

    public static void Execute(List<EventDelegate> list) {
        foreach (EventDelegate d in list.ToArray()) d.callback();
    }
}

public static class UICamera
{
    public static bool isOverUI;
}
