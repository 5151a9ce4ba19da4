// What a player does, as the host feeds it to the engine stand-in: frames of 1/60 s, touches on the
// screen and keys. The example's commands and the tests both go through here.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Commands
{
    const float frame = 1f / 60f;

    // Registers the scenes, opens the prefs file (none: they stay in memory) and shows the first
    // scene's frame.
    public static void Start(string prefsFile)
    {
        Scenes.Register();
        if (prefsFile != null) PlayerPrefs.Open(prefsFile);
        Host.LoadFirstScene("loader");
        Host.Step(frame);
    }

    public static void Wait(float seconds)
    {
        Host.Run(seconds);
    }

    // Touches the active object through the interface camera and lifts the finger a frame later; a
    // frame after that, what it opened has started. As Unity does for the mouse, the collider under
    // the finger also gets OnMouseDown.
    public static bool Tap(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null || TouchManager.instance == null) return false;
        Camera camera = TouchManager.instance.GetInterfaceCamera();
        BoxCollider box = target.GetComponent<BoxCollider>();
        Vector3 point = camera.WorldToScreenPoint(box != null ? target.transform.TransformPoint(box.center) : target.transform.position);
        RaycastHit hit;
        if (Physics.Raycast(camera.ScreenPointToRay(point), out hit, 300, ~0)) hit.collider.gameObject.SendMessage("OnMouseDown");
        Host.touches.Add(new Touch { fingerId = 0, position = point });
        Host.Step(frame);
        Host.touches.Clear();
        Host.Step(frame);
        Host.Step(frame);
        return true;
    }

    // x and y are fractions of the screen's width and height.
    public static void Hold(float x, float y, float seconds)
    {
        Drag(x, y, x, y, seconds);
    }

    public static void Drag(float x1, float y1, float x2, float y2, float seconds)
    {
        int frames = Math.Max(1, Mathf.RoundToInt(seconds * 60f));
        for (int i = 0; i <= frames && !Host.quit; i++)
        {
            float t = (float)i / frames;
            Host.touches.Clear();
            Host.touches.Add(new Touch { fingerId = 0, position = new Vector2((x1 + (x2 - x1) * t) * Screen.width, (y1 + (y2 - y1) * t) * Screen.height) });
            Host.Step(frame);
        }
        Host.touches.Clear();
        Host.Step(frame);
    }

    public static void Key(KeyCode key)
    {
        Host.PressKey(key);
        Host.Step(frame);
        Host.Step(frame);
    }

    public static void Net(bool on)
    {
        Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        Host.Step(frame);
    }

    public static void Rate(string answer)
    {
        RatingAndroid.Answer(answer);
        Host.Step(frame);
    }

    // The scene, fog and cursor, then every active object by depth with its text, a colour that is not
    // white, the screen point of a button (fractions of width and height) and a scale that is not 1.
    public static List<string> Show()
    {
        List<string> lines = new List<string>();
        lines.Add("scene " + Application.loadedLevelName);
        lines.Add(string.Format(CultureInfo.InvariantCulture, "fog {0} from {1} to {2}", RenderSettings.fogColor, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance));
        lines.Add("cursor " + (Screen.showCursor ? "shown" : "hidden") + (Screen.lockCursor ? " locked" : " free"));
        List<string> objects = new List<string>();
        foreach (GameObject root in Host.Roots()) Describe(root, 0, objects);
        // Objects alike in a row, such as missiles, make one line.
        for (int i = 0, same = 1; i < objects.Count; i++, same++)
        {
            if (i + 1 < objects.Count && objects[i + 1] == objects[i]) continue;
            lines.Add(same > 1 ? objects[i] + " x " + same : objects[i]);
            same = 0;
        }
        return lines;
    }

    static void Describe(GameObject go, int depth, List<string> lines)
    {
        if (!go.activeSelf) return;
        string line = new string(' ', depth * 2) + go.name;
        TextMesh text = go.GetComponent<TextMesh>();
        if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null && !renderer.material.color.Equals(Color.white)) line += " " + renderer.material.color;
        if (go.GetComponent<BoxCollider>() != null && TouchManager.instance != null && go.layer == TouchManager.instance.gameObject.layer)
        {
            Vector3 point = TouchManager.instance.GetInterfaceCamera().WorldToScreenPoint(go.transform.position);
            line += string.Format(CultureInfo.InvariantCulture, " @ {0:F2} {1:F2}", point.x / Screen.width, point.y / Screen.height);
        }
        if (Math.Abs(go.transform.localScale.x - 1f) > 0.001f) line += string.Format(CultureInfo.InvariantCulture, " x-scale {0:F2}", go.transform.localScale.x);
        lines.Add(line);
        foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, lines);
    }
}
