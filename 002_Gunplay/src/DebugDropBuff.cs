/*
 * Moves its object along a thrown arc each frame while FlyType is set. Once y reaches zero it
 * reports the landing point and destroys the object. Start captures the start position and adds a
 * Rigidbody. RandomData, if called, varies the horizontal speeds, the throw length and the lift.
 * Both horizontal speeds are scaled by targetPos.x.
 */
using Gunplay;
using UnityEngine;
using EvtaRio.Library;
using System;

public class DebugDropBuff : MonoBehaviour
{
    private float posx;
    private float posz;
    private float posy;
    public Vector3 nowPos;
    public System.Action<Vector3> TriggerEnterCallBack;
    public bool FlyType;
    public FlyMode flyMode;
    public Vector3 targetPos = new Vector3(-30, 0, 0);
    public GameObject targetGobj;
    private float CurThrowDistance = 0f;
    private float speed = 0.4f;
    private float speedx = 0.4f;
    private float speedz = 0.4f;
    private float TotalThrowDistance = 25f;
    private ParticleSystem ps;
    private float height = 100;
    public void Start()
    {
        nowPos = gameObject.transform.position;
        posx = nowPos.x;
        posy = nowPos.y;
        posz = nowPos.z;
        gameObject.AddComponent<Rigidbody>();
        ps = gameObject.GetComponentInChildren<ParticleSystem>();
    }

    public void RandomData()
    {
        speedx = UnityEngine.Random.Range(-0.4f, 0.4f);
        speedz = UnityEngine.Random.Range(-0.4f, 0.4f);
        TotalThrowDistance = UnityEngine.Random.Range(15f, 25f);
        height = UnityEngine.Random.Range(80, 100);
    }

    public void Update()
    {
        if (FlyType)
        {

            posx = posx + speedx * Time.deltaTime * targetPos.x;
            posz = posz + speedz * Time.deltaTime * targetPos.x;
            nowPos.x = posx;
            nowPos.z = posz;
            var _rate = 0f;
            if (TotalThrowDistance > 0)
            {
                // The rate falls from 0.5 toward -0.5. For example, with TotalThrowDistance 25 it
                // stays positive until 12.5, about 30 steps of 0.42, so the object rises and then
                // falls.
                _rate = 0.5f - CurThrowDistance / TotalThrowDistance;
            }
            posy = posy + speed * Time.deltaTime * targetPos.y + height * Time.deltaTime * _rate;
            nowPos.y = posy;
            gameObject.transform.position = nowPos;

            if (CurThrowDistance < TotalThrowDistance)
            {
                // This step is taken once per frame and is not scaled by deltaTime.
                CurThrowDistance += 0.42f;
            }

        }
        // The object is destroyed even when it is not flying. TriggerEnterCallBack is invoked
        // without a null check, so it must be set before a flying object lands.
        if (nowPos.y <= 0)
        {
            if (FlyType)
            {
                gameObject.GetComponent<Rigidbody>().useGravity = false;
                gameObject.GetComponent<Rigidbody>().isKinematic = true;
                TriggerEnterCallBack(gameObject.transform.position);
            }       
            FlyType = false;
            Destroy(gameObject);
        }
    }
}
