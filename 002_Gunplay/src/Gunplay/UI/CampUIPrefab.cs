/*
 * The HUD prefabs of one camp (indexed by camp): its HP bar and its auto-reload bar.
 */
using System;
using UnityEngine;

namespace Gunplay.UI
{
    [Serializable]
    public class CampUIPrefab
    {
        public GameObject HPBarPrefab;
        public GameObject AutoReloadBarPrefab;
    }
}
