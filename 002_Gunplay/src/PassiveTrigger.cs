/*
 * A per-frame countdown trigger: configure it with RangeTrigger, TimeTrigger or SwitchTrigger,
 * call Touch to start the countdown, and Update subtracts frame time until it reaches zero, then
 * sets HasTrigger and calls TriggerCallback. Update returns once HasTrigger is set, so the
 * callback fires once per configuration; each configure call resets HasTrigger and Touched.
 */
using UnityEngine;

/// <summary>被動式觸發器</summary>
public class PassiveTrigger : MonoBehaviour
{
    /// <summary>連續觸發防護罩</summary>
    public bool HasTrigger = false;
    public enum Type
    {
        /// <summary>
        /// None makes both Touch and Update do nothing.
        /// </summary>
        None,
        Range,
        Switch,
    }
    public bool Touched { get; protected set; }
    public Type type { get; protected set; }
    public float Range { get; protected set; }
    public bool Switch { get; protected set; }
    public float Time { get; protected set; }
    float CountdownTime;
    public System.Action TriggerCallback;

    public PassiveTrigger()
    {
        HasTrigger = false;
        Touched = false;
        type = Type.None;
        Range = 0f;
        Switch = false;
    }

    /// <summary>距離觸發</summary>
    public void RangeTrigger(float range, float time)
    {
        HasTrigger = false;
        Touched = false;
        type = Type.Range;
        Range = range;
        Time = time;
    }

    /// <summary>時間觸發</summary>
    public void TimeTrigger(float time)
    {
        HasTrigger = false;
        Touched = false;
        type = Type.Switch;
        Time = time;
    }

    /// <summary>開關觸發</summary>
    public void SwitchTrigger(bool bSwitch)
    {
        HasTrigger = false;
        Touched = false;
        type = Type.Switch;
        Switch = bSwitch;
        Time = 0f;
    }

    public void Touch()
    {
        // Ignoring later touches keeps them from restarting a running countdown; e.g. time 2 at 60
        // fps fires after about 120 frames.
        if (type == Type.None) return;
        if (Touched) return;
        Touched = true;
        // 依類型不同而有不同的倒數器
        switch (type)
        {
            case Type.Range:
                CountdownTime = Time;
                break;
            case Type.Switch:
                CountdownTime = Time;
                break;
        }
    }

    void Update()
    {
        if (type == Type.None) return;
        if (!Touched) return;
        // Stops counting once fired, so the callback does not repeat each frame.
        if (HasTrigger) return;
        switch (type)
        {
            case Type.Range:
                CountdownTime -= UnityEngine.Time.deltaTime;
                if (CountdownTime <= 0f)
                {
                    HasTrigger = true;
                }
                break;
            case Type.Switch:
                CountdownTime -= UnityEngine.Time.deltaTime;
                if (CountdownTime <= 0f)
                {
                    HasTrigger = true;
                }
                break;
        }

        // 觸發技能
        if  (HasTrigger
        &&   TriggerCallback != null)
        {
            TriggerCallback();
        }
    }
}
