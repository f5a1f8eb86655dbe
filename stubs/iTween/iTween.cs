// Stand-in for iTween: Hash, RotateAdd and Count. RotateAdd turns a GameObject by the given euler amount over
// "time" seconds (after "delay"), with "looptype" loop/pingPong/none; calling it again with the same amount
// while the object is still turning leaves that rotation running. Eases are linear. Count tells how many
// tweens are running on a GameObject.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 amount;
    private float time = 1f;
    private float delay;
    private string loopType = "none";
    private float elapsed;
    private float applied;
    private int direction = 1;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashtable = new Hashtable(StringComparer.OrdinalIgnoreCase);
        // A trailing odd argument is dropped here. iTween's own Hash logs an error for an odd
        // count and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hashtable[args[i]] = args[i + 1];
        }
        return hashtable;
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>();
        if (tween == null)
        {
            tween = target.AddComponent<iTween>();
        }
        tween.SetArguments(args);
    }

    public static int Count(GameObject target)
    {
        return Array.FindAll(target.GetComponents<iTween>(), tween => tween.enabled).Length;
    }

    private void SetArguments(Hashtable args)
    {
        Vector3 value = args.Contains("amount") ? (Vector3)args["amount"] : Vector3.zero;
        if (args.Contains("x")) value.x = ToFloat(args["x"]);
        if (args.Contains("y")) value.y = ToFloat(args["y"]);
        if (args.Contains("z")) value.z = ToFloat(args["z"]);
        if (enabled && elapsed > 0f && value == amount)
        {
            return;
        }
        amount = value;
        time = args.Contains("time") ? ToFloat(args["time"]) : 1f;
        delay = args.Contains("delay") ? ToFloat(args["delay"]) : 0f;
        loopType = args.Contains("looptype") ? args["looptype"].ToString() : "none";
        elapsed = 0f;
        applied = 0f;
        direction = 1;
        enabled = true;
    }

    private static float ToFloat(object value)
    {
        return Convert.ToSingle(value, System.Globalization.CultureInfo.InvariantCulture);
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        float progress = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
        float target = direction > 0 ? progress : 1f - progress;
        transform.localEulerAngles += amount * (target - applied);
        applied = target;
        if (progress < 1f)
        {
            return;
        }
        if (string.Equals(loopType, "loop", StringComparison.OrdinalIgnoreCase))
        {
            elapsed = delay;
            applied = 0f;
        }
        else if (string.Equals(loopType, "pingPong", StringComparison.OrdinalIgnoreCase))
        {
            elapsed = delay;
            direction = -direction;
        }
        else
        {
            enabled = false;
        }
    }
}
