// Small replacement for the iTween animation library: each call adds a tween to the GameObject that
// moves one value (position, scale, rotation or alpha) from where it is to the target over "time"
// after "delay", driven by the frame loop; ShakePosition jitters the position and puts it back.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hash pairs keys with values, Add stores them on a new component, and Update reads them each
/// frame, taking the start value only after the delay.
/// </summary>
public class iTween : MonoBehaviour
{
    string value;
    Hashtable args;
    Vector3 from, to;
    float elapsed;
    bool begun;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Add(target, "position", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Add(target, "scale", args);
    public static void RotateTo(GameObject target, Hashtable args) => Add(target, "rotation", args);
    public static void FadeTo(GameObject target, Hashtable args) => Add(target, "alpha", args);
    public static void ShakePosition(GameObject target, Vector3 amount, float time) => Add(target, "shake", Hash("amount", amount, "time", time));

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        Vector3 size = target.transform.localScale;
        target.transform.localScale = scale;
        Add(target, "scale", Hash("x", size.x, "y", size.y, "z", size.z, "time", time));
    }

    static void Add(GameObject target, string value, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.value = value;
        tween.args = args;
    }

    float Arg(string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    Vector3 Get()
    {
        switch (value)
        {
            case "scale": return transform.localScale;
            case "rotation": return transform.eulerAngles;
            case "alpha": return new Vector3(GetComponent<SpriteRenderer>().color.a, 0f);
            default: return transform.position;
        }
    }

    void Set(Vector3 v)
    {
        switch (value)
        {
            case "scale": transform.localScale = v; break;
            case "rotation": transform.eulerAngles = v; break;
            case "alpha": GetComponent<SpriteRenderer>().color.a = v.x; break;
            default: transform.position = v; break;
        }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Arg("delay", 0f), time = Arg("time", 1f);
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            from = Get();
            to = new Vector3(Arg("x", Arg("alpha", from.x)), Arg("y", from.y), Arg("z", from.z));
        }
        // Progress here is linear and keys such as easetype or oncomplete are ignored, unlike
        // iTween, which eases by default and can call back on completion.
        float done = time > 0f ? Math.Min(1f, (elapsed - delay) / time) : 1f;
        if (value == "shake")
        {
            Vector3 amount = (Vector3)args["amount"], r = UnityEngine.Random.insideUnitSphere;
            Set(done < 1f ? from + new Vector3(r.x * amount.x, r.y * amount.y, r.z * amount.z) : from);
        }
        else
            Set(from + (to - from) * done);
        if (done >= 1f)
            Destroy(this);
    }
}
