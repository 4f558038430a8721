using UnityEngine;
using Gunplay.Game;

public class BannerObject : MonoBehaviour
{
    public GameplayCamp camp;
    public string MoblePath;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
