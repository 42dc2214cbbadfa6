/*
 * Drives the game from text commands. Run splits a line into words and dispatches to EngineLoop
 * waits, taps and drags delivered through UICamera.Notify, text typed into a UIInput, key presses,
 * or a text dump of the screen. Objects are named by slash-separated paths that Walk builds over
 * active objects, with UI Root's own name left out and repeated sibling names numbered. Show
 * prints those same paths, so whatever it lists can be fed back to tap or drag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

// 玩家的命令：wait / tap / type / drag / key / show / quit
public class Commands
{
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>Runs one command line; false once the program is to end.</summary>
    public bool Run(string line)
    {
        // Splits on single spaces and drops empty pieces, so extra spaces are harmless; a blank
        // line or one starting with # does nothing and keeps the loop going.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        try
        {
            switch (words[0])
            {
                case "wait": EngineLoop.Run(Number(words[1])); break;
                case "tap": Tap(Find(words[1])); break;
                // The text is every word after the path joined by one space, so runs of spaces
                // collapse to one; if no UIInput is found under the object, setting value throws
                // NullReferenceException, which the catch below reports.
                case "type": Find(words[1]).GetComponentInChildren<UIInput>().value = string.Join(" ", words.Skip(2)); break;
                case "drag": Drag(Find(words[1]), new Vector2(Number(words[2]), Number(words[3]))); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); EngineLoop.Frame(); break;
                case "show": Show(); break;
                case "quit": return false;
                default: output.WriteLine("? unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException || e is NullReferenceException)
        {
            // Only these exception types become a "?" line and let reading go on: a missing
            // argument gives IndexOutOfRangeException, a bad number FormatException, and an
            // unknown key name or a path with nothing active ArgumentException. Any other
            // exception leaves Run.
            output.WriteLine("? " + line.Trim() + ": " + e.Message);
        }
        output.Flush();
        // Even a successful command returns false once PaySDK.Payment.Exited is true, which ends
        // Program's read loop.
        return !PaySDK.Payment.Exited;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// An object with no collider counts as tappable; a disabled Collider or Collider2D on it makes
    /// it untappable.
    /// </summary>
    static bool Tappable(GameObject go)
    {
        Collider collider = go.GetComponent<Collider>();
        Collider2D collider2D = go.GetComponent<Collider2D>();
        return (collider == null || collider.enabled) && (collider2D == null || collider2D.enabled);
    }

    void Tap(GameObject go)
    {
        if (!Tappable(go)) { output.WriteLine("? " + go.name + " can't be tapped now"); return; }
        UICamera.lastEventPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
        EngineLoop.Frame();
    }

    static void Drag(GameObject go, Vector2 delta)
    {
        Vector2 from = new Vector2(Screen.width / 2f, Screen.height / 2f);
        UICamera.lastEventPosition = from;
        Input.SetTouch(TouchPhase.Began, from, Vector2.zero);
        Input.SetTouch(TouchPhase.Moved, from + delta, delta);
        Input.SetTouch(TouchPhase.Ended, from + delta, Vector2.zero);
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnDragStart", null);
        UICamera.lastEventPosition = from + delta;
        UICamera.Notify(go, "OnDrag", delta);
        UICamera.Notify(go, "OnDragEnd", null);
        UICamera.Notify(go, "OnPress", false);
        for (int i = 0; i < 3; i++) EngineLoop.Frame();
    }

    /// <summary>The active object at PATH: names from UI Root down (or from a scene root), or a unique end of such a path.</summary>
    public static GameObject Find(string path)
    {
        // A key matches when it equals the path or ends with "/" plus the path, so "OK" matches
        // "Dialog/OK" but not "Dialog/NotOK". With several matches an exact key is preferred;
        // failing that, the first in walk order is returned, e.g. "OK" with "Dialog/OK" and
        // "Shop/OK" gives Dialog/OK.
        var found = Active().Where(p => p.Key == path || p.Key.EndsWith("/" + path)).ToList();
        if (found.Count > 1) found = found.Where(p => p.Key == path).DefaultIfEmpty(found[0]).ToList();
        if (found.Count == 0) throw new ArgumentException("nothing active at " + path);
        return found[0].Value;
    }

    static IEnumerable<KeyValuePair<string, GameObject>> Active()
    {
        GameObject uiRoot = GameObject.Find("UI Root");
        // Only roots that are active themselves are walked, UI Root first; its children get
        // unprefixed paths such as "Shop/Buy", while other roots keep their name, as in
        // "Player/P0".
        foreach (GameObject root in EngineLoop.Roots.Where(g => g.activeSelf).OrderBy(g => g == uiRoot ? 0 : 1))
            foreach (var p in Walk(root.transform, root == uiRoot ? "" : root.name)) yield return p;
    }

    // 同名的兄弟对象按顺序记作 Name、Name#2、Name#3……
    static IEnumerable<KeyValuePair<string, GameObject>> Walk(Transform t, string path)
    {
        if (path != "") yield return new KeyValuePair<string, GameObject>(path, t.gameObject);
        var seen = new Dictionary<string, int>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (!c.gameObject.activeSelf) continue;
            // Counting is per parent and over active children only: children A, an inactive A,
            // then A are named "A" and "A#2".
            seen[c.name] = seen.TryGetValue(c.name, out int n) ? n + 1 : 1;
            string name = seen[c.name] > 1 ? c.name + "#" + seen[c.name] : c.name;
            foreach (var p in Walk(c, path == "" ? name : path + "/" + name)) yield return p;
        }
    }

    /// <summary>What a person would see: each active screen under UI Root with its labels, sprites and buttons; in a run, the run.</summary>
    public void Show()
    {
        GameObject uiRoot = GameObject.Find("UI Root");
        if (uiRoot == null) { output.WriteLine("(no UI)"); return; }
        for (int i = 0; i < uiRoot.transform.childCount; i++)
        {
            Transform screen = uiRoot.transform.GetChild(i);
            if (!screen.gameObject.activeSelf || screen.GetComponent<UICamera>() != null) continue;
            output.WriteLine("[" + screen.name + "]");
            foreach (var p in Walk(screen, screen.name)) ShowWidgets(p.Key.Substring(screen.name.Length).TrimStart('/'), p.Value);
        }
        GameObject models = GameObject.Find("RoleModPa");
        if (models != null)
            foreach (Transform model in models.transform)
            {
                Animation anim = model.GetComponentInChildren<Animation>();
                AnimationClip playing = anim == null ? null : anim.clips.FirstOrDefault(c => anim.IsPlaying(c.name));
                if (model.gameObject.activeSelf) output.WriteLine("[RoleModPa] " + model.name + (playing != null ? " (" + playing.name + ")" : ""));
            }
        RunView.Show(output);
    }

    void ShowWidgets(string path, GameObject go)
    {
        string name = path == "" ? go.name : path;
        foreach (UILabel label in go.GetComponents<UILabel>())
            if (label.enabled && !string.IsNullOrEmpty(label.text)) output.WriteLine("  " + name + ": \"" + label.text.Replace("\n", "\\n") + "\"");
        foreach (UISprite sprite in go.GetComponents<UISprite>())
            if (sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
                output.WriteLine("  " + name + ": <" + sprite.spriteName + (sprite.fillAmount < 1f ? " " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + ">");
        UIEventTrigger trigger = go.GetComponent<UIEventTrigger>();
        UIButton button = go.GetComponent<UIButton>();
        UIEventListener listener = go.GetComponent<UIEventListener>();
        // The [tap] and [drag] marks need a tappable object with some click or drag handler
        // attached; labels and sprites above print regardless.
        if (!Tappable(go)) return;
        if ((trigger != null && trigger.enabled && trigger.onClick.Count > 0) || (button != null && button.isEnabled && button.onClick.Count > 0)
            || (listener != null && listener.onClick != null))
            output.WriteLine("  " + name + " [tap]");
        if (trigger != null && trigger.enabled && (trigger.onDrag.Count > 0 || trigger.onDragStart.Count > 0) || (listener != null && listener.onDrag != null))
            output.WriteLine("  " + name + " [drag]");
    }
}
