/*
 * Places a pooled skill object on the ground for a given character. Any other character removes it
 * by touching it, or it removes itself after a set time. Awake makes sure the controller, collider
 * and TSTransform components exist, and Initialized must then be called to set up the skill,
 * radius and particles. AutoRemove puts the object's RandomIndex back into
 * GameObjectHolder.RandomBuffList and returns the object to the pool.
 */
using Gunplay.Data;
using Gunplay.Game;
using TrueSync;
using UnityEngine;
using CynoFen;

public class StageRandomLoopBuffObject : MonoBehaviour
{
    private CharacterInputController owner;
    private SkillProjectileController controller;
    private SphereCollider sc;
    private ParticleSystem ps;
    private int RandomIndex;

    private void Awake()
    {
        controller = gameObject.GetComponent<SkillProjectileController>();
        sc = gameObject.GetComponent<SphereCollider>();
        // Unlike the other components, the ParticleSystem is not added when missing. Initialized
        // calls ps.Play, so a child ParticleSystem must already exist.
        ps = gameObject.GetComponentInChildren<ParticleSystem>();

        if (controller == null)
        {
            controller = gameObject.AddComponent<SkillProjectileController>();
        }

        if (sc == null)
        {
            sc = gameObject.AddComponent<SphereCollider>();
        }

        if (gameObject.GetComponent<TrueSync.TSTransform>() == null)
        {
            gameObject.AddComponent<TSTransform>();
        }
    }

    public void Initialized(CharacterInputController deadPlayer, int skillId, int duration, int randomIndex)
    {
        var pos = transform.position.ToTSVector();

        controller.OnInitialization();

        owner = deadPlayer;
        controller.owner = deadPlayer.owner;

        controller.InitAttributes(pos, deadPlayer, SkillDataManager.Instance.Find(skillId));
        controller.PlaceOnTheGround(gameObject.transform.localPosition.ToTSVector());

        RandomIndex = randomIndex;

        sc.radius = 2;

        ps.Play();

        // The duration is in seconds, since Invoke takes seconds.
        Invoke("AutoRemove", duration);
    }

    private void OnTriggerEnter(Collider other)
    {
        var temp = other.gameObject.GetComponent<CharacterInputController>();
        if (temp != null)
        {
            // Touches by the character passed to Initialized are ignored.
            if (temp != owner)
            {
                AutoRemove();
            }
        }
    }

    private void AutoRemove()
    {
        gameObject.SetActive(false);
        GameObjectHolder.Instance.RandomBuffList.Add(RandomIndex);
        GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(gameObject);
        // Cancelling the pending timer keeps an early removal by touch from running AutoRemove
        // again on the pooled object.
        CancelInvoke("AutoRemove");
    }
}
