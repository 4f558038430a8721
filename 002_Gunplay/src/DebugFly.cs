/*
 * While FlyType is set, moves the object along x by targetPos.x. In Throw mode it also moves along
 * an arc that rises then falls, and otherwise posy just follows the transform.
 * TriggerEnterCallBack is raised when y is at or below zero and on a trigger contact with
 * targetGobj.
 */
using Gunplay;
using UnityEngine;
using EvtaRio.Library;
using System;

public class DebugFly : MonoBehaviour
{
    private float posx;
    private float posy;
    public Vector3 nowPos;
    public System.Action TriggerEnterCallBack;
    public bool FlyType;
    public FlyMode flyMode;
    public Vector3 targetPos = new Vector3(-30, 0, 0);
    public GameObject targetGobj;
    private float CurThrowDistance = 0f;
    private float TotalThrowDistance = 25f;
    private float speed = 0.4f;
    public void Start()
    {
        nowPos = gameObject.transform.position;
        posx = nowPos.x;
        posy = nowPos.y;
        gameObject.AddComponent<Rigidbody>();
    }

    public void Update()
    {
        if (FlyType)
        {

            posx = posx + speed * Time.deltaTime * targetPos.x;
            nowPos.x = posx;
            if (flyMode == FlyMode.Throw)
            {
                var _rate = 0f;
                if (TotalThrowDistance > 0)
                {
                    _rate = 0.5f - CurThrowDistance / TotalThrowDistance;
                }
                // The lift term is positive until CurThrowDistance reaches half of
                // TotalThrowDistance, after which it pulls the object down.
                posy = posy + speed * Time.deltaTime * targetPos.y + 100f * Time.deltaTime * _rate;
                nowPos.y = posy;
                Debug.Log(nowPos);
            }
            else
            {
                // Keeping posy in step with the transform lets a later switch to Throw continue
                // from the current height.
                posy = gameObject.transform.position.y;             
            }
            gameObject.transform.position = nowPos;

            if (CurThrowDistance < TotalThrowDistance)
            {
                CurThrowDistance += 0.42f;
            }

        }
        // The object is not destroyed here, so this callback repeats every frame while y stays at
        // or below zero.
        if (nowPos.y <= 0)
        {
            TriggerEnterCallBack();
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        // Contacts with any other collider are ignored.
        if (other.gameObject != targetGobj)
        {
            return;
        }
        TriggerEnterCallBack();
    }


}
