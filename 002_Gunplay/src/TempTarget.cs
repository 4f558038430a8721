/*
 * Tracks one target controller and reports when to drop or re-check it on a timed cadence. A
 * static TimeStep shared by all instances staggers each new instance's first deadline by a further
 * 0.1 s, wrapping back to 0 near 1 s.
 */
using UnityEngine;
using Gunplay.Data;
using Gunplay.Game;

public class TempTarget
{
    public CharacterInputController CurrentController;
    static float TimeStep = 0.1f;

    private float LastTime = 0;
    private float TimeOutTime = 1.0f;

    public TempTarget(float startTime = 0f, float timeOutTime = 1.0f)
    {
        this.LastTime = Time.time + startTime + TimeStep;
        this.TimeOutTime = timeOutTime;

        // Example: two instances created at time 5 with the default start get deadlines 5.1 and
        // 5.2.
        TimeStep += 0.1f;
        if (TimeStep >= 1f)
        {
            TimeStep = 0f;
        }
    }

    public bool HasTimeout(bool checkIsVisible = false)
    {
        if (null != this.CurrentController)
        {
            // Invisible or dead targets time out at once without moving the deadline.
            if (this.CurrentController.Unit.HasEffectStatus(EffectStatus.Invisible) || this.CurrentController.IsDead)
                return true;
            if (Time.time >= this.LastTime)
            {
                // The next deadline counts from the old one rather than from now, keeping a fixed
                // period.
                this.LastTime = this.LastTime + this.TimeOutTime;
                return true;
            }
            return false;
        }
        return true;
    }
}
