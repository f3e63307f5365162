// The start's UI and input commands: what a player's finger, keys and eyes do (see DESIGN.md "The start").
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs one text command per call: the first word picks the action and the remaining words are its
/// arguments. Each action drives the game through EngineHost or NGUI messages, then runs frames so
/// the result shows.
/// </summary>
public static class UiCommands
{
    /// <summary>
    /// The least number of arguments after the command word; more are allowed. Run rejects a
    /// command when words.Length &lt;= count, so drag Panel 5 (three words, count 3) fails, while
    /// drag Panel 5 0 passes.
    /// </summary>
    private static readonly Dictionary<string, int> ArgCounts = new Dictionary<string, int>
    {
        { "click", 1 }, { "press", 2 }, { "drag", 3 }, { "gui", 1 }, { "key", 1 }, { "hold", 2 }, { "mouse", 2 },
        { "axis", 3 }, { "touch", 3 }, { "slider", 2 }, { "check", 2 }, { "select", 2 }, { "type", 2 }, { "screen", 0 },
        { "scene", 0 },
    };

    /// <summary>
    /// Returns false only for an unknown command or for arguments that do not parse. A missing
    /// target still returns true, after Find has printed why it was not found.
    /// </summary>
    public static bool Run(string[] words)
    {
        int count;
        if (words.Length == 0 || !ArgCounts.TryGetValue(words[0], out count) || words.Length <= count)
        {
            return false;
        }
        KeyCode key;
        int n, b;
        float v, x, y;
        // Everything from the third word on, rejoined with single spaces, is the item or text for
        // select and type. For example, type NameInput new profile sets the text to new profile.
        string rest = words.Length > 2 ? string.Join(" ", words, 2, words.Length - 2) : "";
        switch (words[0])
        {
            case "click":
            case "press":
                // The optional third word means different things. For click it picks the nth
                // match; for press it is the number of frames held, and the target is the first
                // match. So press Back 5 sends OnPress true, runs 5 frames, then sends the release
                // and OnClick. click Close 2 uses the second Close and holds it for no frames.
                n = 1;
                if (words.Length > 2 && !int.TryParse(words[2], out n))
                {
                    return false;
                }
                GameObject go = Find<Transform>(words[1], words[0] == "click" ? n : 1);
                if (go != null)
                {
                    // A press is held down for N frames before it lifts.
                    go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    EngineHost.RunFrames(words[0] == "press" ? n : 0);
                    go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    // One frame after the click lets its handlers run before the next command.
                    EngineHost.RunFrames(1);
                }
                return true;
            case "drag":
                // Both amounts must parse as invariant-culture floats; the dragged object is
                // always the first match.
                if (!Num(words[2], out x) || !Num(words[3], out y))
                {
                    return false;
                }
                go = Find<Transform>(words[1], 1);
                if (go != null)
                {
                    // As NGUI's camera: the press, the drag by the amount, the release (no click).
                    go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    go.SendMessage("OnDrag", new Vector2(x, y), SendMessageOptions.DontRequireReceiver);
                    go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    EngineHost.RunFrames(1);
                }
                return true;
            case "gui":
                // Pressed holds the whole rest of the line as the control's text. If it is still
                // set after a frame, no drawn control took it, so it is reported and cleared
                // rather than left in place for later frames.
                GUILayout.Pressed = string.Join(" ", words, 1, words.Length - 1);
                EngineHost.RunFrames(1);
                if (GUILayout.Pressed != null)
                {
                    Console.WriteLine("no such control: " + GUILayout.Pressed);
                    GUILayout.Pressed = null;
                }
                // The next pass draws what the press changed.
                EngineHost.RunFrames(1);
                return true;
            case "key":
            case "hold":
                // key holds for one frame; hold reads its frame count from the third word. Key
                // names match KeyCode without regard to case, so key escape finds KeyCode.Escape.
                n = 1;
                if (!Enum.TryParse(words[1], true, out key) || (words[0] == "hold" && !int.TryParse(words[2], out n)))
                {
                    return false;
                }
                EngineHost.SetKey(key, true);
                EngineHost.RunFrames(n);
                // No frame runs after the release here.
                EngineHost.SetKey(key, false);
                return true;
            case "mouse":
                // mouse takes a button number and a frame count: mouse 0 3 holds button 0 for
                // three frames.
                if (!int.TryParse(words[1], out b) || !int.TryParse(words[2], out n))
                {
                    return false;
                }
                EngineHost.SetMouseButton(b, true);
                EngineHost.RunFrames(n);
                EngineHost.SetMouseButton(b, false);
                return true;
            case "axis":
                if (!Num(words[2], out v) || !int.TryParse(words[3], out n))
                {
                    return false;
                }
                // The axis is set to v for n frames and then set back to 0.
                EngineHost.SetAxis(words[1], v);
                EngineHost.RunFrames(n);
                EngineHost.SetAxis(words[1], 0f);
                return true;
            case "touch":
                if (!Num(words[1], out x) || !Num(words[2], out y) || !int.TryParse(words[3], out n))
                {
                    return false;
                }
                Touch(new Vector2(x, y), n);
                return true;
            case "slider":
                if (!Num(words[2], out v))
                {
                    return false;
                }
                UISlider slider = Control<UISlider>(words[1]);
                if (slider != null)
                {
                    // The value goes straight to sliderValue without a range check here, and then
                    // one frame runs.
                    slider.sliderValue = v;
                    EngineHost.RunFrames(1);
                }
                return true;
            case "check":
                // Only the lowercase words on and off are accepted.
                if (words[2] != "on" && words[2] != "off")
                {
                    return false;
                }
                UICheckbox box = Control<UICheckbox>(words[1]);
                if (box != null)
                {
                    box.isChecked = words[2] == "on";
                    EngineHost.RunFrames(1);
                }
                return true;
            case "select":
                UIPopupList list = Control<UIPopupList>(words[1]);
                // The item must match one of list.items exactly. An unknown item is printed and
                // the selection stays as it was.
                if (list != null && !list.items.Contains(rest))
                {
                    Console.WriteLine("no such item: " + rest);
                }
                else if (list != null)
                {
                    list.selection = rest;
                    EngineHost.RunFrames(1);
                }
                return true;
            case "type":
                UIInput input = Control<UIInput>(words[1]);
                if (input != null)
                {
                    input.text = rest;
                    EngineHost.RunFrames(1);
                }
                return true;
            case "screen":
                // Prints every active root's UI tree, then each line the GUILayout class recorded
                // as drawn.
                foreach (Transform t in Roots())
                {
                    PrintUi(t);
                }
                foreach (string line in GUILayout.Drawn)
                {
                    Console.WriteLine("gui  " + line);
                }
                return true;
            default:
                // The default case is reached only by scene, since Run has already rejected any
                // other word. It prints root objects that have no UIWidget below them, inactive
                // ones included, then the main camera and every playing audio source.
                foreach (Transform t in Roots())
                {
                    if (t.GetComponentsInChildren<UIWidget>(true).Length == 0)
                    {
                        Console.WriteLine(t.name + " " + t.position);
                    }
                }
                if (Camera.main != null)
                {
                    Console.WriteLine("main camera " + PathOf(Camera.main.transform) + " " + Camera.main.transform.position.ToString("F2"));
                }
                foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
                {
                    if (source.isPlaying)
                    {
                        Console.WriteLine(PathOf(source.transform) + "  plays " + (source.clip != null ? source.clip.name : "nothing")
                            + " at volume " + source.volume.ToString("0.00", CultureInfo.InvariantCulture));
                    }
                }
                return true;
        }
    }

