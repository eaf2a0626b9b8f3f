// Stand-in for the iTween plug-in, which no registry serves: MoveTo, Hash and the one ease type
// that src/ uses, written from how src/ calls them. Not the plug-in's code.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// MoveTo adds one of these to the moved object; it moves the object frame by frame, then removes
/// itself.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInOutCubic
    }

    Vector3 _from;
    Vector3 _to;
    float _duration;
    float _elapsed;

    /// <summary>
    /// Pairs the arguments as key, value, key, value...
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    /// <summary>
    /// Moves the object to "position" over "time" seconds, easing in and out on a cubic curve
    /// (easeInOutCubic, the only "easetype" there is).
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween._from = target.transform.position;
        tween._to = (Vector3)args["position"];
        tween._duration = Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        _elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(_elapsed / _duration);
        float eased = t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
        transform.position = Vector3.Lerp(_from, _to, eased);
        if (t >= 1)
        {
            Destroy(this);
        }
    }
}
