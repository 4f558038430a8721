/*
 * Keyboard test harness for a character's Animator: each key press in Update sets a bool parameter
 * or forces a layer into a state. Q/W set and clear Run, A/S Attack and G/H Carry, while T sends
 * layers 1 and 2 to Death and Y sends them back to Idle. Carry and Death first clear Run and
 * Attack so neither flag stays set.
 */
using UnityEngine;

public class TestAnimation : MonoBehaviour
{
    private const string RUN_PARAMETER = "Run";
    private const string ATTACK_PARAMETER = "Attack";
    private const string CARRY_PARAMETER = "Carry";
    private const string IDLE_PARAMETER = "Idle";
    private const string DEATH_PARAMETER = "Death";

    private Animator animatorThis;

    private void Awake()
    {
        // The search includes this GameObject itself as well as its children, so the Animator may
        // sit on a child model.
        animatorThis = GetComponentInChildren<Animator>();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Q))
        {
            PlayRun();
        }

        if (Input.GetKeyDown(KeyCode.W))
        {
            StopRun();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            PlayAttack();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            StopAttack();
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            PlayDead();
        }

        if (Input.GetKeyDown(KeyCode.Y))
        {
            StopDead();
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            PlayCarry();
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
            StopCarry();
        }
    }

    private void PlayRun()
    {
        animatorThis.SetBool(RUN_PARAMETER, true);
    }

    private void StopRun()
    {
        animatorThis.SetBool(RUN_PARAMETER, false);
    }

    private void PlayAttack()
    {
        animatorThis.SetBool(ATTACK_PARAMETER, true);
        // Playing Attack on layer 1 at normalized time 0 restarts it from its first frame, even if
        // it is already playing, so each press replays the attack.
        animatorThis.Play(ATTACK_PARAMETER, 1, 0);
    }

    private void StopAttack()
    {
        animatorThis.SetBool(ATTACK_PARAMETER, false);
    }

    private void PlayCarry()
    {
        StopRun();
        StopAttack();
        animatorThis.SetBool(CARRY_PARAMETER, true);
    }

    private void StopCarry()
    {
        animatorThis.SetBool(CARRY_PARAMETER, false);
    }

    private void PlayDead()
    {
        StopRun();
        StopAttack();
        // Death is forced on both layers 1 and 2, and StopDead mirrors this with Idle on the same
        // layers; layer 0 is left alone.
        animatorThis.Play(DEATH_PARAMETER, 1, 0);
        animatorThis.Play(DEATH_PARAMETER, 2, 0);
    }

    private void StopDead()
    {
        animatorThis.Play(IDLE_PARAMETER, 1, 0);
        animatorThis.Play(IDLE_PARAMETER, 2, 0);
    }

}
