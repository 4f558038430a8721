/*
 * On any physics collision, spawns and activates the hit particle prefab at the colliding object's
 * position, then destroys the colliding object.
 */
using EvtaRio.Library;
using UnityEngine;

namespace Gunplay.Test
{
    public class MockCharacterReaction : MonoBehaviour
    {
        [SerializeField] private GameObject WasHitParticlePrefab = null;

        private void OnCollisionEnter(Collision collision)
        {
            Vector3 contactPoint = collision.transform.position;
            GameObject gunShotBlockParticle = GameObjectSpawner.Spawn(WasHitParticlePrefab, null, contactPoint);
            gunShotBlockParticle.SetActive(true);
            // Any collider that hits this object is destroyed, not only projectiles.
            DestroyProjectile(collision.gameObject);
        }

        private void DestroyProjectile(GameObject pProjectileObject)
        {
            Destroy(pProjectileObject);
        }
    }
}
