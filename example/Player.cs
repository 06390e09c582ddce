// The player's side of the start program: typed commands become touches, keys and contacts, and show and
// look print what is on screen.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Turns typed lines into input for the running game and prints what the game shows. Execute splits
/// a line into a command word and the rest. Some commands drive the game: they touch buttons
/// through their ObserverCollider, press Escape, send trigger or collision messages between the
/// player's truck and a named object, or run the engine for some seconds. Others only read it: Show
/// walks the objects that ObserverCollider.Visible accepts and prints screens, texts, buttons and
/// level pages, and Look dumps one object's components through reflection. Start must run first,
/// because it registers the scene builders before loading the menu. The class keeps no state of its
/// own between commands.
/// </summary>
public static class Player
{
    /// <summary>
    /// Printed after "Commands: " whenever the first word matches no case in Execute, so a new case
    /// belongs in this list too.
    /// </summary>
    public const string Commands = "tap NAME, press NAME, release NAME, back, enter X, exit X, crash X [SPEED], wait SECONDS, show, look NAME, quit";

    /// <summary>Lays out the scenes and opens the menu, as the game starts.</summary>
    public static void Start()
    {
        // The builders are registered under "menu" and "gameplay" before Load is given one of
        // those names.
        Scenes.Add();
        Engine.Load("menu");
    }

