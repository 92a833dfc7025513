// Replacement for the iTween tweening library, with only what the bosses call: MoveTo on x and y
// with time, easetype, looptype, oncomplete and oncompletetarget. The move runs in the frame loop
// as a component of the moved object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum LoopType { none, pingPong }

    Hashtable move;
    bool begun;
    float elapsed;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Replaces the object's move; the move starts from where the object is at its next frame.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.move = args;
        tween.begun = false;
        tween.elapsed = 0;
    }

    static float ease(object type, float p) => (type as string) switch
    {
        "easeInOutSine" => -0.5f * (MathF.Cos(MathF.PI * p) - 1),
        "easeInSine" => 1 - MathF.Cos(p * MathF.PI / 2),
        "easeOutSine" => MathF.Sin(p * MathF.PI / 2),
        _ => p,
    };

    void Update()
    {
        if (move == null) return;
        if (!begun)
        {
            begun = true;
            from = transform.position;
            to = new Vector3(move.ContainsKey("x") ? Convert.ToSingle(move["x"]) : from.x, move.ContainsKey("y") ? Convert.ToSingle(move["y"]) : from.y, from.z);
        }
        elapsed += Time.deltaTime;
        float p = Math.Min(elapsed / Convert.ToSingle(move["time"]), 1);
        transform.position = from + (to - from) * ease(move["easetype"], p);
        if (p < 1) return;
        if (move["looptype"] is LoopType.pingPong)
        {
            (from, to) = (to, from);
            elapsed = 0;
            return;
        }
        Hashtable done = move;
        move = null;
        if (done["oncomplete"] is string method) ((done["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(method);
    }
}
