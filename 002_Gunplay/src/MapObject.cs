using UnityEngine;

//TransForm資訊：地圖物件 MapObject
public class MapObject : MonoBehaviour
{
    public string FileName;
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