    public static void Execute(string line)
    {
        // The line is split into at most two pieces, the command word and everything after it, so
        // a name with spaces such as "Main Camera" stays whole.
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line does nothing; command words are matched case-sensitively.
        if (words.Length == 0) return;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            // The release follows only when the press found a button, so a missing name prints one
            // message instead of two.
            case "tap": if (Touch(arg, true)) Touch(arg, false); break;
            case "press": Touch(arg, true); break;
            case "release": Touch(arg, false); break;
            case "back": Input.Press(KeyCode.Escape); break;
            case "enter": Contact(arg, "OnTriggerEnter", 0); break;
            case "exit": Contact(arg, "OnTriggerExit", 0); break;
            case "crash":
                float speed;
                string[] parts = arg.Split(' ');
                // The last word counts as a speed only when there are several words and it parses
                // as a number: "crash stone 12" meets "stone" at speed 12, while "crash Main
                // Camera" keeps the whole text as the name with speed 0.
                if (parts.Length > 1 && float.TryParse(parts.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out speed))
                    Contact(arg.Substring(0, arg.LastIndexOf(' ')), "OnCollisionEnter", speed);
                else
                    Contact(arg, "OnCollisionEnter", 0);
                break;
            case "wait":
                float seconds;
                // Invariant culture makes the decimal separator a dot whatever the machine's
                // locale.
                if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run(seconds);
                else Console.WriteLine("wait SECONDS, e.g. wait 1.5");
                break;
            case "show": Show(); break;
            case "look": Look(arg); break;
            case "quit": Engine.quit = true; break;
            default: Console.WriteLine("Commands: " + Commands); break;
        }
    }

    static bool Touch(string name, bool down)
    {
        // Several objects can share a name, so each is tried in turn and the first whose
        // ObserverCollider accepts the touch ends the search.
        foreach (GameObject go in Engine.Objects.Where(o => o.name == name))
        {
            ObserverCollider button = go.GetComponent<ObserverCollider>();
            if (button != null && button.Touch(down)) return true;
        }
        Console.WriteLine("No button '" + name + "' can be touched now");
        return false;
    }

    /// <summary>The player's truck meets X: the scripts of both get the contact.</summary>
    static void Contact(string name, string message, float speed)
    {
        GameObject truck = GameObject.FindGameObjectWithTag("Player");
        // The name is tried first and the tag only when no name matches: "crash tagnos" reaches
        // the object tagged tagnos because nothing carries that name.
        GameObject other = GameObject.Find(name) ?? GameObject.FindGameObjectWithTag(name);
        if (truck == null || other == null) { Console.WriteLine(truck == null ? "No truck is on the track" : "Nothing named or tagged '" + name + "' is on the track"); return; }
        // An object whose collider is switched off is refused; an object with no collider at all
        // still gets the message.
        if (other.GetComponent<Collider>() != null && !other.GetComponent<Collider>().enabled) { Console.WriteLine("'" + name + "' can't be met now"); return; }
        if (message == "OnCollisionEnter")
        {
            // Each side's Collision describes the other side, with the speed along x and opposite
            // signs: speed 12 gives the truck (12, 0, 0) and the other object (-12, 0, 0). The
            // truck is told first.
            truck.SendMessage(message, new Collision { gameObject = other, rigidbody = other.GetComponent<Rigidbody>(), relativeVelocity = new Vector3(speed, 0, 0) });
            other.SendMessage(message, new Collision { gameObject = truck, rigidbody = truck.GetComponent<Rigidbody>(), relativeVelocity = new Vector3(-speed, 0, 0) });
        }
        else
        {
            // Trigger messages carry the other side's Collider, which is null when that side has
            // none.
            truck.SendMessage(message, other.GetComponent<Collider>());
            other.SendMessage(message, truck.GetComponent<Collider>());
        }
    }

    /// <summary>
    /// Keeps multi-line text on one output line: "Level\n3" prints as "Level / 3".
    /// </summary>
    static string Said(string text) { return text.Replace("\n", " / "); }

    /// <summary>What the player sees: screens, popups, texts, buttons, levels, lights and the sound.</summary>
    static void Show()
    {
        // Everything printed below comes from this one filtered list, except the sky and the sound
        // icon.
        var seen = Engine.Objects.Where(ObserverCollider.Visible).ToList();
        Console.WriteLine("scene " + Engine.scene);
        // && binds tighter than ||, so only root objects whose name ends in "UI" count as screens,
        // while popups count wherever they sit. The star count is added only when the object has a
        // "stary0" child.
        foreach (GameObject go in seen.Where(o => o.name.EndsWith("UI") && o.transform.parent == null || o.name.StartsWith("popup")))
            Console.WriteLine((go.name.StartsWith("popup") ? "popup " : "screen ") + go.name + (Earned(go.transform, "stary") < 0 ? "" : ", " + Earned(go.transform, "stary") + " stars"));
        foreach (GameObject go in seen.Where(o => o.GetComponent<TextMesh>() != null && o.GetComponent<TextMesh>().text != ""))
            Console.WriteLine(go.name + ": " + Said(go.GetComponent<TextMesh>().text));
        // Level buttons are left out here because the level page below lists them with their lock
        // and stars.
        Console.WriteLine("buttons: " + string.Join(" ", seen.Where(o => o.tag != "level" && o.GetComponent<ObserverCollider>() != null && o.GetComponent<Collider>().enabled).Select(o => o.name)));

        GameObject levels = seen.FirstOrDefault(o => o.name == "Levels");
        if (levels != null)
        {
            // Pages are 10 units apart and the row slides left: a local x of -20 means page index
            // 2. That page lists levels 24 to 35, cut at totalLevels, and prints as page 3.
            int page = (int)Math.Round(-levels.transform.localPosition.x / 10);
            Transform marker = levels.transform.parent.Find("pagemarker");
            string list = "";
            for (int i = page * 12; i < page * 12 + 12 && i < CommonFunctions.totalLevels; i++)
            {
                Transform level = levels.transform.Find(i.ToString());
                list += " " + i + (level.Find("lock").gameObject.activeSelf ? ":locked" : ":" + Earned(level, "star") + "*");
            }
            // Dot i sits at local x i - 2.5, so adding 3.5 gives a 1-based dot number: the marker
            // at -2.5 reports dot 1.
            Console.WriteLine("level page " + (page + 1) + "/" + CommonFunctions.totalLevelPages + " (marker on dot " + (int)Math.Round(marker.localPosition.x + 3.5f) + "):" + list);
        }
        GameObject camera = seen.FirstOrDefault(o => o.name == "MenuCamera");
        if (seen.Any(o => o.name == "VehicleUI"))
            Console.WriteLine("truck " + (int)Math.Round((camera.transform.position.x - 21.7f) / 2 + 1) + "/" + CommonFunctions.totalMonsterTrucks);
        GameObject board = seen.FirstOrDefault(o => o.name == "lightboard1");
        if (board != null)
            Console.WriteLine("start lights: " + board.GetComponentsInChildren<Renderer>().Count(r => r.enabled) + "/4 on");
        foreach (GameObject go in seen.Where(o => new[] { "Forest", "Port", "Desert", "Beach", "Railway", "Winter" }.Contains(o.name)))
            Console.WriteLine("environment " + go.name + ", sky " + RenderSettings.skybox.name);
        GameObject icon = GameObject.Find("btnSound/img");
        Console.WriteLine("volume " + AudioListener.volume + (icon != null ? ", sound icon " + icon.GetComponent<Renderer>().material.name : ""));
    }

    /// <summary>The stars on show under t, or -1 when it has none.</summary>
    static int Earned(Transform t, string prefix)
    {
        // -1 means the object has no stars of this kind at all, and Show then leaves the star text
        // out.
        if (t.Find(prefix + "0") == null) return -1;
        // A star counts once its x scale is above 0: with star0 and star1 at scale 1 and star2
        // still at 0, the result is 2.
        return Enumerable.Range(0, 3).Count(i => t.Find(prefix + i).localScale.x > 0);
    }

    /// <summary>One object in full: its state, pose and each component's public fields.</summary>
    static void Look(string name)
    {
        // GameObject.Find returns only active objects, so the scan of Engine.Objects is the
        // fallback for inactive ones.
        GameObject go = GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
        if (go == null) { Console.WriteLine("Nothing is named '" + name + "'"); return; }
        Transform t = go.transform;
        Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", tag " + go.tag + ", position " + t.position + ", rotation " + t.eulerAngles + ", scale " + t.localScale);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            string line = "  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : "");
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                line += " " + f.Name + "=" + Format(f.GetValue(c));
            foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.DeclaringType.Assembly == typeof(main).Assembly && p.PropertyType.IsValueType && p.CanRead)
                {
                    try { line += " " + p.Name + "=" + Format(p.GetValue(c)); }
                    catch (TargetInvocationException) { line += " " + p.Name + "=?"; }
                }
            Console.WriteLine(line);
        }
    }

    static string Format(object value)
    {
        if (value == null) return "none";
        // Unity objects print by name, so references are not followed.
        if (value is UnityEngine.Object) return ((UnityEngine.Object)value).name;
        // Strings are caught here before the IEnumerable case below, which would otherwise print
        // them as lists of characters.
        if (value is string) return "\"" + Said((string)value) + "\"";
        // At most two decimals: 0.333 prints as 0.33 and 2.0 as 2.
        if (value is float) return ((float)value).ToString("0.##", CultureInfo.InvariantCulture);
        if (value is System.Diagnostics.Stopwatch) return ((System.Diagnostics.Stopwatch)value).Elapsed.ToString(@"mm\:ss\.f");
        IEnumerable items = value as IEnumerable;
        // A struct whose ToString is the default, giving only its type name, is expanded field by
        // field, recursively. Structs that override ToString, such as Vector3, keep their own
        // text.
        if (items == null && value.GetType().IsValueType && value.ToString() == value.GetType().ToString())
            return "{" + string.Join(" ", value.GetType().GetFields().Select(f => f.Name + "=" + Format(f.GetValue(value)))) + "}";
        if (items == null) return value.ToString();
        var all = items.Cast<object>().Select(Format).ToList();
        // Lists show their first six items, then "… " and the full count: a 20-item array ends
        // with ", … 20".
        return "[" + string.Join(", ", all.Take(6)) + (all.Count > 6 ? ", … " + all.Count : "") + "]";
    }
}
