using UnityEngine;
using Gunplay.Game;

//TransForm資訊：英雄物件 LeaderObject
public class LeaderObject : MonoBehaviour {
    public GameplayCamp camp;
    public string MoblePath;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
