/*
 * Replays a pooled effect's child particle systems and switches the effect off after a computed
 * lifetime. Play restarts every child system. It sets the countdown to the forced lifetime when
 * one is set, otherwise to the longest non-looping duration. Update counts down each frame and
 * calls Stop at zero. Stop fires OnStopCallback, deactivates the object and returns it to the
 * shared object pool. An effect with any looping child never times out and stops only when Stop is
 * called from outside.
 */
using UnityEngine;

namespace Gunplay.Game
{
    public class ParticleSystemExtension : MonoBehaviour
    {
        public System.Action OnStopCallback;

        public bool IsForceLifeTime = false;
        public float ForceLifeTime = 0;
        private bool IsTimeUp = false;

        private float LifeTime = 0;

        private bool IsLoop = false;

        private ParticleSystem[] ParticleSystems;

        private bool IsAutoDestroy;

        private void Awake()
        {
            // The children are collected once, so particle systems added after Awake are not
            // restarted by Play.
            ParticleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        }

        public void AutoDestroy()
        {
            IsAutoDestroy = true;
        }

        public void SetForceLifeTime(float forceLifeTime)
        {
            this.ForceLifeTime = forceLifeTime;
            IsForceLifeTime = true;
        }

        public void Play(Vector3 pos, bool autoDestroy = false)
        {
            this.transform.position = pos;
            Play(autoDestroy);
        }

        public void Play(bool autoDestroy = false)
        {
            IsAutoDestroy = autoDestroy;
            IsLoop = false;
            gameObject.SetActive(true);
            // A forced lifetime skips the loop check, so IsLoop stays false and the countdown
            // always runs.
            if (IsForceLifeTime)
            {
                for (int numPs = 0; numPs < ParticleSystems.Length; ++numPs)
                {
                    ParticleSystems[numPs].Stop();
                    ParticleSystems[numPs].Clear();
                    ParticleSystems[numPs].Play();
                }
                LifeTime = ForceLifeTime;
            }
            else
            {
                LifeTime = 0;
                for (int numPs = 0; numPs < ParticleSystems.Length; ++numPs)
                {
                    // Looping children are left out of the maximum. For non-looping durations 1.5
                    // and 2, LifeTime becomes 2, and then 2.1 after the margin below.
                    if (ParticleSystems[numPs].main.loop == false)
                    {
                        if (ParticleSystems[numPs].main.duration > LifeTime)
                        {
                            LifeTime = ParticleSystems[numPs].main.duration;
                        }
                    }
                    else
                    {
                        IsLoop = true;
                    }

                    ParticleSystems[numPs].Stop();
                    ParticleSystems[numPs].Clear();
                    ParticleSystems[numPs].Play();
                }
            }
            IsTimeUp = false;
            // A 0.1 second margin lets the last particles finish before Stop.
            LifeTime += 0.1f;
        }

        public void Stop()
        {
            if (OnStopCallback != null)
            {
                OnStopCallback();
            }
            gameObject.SetActive(false);
            // The object is deactivated before it goes back to the pool.
            GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(gameObject);

            if (IsAutoDestroy)
            {
                // Only this component is destroyed, after 0.1 seconds, not the GameObject.
                Destroy(this, 0.1f);
            }
        }

        private void Update()
        {
            // IsTimeUp keeps Update from calling Stop again until the next Play resets it.
            if (IsTimeUp)
            {
                return;
            }

            if (IsLoop) return;

            LifeTime -= Time.deltaTime;
            if (LifeTime <= 0)
            {
                IsTimeUp = true;
                Stop();
            }
        }
    }


}
