/*
 * Debug GUI that drives a CharacterStateController with Dead, Revive and Fire buttons. Fire plays
 * the attack, then spawns the weapon's projectile at the weapon. It swaps the projectile's
 * TrueSync components for a Unity BoxCollider, a gravity-free Rigidbody and MockMovement. The
 * projectile then flies along the character's forward and raises Unity collision events such as
 * MockCharacterReaction's.
 */
using Gunplay.Character;
using Gunplay.Game;
using Gunplay.Test;
using EvtaRio.Library;
using UnityEngine;

public class TestCharacter : MonoBehaviour
{
    public CharacterStateController CharacterStateController;
    private WeaponReference WeaponReference;

    private void OnGUI()
    {
        if (GUILayout.Button("Dead"))
        {
            CharacterStateController.Dead();
        }
        if (GUILayout.Button("Revive"))
        {
            CharacterStateController.Revive();
        }
        if (GUILayout.Button("Fire"))
        {
            Fire();
        }
    }

    private void Fire()
    {
        CharacterStateController.PlayAttack();
        Shoot();
    }

    private void Shoot()
    {
        // The weapon is looked up again on every shot. If the character has none, the next line
        // throws.
        WeaponReference = CharacterStateController.GetComponentInChildren<WeaponReference>();
        Vector3 firePoint = WeaponReference.transform.position;
        // Flight follows the character's facing, not the weapon's.
        Vector3 flightDirection = CharacterStateController.transform.forward;
        GameObject projectileObject = GameObjectSpawner.Spawn(WeaponReference.ProjectilePrefab, null, firePoint);
        InitializeProjectile(projectileObject, flightDirection);

        WeaponReference.PlayAllParticleSystem();
    }

    private void InitializeProjectile(GameObject pProjectileObject, Vector3 pFlightDirection)
    {
        // Unity's Destroy takes effect at the end of the frame, so these components still exist
        // during this frame.
        RemoveComponent<TrueSync.TSBoxCollider>(pProjectileObject);
        RemoveComponent<TrueSync.TSTransform>(pProjectileObject);
        RemoveComponent<ProjectileController>(pProjectileObject);

        AddRigidbodyCollider(pProjectileObject);

        MockMovement projectileMovement = pProjectileObject.AddComponent<MockMovement>();
        // The projectile moves 50 units per second.
        projectileMovement.DoInitialization(50, pFlightDirection);
    }

    private void AddRigidbodyCollider(GameObject pGameObject)
    {
        pGameObject.AddComponent<BoxCollider>();
        Rigidbody rigidbody = pGameObject.AddComponent<Rigidbody>();
        // Gravity is off so the projectile keeps a straight path. The Rigidbody is what lets it
        // raise collision events.
        rigidbody.useGravity = false;
    }

    void RemoveComponent<T>(GameObject pGameObject) where T : MonoBehaviour
    {
        var componentToBeRemoved = pGameObject.GetComponent<T>();
        Destroy(componentToBeRemoved);
    }
}
