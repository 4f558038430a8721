/*
 * Pooled particle wrapper: while the child ParticleSystem plays, it counts time and fires
 * TimeOutCallback once after time seconds, then clears it. Once the system stops, the counter
 * resets and the object returns to the pool.
 */
using UnityEngine;
using System;
using Gunplay.Game;

public class ParticleSystemAnimation : MonoBehaviour
{
    public float time;
    public Action TimeOutCallback;
    private float nowTime;
    private ParticleSystem Particle;

    void Start()
    {
        Particle = gameObject.GetComponentInChildren<ParticleSystem>();
        nowTime = 0;
    }

    void Update()
    {
        if (Particle.isPlaying)
        {
            if (nowTime >= time)
            {
                //時間到觸發Callback
                if (TimeOutCallback != null)
                {
                    TimeOutCallback();
                    // The callback is cleared so it fires only once; an object reused from the
                    // pool needs the callback set again.
                    TimeOutCallback = null;
                }
            }
            else
            {
                nowTime += Time.deltaTime;
            }
        }
        
        if (!Particle.isPlaying)
        {
            nowTime = 0;
            GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(gameObject);
        }
    }

    public void Stop()
    {
        Particle.Stop();
    }
}
