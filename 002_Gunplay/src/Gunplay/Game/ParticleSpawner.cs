/*
 * Plays a timeline of particles (a skill's cast, hit, loop or AOE-hit effect). BeginSpawn hands
 * each setting to OnParticleSpawnCallback at its delay, in order; the caller creates and attaches
 * the particle. After Duration the spawn ends: OnEndCallback runs and the spawner resets, going
 * back to its pool. A looping spawner does not end by itself; it waits for Reset.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Gunplay.Game
{
    public class ParticleSpawner : MonoBehaviour
    {
        public ParticleSetting[] Settings = new ParticleSetting[0];
        public AudioClip audioClip;
        public float Duration = 1f;
        public bool IsLoop;

        public Action<ParticleSpawner, ParticleSetting> OnParticleSpawnCallback;
        public Action OnEndCallback;

        public float CastLifeTime { get; set; }
        public byte OwnerID { get; private set; }
        public GameObject TargetGameObject { get; private set; }
        public Vector3 DefaultPos { get; private set; }

        public void SetOwnerID(byte pOwnerID)
        {
            OwnerID = pOwnerID;
        }

        public void SetTargetGameObject(GameObject pTarget)
        {
            TargetGameObject = pTarget;
        }

        public void SetDefaultTargetPos(Vector3 pPos)
        {
            DefaultPos = pPos;
        }

        public void SetDuration(float pDuration)
        {
            Duration = pDuration;
        }

        public void BeginSpawn()
        {
            StartCoroutine(Spawn());
        }

        private IEnumerator Spawn()
        {
            float time = 0f;
            int next = 0;
            while (next < Settings.Length || time < Duration)
            {
                while (next < Settings.Length && Settings[next].Delay <= time)
                {
                    if (OnParticleSpawnCallback != null)
                    {
                        OnParticleSpawnCallback(this, Settings[next]);
                    }
                    next++;
                }
                yield return null;
                time += Time.deltaTime;
            }

            if (!IsLoop)
            {
                Action endCallback = OnEndCallback;
                Reset();
                if (endCallback != null)
                {
                    endCallback();
                }
            }
        }

        public void Reset()
        {
            StopAllCoroutines();
            OnParticleSpawnCallback = null;
            OnEndCallback = null;
            TargetGameObject = null;

            if (GameObjectHolder.Instance.ObjectPool != null)
            {
                GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(gameObject);
            }
        }
    }
}
