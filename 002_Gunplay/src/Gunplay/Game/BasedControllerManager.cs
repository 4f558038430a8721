/*
 * Keeps a scene-wide registry of BasedController objects, reached through the static Instance set
 * in Awake, and answers lookups by list index, layer name and camp byte. Lookups scan the list in
 * insertion order and return the first match, or null or default when nothing matches. The manager
 * also owns the registered objects: StopActions sends a call to each one, and destroying the
 * manager destroys every registered game object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.Game
{
    /// <summary>
    /// 追蹤所有 BasedController 實體,供子系統查詢全局相關訊息
    /// </summary>
    public class BasedControllerManager : MonoBehaviour
    {
        public static BasedControllerManager Instance { get; set; }
        public List<BasedController> Controllers { get; private set; }
        public int FinishLeaderNumber = 0;

        public BasedControllerManager()
        {
            // Created in the constructor so the list exists before Awake, even on a duplicate that
            // Awake then destroys.
            this.Controllers = new List<BasedController>();
        }

        private void Awake()
        {
            // The first instance wins; a later one destroys its whole GameObject, not just this
            // component.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
            }
        }

        /// <summary>
        /// 以Index方式存取 Controllers
        /// </summary>
        /// <param name="index">索引值</param>
        public BasedController this[int index]
        {
            get
            {
                // Indices at or past Count give null; a negative index still reaches the list and
                // throws.
                if (index >= this.Controllers.Count)
                    return null;
                return this.Controllers[index];
            }
            set
            {
                // Setting within range replaces, setting exactly at Count appends, and any index
                // beyond is ignored; e.g. with 2 entries, index 2 appends and index 5 does
                // nothing.
                if (index < this.Controllers.Count)
                {
                    this.Controllers[index] = value;
                }
                else if (index == this.Controllers.Count)
                {
                    this.Controllers.Add(value);
                }
            }
        }
        public void AddControllers(BasedController[] pControllers) //給 大分隊使用
        {
            for (int i = 0; i < pControllers.Length; i++)
                this.AddController(pControllers[i]);
        }
        public void AddController(BasedController pController)
        {
            // Contains keeps each controller in the list once, so AddControllers can be given
            // overlapping arrays.
            if (!this.Controllers.Contains(pController))
                this.Controllers.Add(pController);
        }
        public BasedController GetControllerByIndex(int index)
        {
            if (this.Controllers.Count > index)
            {
                return this.Controllers[index];
            }
            return null;
        }
        public T GetControllerByIndex<T>(int index)
        {
            if (this.Controllers.Count > index)
            {
                var controller = this.Controllers[index];
                // A hard cast through object, which throws InvalidCastException when the entry is
                // not a T, unlike GetController<T>, which tests the type first.
                return (T)(object)controller;
            }
            return default(T);
        }
        public BasedController GetControllerByLayerName(string layerName)
        {
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                if (this.Controllers[i].ObjectLayer == layerName)
                {
                    return this.Controllers[i];
                }
            }
            return null;
        }
        public List<BasedController> GetControllersByLayerName(string layerName)
        {
            List<BasedController> layerPlayers = new List<BasedController>();
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                if (this.Controllers[i].ObjectLayer == layerName)
                {
                    layerPlayers.Add(this.Controllers[i]);
                }
            }
            return layerPlayers;
        }
        public BasedController GetController(byte pCamp)
        {
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                if (this.Controllers[i].Camp == pCamp)
                {
                    return this.Controllers[i];
                }
            }
            return null;
        }
        public BasedController GetControllerExceptCamp(byte exceptCamp)
        {
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                if (this.Controllers[i].Camp != exceptCamp)
                {
                    return this.Controllers[i];
                }
            }
            return null;
        }
        public T GetController<T>(byte pCamp)
        {
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                if (this.Controllers[i].Camp == pCamp)
                {
                    object thing = this.Controllers[i];
                    // A camp match of the wrong type is skipped and the search goes on to later
                    // entries.
                    if (thing is T)
                    {
                        return (T)thing;
                    }
                }

            }
            return default(T);
        }
        public Transform[] GetControllerTransforms()
        {
            // Array order follows list order, one transform per entry.
            Transform[] transforms = new Transform[this.Controllers.Count];
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                transforms[i] = this.Controllers[i].gameObject.transform;
            }
            return transforms;
        }
        public void StopActions()
        {
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                this.Controllers[i].StopAction();
            }
        }
        public int GetCampCount(byte pCamp)
        {
            int counter = 0;
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                if (this.Controllers[i].Camp == pCamp)
                {
                    counter++;
                }
            }
            return counter;
        }        //同陣營怪物數量
        /// <summary>
        /// Counts entries in the camp exactly as GetCampCount does.
        /// </summary>
        public int GetCampLeaderNumber(byte camp)
        {
            int counter = 0;
            for (int i = 0; i < this.Controllers.Count; i++)
            {
                var enemy = this.Controllers[i];
                if (enemy.Camp == camp)
                {
                    counter++;
                }
            }
            return counter;
        }

        private void OnDestroy()
        {
            if (this.Controllers != null)
            {
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    // Unity's overloaded null check also skips controllers already destroyed
                    // elsewhere.
                    if (this.Controllers[i] != null && this.Controllers[i].gameObject != null)
                        Destroy(this.Controllers[i].gameObject);
                }
                // Clearing drops references to objects whose destruction was just requested, since
                // Destroy takes effect later in the frame.
                this.Controllers.Clear();
            }
        }
    }
}
