/*
 * World-space health bar that eases toward each new fraction of health instead of jumping,
 * optionally hides itself at full health, and turns each frame to face the same way as the
 * assigned camera. OnHPChange sets a target that Update approaches by speed per frame, while
 * ImmediateSet snaps current and target at once.
 */
using UnityEngine;
using EvtaRio.Library;

// 玩家血條
public class HealthBar : MonoBehaviour
{
	public Camera camera;
    public GameObject root;
    public GameObject bar;

    private bool hasChanged;

    public bool autoHide = true;

    /// <summary>
    /// Fractions of full health in 0..1; both start full.
    /// </summary>
    private float currentValue = 1;
    private float nextValue = 1;

    /// <summary>
    /// Step per frame, so at 0.01 a drop from 1 to 0.5 takes 50 frames.
    /// </summary>
    public float speed = 0.01f;

    void Awake()
    {
        OnHPChange(1f);
    }

	// Update is called once per frame
	void Update ()
	{
	    if (!hasChanged) return;

        if (nextValue > currentValue)
        {
            currentValue += speed;
            // Overshooting or landing on the target snaps to it and stops the animation.
            if (currentValue > nextValue || MathUtil.FloatEqual(currentValue, nextValue))
            {
                currentValue = nextValue;
                hasChanged = false;
            }
        }
        else if (nextValue < currentValue)
        {
            currentValue -= speed;
            if (currentValue < nextValue || MathUtil.FloatEqual(currentValue, nextValue))
            {
                currentValue = nextValue;
                hasChanged = false;
            }
        }

        currentValue = Mathf.Clamp01(currentValue);

        // Reaching empty or full also stops the updates.
        if (MathUtil.FloatEqual(currentValue, 0) || MathUtil.FloatEqual(currentValue, 1))
            hasChanged = false;

        if (null != root && autoHide)
        {
            root.SetActive(!MathUtil.FloatEqual(currentValue, 1));
        }

	    if (null != camera)
	    {
            // Copying the camera's forward and up keeps the bar parallel to the screen instead of
            // pointing it at the camera's position.
            transform.LookAt(transform.position + camera.transform.rotation * Vector3.forward, camera.transform.rotation * Vector3.up);
	    }
	}

    public void OnHPChange(int hp, int maxHP)
    {
        // For example, hp 30 of 120 gives 0.25, and hp 0 gives 0 without dividing.
        float newHP = hp == 0 ? 0 : (float)hp / (float)maxHP;
        if(MathUtil.FloatEqual(currentValue, newHP))
            return;
        nextValue = newHP;
        hasChanged = true;
    }

    public void OnHPChange(float value)
    {
        if (MathUtil.FloatEqual(currentValue, value))
            return;
        nextValue = value;
        hasChanged = true;
    }

    public void ImmediateSet(int hp, int maxHP)
    {
        float newHP = hp == 0 ? 0 : (float)hp / (float)maxHP;
        ImmediateSet(newHP);
    }

    public void ImmediateSet(float value)
    {
        currentValue = value;
        nextValue = value;

        if (null != root && autoHide)
        {
            root.SetActive(!MathUtil.FloatEqual(currentValue, 1));
        }
    }
}
