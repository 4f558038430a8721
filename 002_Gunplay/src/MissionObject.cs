/*
 * Component that stores a mission's Name, MoblePath and camp.
 */
using UnityEngine;
using Gunplay.Game;

/* 任務物件 MissionObject */
public class MissionObject : MonoBehaviour {
    public string Name;
    public string MoblePath;
    public GameplayCamp camp;
}