    private static bool Num(string s, out float v)
    {
        // Numbers are read with the invariant culture, so 1.5 parses and 1,5 does not; a sign and
        // an exponent are allowed.
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    }

    // Began on the first frame, Stationary after it, then one more frame with Ended.
    private static void Touch(Vector2 pos, int frames)
    {
        // The loop runs frames + 1 times. For frames = 2 the phases are Began, Stationary, Ended;
        // for frames = 0 only Ended is sent.
        for (int i = 0; i <= frames; i++)
        {
            TouchPhase phase = i == frames ? TouchPhase.Ended : i == 0 ? TouchPhase.Began : TouchPhase.Stationary;
            EngineHost.SetTouches(new Touch { position = pos, phase = phase, tapCount = 1, deltaTime = Time.deltaTime });
            EngineHost.RunFrames(1);
        }
        // After the last frame, the touches are set to none.
        EngineHost.SetTouches();
    }

    private static string PathOf(Transform t)
    {
        // Builds the slash-separated path from the root down, such as NewsDialog/Close.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    private static List<Transform> Roots()
    {
        List<Transform> roots = new List<Transform>();
        // FindObjectsOfType returns only active objects, so inactive roots are left out.
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            if (t.parent == null)
            {
                roots.Add(t);
            }
        }
        return roots;
    }

