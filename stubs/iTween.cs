// Replacement for iTween, written here from the game's calls, not iTween's code: MoveTo, ScaleTo, RotateTo and
// PunchPosition tween only the axes they are given, over "time" after "delay", in local space when "islocal",
// in real time when "ignoretimescale"; every ease runs linear. A new tween of the same kind on an object
// replaces the running one. At the end "oncomplete" goes by SendMessage to "oncompletetarget" (else the
// tweened object) with "oncompleteparams".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutBack }

    string kind;
    Hashtable args;
    float elapsed;
    bool began;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, "punch", args); }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
            if (running.kind == kind) { running.kind = null; Destroy(running); }
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    float Number(string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }
    bool Flag(string key) { return args.Contains(key) && (bool)args[key]; }

    Vector3 current
    {
        get
        {
            if (kind == "scale") return transform.localScale;
            if (kind == "rotate") return Flag("islocal") ? transform.localEulerAngles : transform.eulerAngles;
            return Flag("islocal") || kind == "punch" ? transform.localPosition : transform.position;
        }
        set
        {
            if (kind == "scale") transform.localScale = value;
            else if (kind == "rotate" && Flag("islocal")) transform.localEulerAngles = value;
            else if (kind == "rotate") transform.eulerAngles = value;
            else if (Flag("islocal") || kind == "punch") transform.localPosition = value;
            else transform.position = value;
        }
    }

    void Update()
    {
        if (kind == null) return;
        elapsed += Flag("ignoretimescale") ? Time.unscaledDeltaTime : Time.deltaTime;
        float delay = Number("delay", 0), time = Number("time", 1);
        if (elapsed < delay) return;
        if (!began)
        {
            began = true;
            from = current;
            Vector3 by = kind == "punch" ? Vector3.zero : from;
            to = new Vector3(Number("x", by.x), Number("y", by.y), Number("z", by.z));
            if (kind == "punch") to = from + to;
        }
        float p = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        if (kind == "punch") current = from + (to - from) * Mathf.Sin(Mathf.PI * p);
        else if (kind == "rotate") current = new Vector3(Mathf.LerpAngle(from.x, to.x, p), Mathf.LerpAngle(from.y, to.y, p), Mathf.LerpAngle(from.z, to.z, p));
        else current = Vector3.Lerp(from, to, p);
        if (p < 1) return;
        kind = null;
        Destroy(this);
        if (args.Contains("oncomplete"))
            ((GameObject)(args["oncompletetarget"] ?? gameObject)).SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
    }
}
