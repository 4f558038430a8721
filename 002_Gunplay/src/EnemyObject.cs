using UnityEngine;

/* 觸發敵人物件 EnemyObject */
public class EnemyObject : MonoBehaviour {

    public int EnemyId;

    public bool IsElectrTower = false;

    public bool IsBOSS = false;

    public Vector3 ThisSize = new Vector3(1, 1, 1);

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