    // The Nth active object whose path is PATH or ends with "/PATH" and that has a T; as with
    // NGUI's raycast, a disabled collider takes no touch.
    private static GameObject Find<T>(string path, int nth = 1) where T : Component
    {
        // Every match that has a T counts toward nth, even one whose collider is disabled. If the
        // nth match is blocked, nth drops below zero, so no later object can match and the loop
        // ends with not clickable. Matching on /PATH lets Close find NewsDialog/Close but not a
        // path ending in BtnClose. Matches are counted in the order FindObjectsOfType returns
        // them.
        bool blocked = false;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            string p = PathOf(t);
            if ((p == path || p.EndsWith("/" + path)) && t.GetComponent<T>() != null && --nth == 0)
            {
                // An object with no collider counts as clickable.
                if (t.collider == null || t.collider.enabled)
                {
                    return t.gameObject;
                }
                blocked = true;
            }
        }
        Console.WriteLine((blocked ? "not clickable: " : "no such object: ") + path);
        return null;
    }

    private static T Control<T>(string path) where T : Component
    {
        // Find returns only objects that have a T, so the GetComponent below finds one.
        GameObject go = Find<T>(path);
        return go != null ? go.GetComponent<T>() : null;
    }

    // A texture widget: how many pixels of its material's texture are drawn (not clear).
    private static string TextureText(UITexture widget)
    {
        Texture2D texture = widget.material != null ? widget.material.mainTexture as Texture2D : null;
        if (texture == null)
        {
            return "(texture)";
        }
        int drawn = 0;
        foreach (Color32 pixel in texture.GetPixels32())
        {
            // A pixel counts as drawn when its alpha is above zero. A 4x4 texture with 6 such
            // pixels shows (texture 4x4, 6 pixels drawn).
            drawn += pixel.a > 0 ? 1 : 0;
        }
        return "(texture " + texture.width + "x" + texture.height + ", " + drawn + " pixels drawn)";
    }

    private static void PrintUi(Transform t)
    {
        string path = PathOf(t);
        foreach (Component c in t.GetComponents<Component>())
        {
            // Each component gets one text, chosen by the first type that matches. UIFilledSprite
            // is tested before UISprite because it is also cast as a UISprite, so the reverse
            // order would hide its fill. Label newlines are written as a backslash and n, so each
            // component stays on one line.
            string shown = c is UILabel ? "\"" + (((UILabel)c).text ?? "").Replace("\n", "\\n") + "\""
                : c is UIFilledSprite ? "[" + ((UISprite)c).spriteName + "] fill " + ((UIFilledSprite)c).fillAmount.ToString("0.00", CultureInfo.InvariantCulture)
                : c is UISprite ? "[" + ((UISprite)c).spriteName + "]"
                : c is UITexture ? TextureText((UITexture)c)
                : c is UISlider ? "slider " + ((UISlider)c).sliderValue.ToString("0.00", CultureInfo.InvariantCulture)
                : c is UICheckbox ? "checkbox " + (((UICheckbox)c).isChecked ? "on" : "off")
                : c is UIPopupList ? "popup \"" + ((UIPopupList)c).selection + "\""
                : c is UIInput ? "input \"" + ((UIInput)c).text + "\""
                : null;
            // Disabled behaviours are skipped, so the hidden template sprites built in MenuUi do
            // not print.
            if (shown != null && (!(c is Behaviour) || ((Behaviour)c).enabled))
            {
                // A tint shows after the widget, where it is not white.
                Color tint = c is UIWidget ? ((UIWidget)c).color : Color.white;
                Console.WriteLine(path + "  " + shown + (tint != Color.white ? " tint " + tint : ""));
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            // Only active children are visited, so an inactive object hides its whole subtree.
            if (child.gameObject.activeSelf)
            {
                PrintUi(child);
            }
        }
    }
}
