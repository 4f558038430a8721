using UnityEngine;

/* 關卡編輯器資訊 LevelEditorView */
public class LevelEditorView : MonoBehaviour
{
    public string levelName = string.Empty;
    public string MapMobleName = string.Empty;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
