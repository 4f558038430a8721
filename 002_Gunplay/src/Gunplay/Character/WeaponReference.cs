/*
 * Holds a weapon's projectile prefab and its firing particle effect. Awake creates the effect
 * inactive under the weapon's "Effects" child and subscribes to CHANGED_CONTROL_PLAYER, whose
 * handler hides the effect again; OnDestroy removes that listener. PlayAllParticleSystem passes
 * the movement vector's length to SetLocalPosition_Z on this weapon's transform, then plays either
 * the effect's own particle system or those of its children.
 */
using Gunplay.Game;
using EvtaRio.Library;
using UnityEngine;

using TrueSync;
using Phase = Gunplay.DataTransferObject.MatchCharacterData.ActionPhase;

namespace Gunplay.Character
{
    public class WeaponReference : MonoBehaviour
    {
        public GameObject ProjectilePrefab;

        [SerializeField]
        private GameObject FiredParticlePrefab;

        [HideInInspector]
        public GameObject FiredParticleObject;

        public TSVector CharMovementTSVector{get;set;}

        void Awake()
        {
            if (FiredParticlePrefab != null)
            {
                // transform.Find returns null when there is no child named "Effects", and the
                // clone is then created without a parent.
                FiredParticleObject = Instantiate(FiredParticlePrefab, transform.Find("Effects"), false);
                FiredParticleObject.gameObject.SetActive(false);

                // Gives the clone a fixed name in place of the "(Clone)" suffix that Unity adds.
                FiredParticleObject.name = "boom01";
            }

            EventCenter.AddListener(GameEvent.CHANGED_CONTROL_PLAYER, ChangeControlPlayer);
        }

        void ChangeControlPlayer(EventData eve)
        {
            if (null == FiredParticleObject)
            {
                return;
            }

            // The effect has one of two layouts: a particle system on its root, or a container
            // whose children each carry one. In the container layout, every child must have a
            // ParticleSystem.
            if (null == FiredParticleObject.GetComponent<ParticleSystem>())
            {
                for (int i = 0; i < FiredParticleObject.transform.childCount; i++)
                {
                    ParticleSystem pfto = FiredParticleObject.transform.GetChild(i).gameObject.GetComponent<ParticleSystem>();
                    pfto.gameObject.SetActive(false);
                }
            }
            else
            {
                // With a root particle system the whole effect is deactivated; with a container,
                // the container stays active and only its children are turned off.
                FiredParticleObject.gameObject.SetActive(false);
            }
        }
        
        public void PlayAllParticleSystem()
        {
            if (null == FiredParticleObject)
            {
                return;
            }
            // The length of CharMovementTSVector is passed to SetLocalPosition_Z; a vector of (3,
            // 0, 4) gives 5, and an unset vector gives 0.
            transform.SetLocalPosition_Z(CharMovementTSVector.magnitude.AsFloat());

            if (null == FiredParticleObject.GetComponent<ParticleSystem>())
            {
                // The container is activated before its children play, because a particle system
                // under an inactive parent does not run.
                FiredParticleObject.gameObject.SetActive(true);

                for (int i = 0; i < FiredParticleObject.transform.childCount; i++)
                {
                    ParticleSystem pfto = FiredParticleObject.transform.GetChild(i).gameObject.GetComponent<ParticleSystem>();
                    pfto.gameObject.SetActive(true);
                    pfto.Play();
                }
            }
            else
            {
				FiredParticleObject.gameObject.SetActive(true);
                FiredParticleObject.GetComponent<ParticleSystem>().Play();
            }
        }

        void OnDestroy()
        {
            EventCenter.RemoveListener(GameEvent.CHANGED_CONTROL_PLAYER, ChangeControlPlayer);
        }
    }
}
