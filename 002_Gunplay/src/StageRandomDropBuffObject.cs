/*
 * Animates a dropped buff pickup along a randomized arc, then replaces it with a looping buff
 * effect where it lands. StartDrop sets the start position and picks random speeds, distance and
 * height. Update moves it each frame while FlyType is true. When its height falls to -1 it shows
 * the loop effect, which receives the dead player, skill, duration and index. It then parks
 * itself, deactivates and returns to the shared object pool.
 */
using UnityEngine;

public class StageRandomDropBuffObject : MonoBehaviour
{
    public Vector3 nowPos;
    /// <summary>
    /// Its x value scales both horizontal speeds, and with the default y of 0 the straight vertical
    /// term in Update adds nothing.
    /// </summary>
    public Vector3 targetPos = new Vector3(-30, 0, 0);

    private float speed = 0.4f;
    private float speedx = 0.4f;
    private float speedz = 0.4f;

    public int SkillID;
    public int Duration;


    public bool FlyType = false;

    private float TotalThrowDistance = 25;

    /// <summary>
    /// Grows by a fixed 0.42 per frame, not per second, and drives the arc: rising while below half
    /// of TotalThrowDistance, then falling.
    /// </summary>
    private float CurThrowDistance = 0;

    private float height = 100;

    private int RandomIndex;

    private GameObject LoopEffect;

    private Gunplay.Game.CharacterInputController DeadPlayer;

    private ParticleSystem ps;

    private void Awake()
    {
        // The Rigidbody is made kinematic without gravity so movement comes only from Update. The
        // object is parked far away until StartDrop places it.
        ps = this.gameObject.GetComponentInChildren<ParticleSystem>();
        Rigidbody r = this.gameObject.GetComponent<Rigidbody>();
        if (r == null)
        {
            r = this.gameObject.AddComponent<Rigidbody>();
        }
        SphereCollider s = this.gameObject.GetComponent<SphereCollider>();
        if (s == null)
        {
            s = this.gameObject.AddComponent<SphereCollider>();
        }
        r.useGravity = false;
        r.isKinematic = true;
        s.radius = 1.5f;

        this.gameObject.transform.position = new Vector3(-1000, 0, -1000);
    }

    public void SetSkillID(int skillid)
    {
        SkillID = skillid;
    }

    public void SetDuration(int duration)
    {
        Duration = duration;
    }

    /// <summary>
    /// Each horizontal speed gets a magnitude of 0.3 to 0.5 and a random sign. The integer Range
    /// calls return 20 to 24 for distance and 90 to 99 for height, because their upper bound is
    /// exclusive.
    /// </summary>
    public void RandomData()
    {
        speedx = Random.Range(0.3f, 0.5f);
        if (Random.value < 0.5f)
        {
            speedx *= -1f;
        }
        speedz = Random.Range(0.3f, 0.5f);
        if (Random.value < 0.5f)
        {
            speedz *= -1f;
        }
        TotalThrowDistance = Random.Range(20, 25);
        height = Random.Range(90, 100);
    }

    /// <summary>
    /// The loop effect stays hidden until landing, and ps must already have been found in Awake.
    /// </summary>
    public void StartDrop(Vector3 pos, GameObject loopEffect,int randomIndex, Gunplay.Game.CharacterInputController deadPlayer)
    {
        nowPos = pos;
        this.gameObject.transform.localPosition = nowPos;
        LoopEffect = loopEffect;
        RandomIndex = randomIndex;
        DeadPlayer = deadPlayer;
        RandomData();
        this.gameObject.SetActive(true);
        LoopEffect.SetActive(false);
        FlyType = true;
        ps.Play();
    }

    public void Update()
    {
        if (FlyType)
        {
            // Example: speedx 0.4, a frame of 0.02 seconds and targetPos.x of -30 move x by -0.24.
            nowPos.x += speedx * Time.deltaTime * targetPos.x;
            nowPos.z += speedz * Time.deltaTime * targetPos.x;


            float RateForDouble = 0f;
            if (TotalThrowDistance > 0)
            {
                // Goes from 0.5 down to 0.5 - 1 = -0.5 as CurThrowDistance reaches the total,
                // turning upward motion into a fall.
                RateForDouble = 0.5f - CurThrowDistance / TotalThrowDistance;
            }

            nowPos.y += speed * Time.deltaTime * targetPos.y + height * Time.deltaTime * RateForDouble;

            UnityEngine.AI.NavMeshHit navHit;
            var TempNowPos = new UnityEngine.Vector3(nowPos.x, 0, nowPos.z);

            // The full position is applied only where the ground point is within 1 unit of the
            // NavMesh. Otherwise only the height changes, so the pickup never drifts off walkable
            // ground, although nowPos keeps advancing.
            if (UnityEngine.AI.NavMesh.SamplePosition(TempNowPos, out navHit, 1.0f, UnityEngine.AI.NavMesh.AllAreas))
            {
                this.gameObject.transform.position = nowPos;
            }
            else
            {
                this.gameObject.transform.position = new UnityEngine.Vector3(this.gameObject.transform.position.x, nowPos.y, this.gameObject.transform.position.z);
            }

            if (CurThrowDistance < TotalThrowDistance)
            {
                CurThrowDistance += 0.42f;
            }
        }

        // Landing is judged from nowPos.y, not the transform, and the loop effect is placed at the
        // transform's last x and z.
        if (nowPos.y <= -1 && FlyType)
        {
            CurThrowDistance = 0f;
            ShowLoopBuffEffect();
            FlyType = false;
            this.gameObject.transform.position = new Vector3(-1000, 0, -1000);
            this.gameObject.SetActive(false);
            Gunplay.Game.GameObjectHolder.Instance.ObjectPool.ReturnObjectToPool(this.gameObject);
        }
    }

    private void ShowLoopBuffEffect()
    {
        // Placed at ground height 0, and the component is added if the prefab lacks it.
        LoopEffect.transform.localPosition = new Vector3(this.gameObject.transform.position.x, 0, this.gameObject.transform.position.z);
        LoopEffect.SetActive(true);
        StageRandomLoopBuffObject stageRandomLoopBuffObject = LoopEffect.GetComponent<StageRandomLoopBuffObject>();
        if (stageRandomLoopBuffObject == null)
        {
            stageRandomLoopBuffObject = LoopEffect.AddComponent<StageRandomLoopBuffObject>();
        }
        stageRandomLoopBuffObject.Initialized(DeadPlayer, SkillID, Duration, RandomIndex);
    }
}
