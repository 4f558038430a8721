/*
 * Inspector-assigned handles into a vehicle model: its weapon, rotating part, animator and the
 * clips for each animation state, plus effect prefabs.
 */
using Gunplay.Game;
using UnityEngine;

namespace Gunplay.Character
{
    public class VehicleReference : MonoBehaviour
    {
        public WeaponReference weaponReference;
        public Transform rotateRoot;
        public Animator animator;
        public AnimationClip initAnimation;
        public AnimationClip activateAnimation;
        public AnimationClip idleAnimation;
        public AnimationClip fireAnimation;
        public GameObject brokenEffect;
        public GameObject vehicleHitEffect;
    }
}
