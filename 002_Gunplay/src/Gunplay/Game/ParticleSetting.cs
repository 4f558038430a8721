/*
 * One particle a ParticleSpawner emits: the particle prefab, the model position it attaches to and
 * its time after the spawn begins.
 */
using System;
using UnityEngine;

namespace Gunplay.Game
{
    [Serializable]
    public class ParticleSetting
    {
        public GameObject Prefab;
        public ModelPos Root;
        public float Delay;
    }
}
