/*
 * Keeps one lazily created, shared list of render objects without duplicates, and invokes
 * VisibleChangedCallback after each add or remove that actually changes the list. Clear empties
 * the list without invoking the callback.
 */
using System;
using System.Collections.Generic;
namespace Gunplay.Game
{

    public class RenderManager
    {
        private static RenderManager instance;

        public List<IRenderObject> ObjectList { get; private set; }
        /// <summary>
        /// Invoked with no arguments after each change in membership; when null, changes go
        /// unreported.
        /// </summary>
        public System.Action VisibleChangedCallback;
        public RenderManager()
        {
            ObjectList = new List<IRenderObject>();
        }

        public static RenderManager Instance
        {
            get
            {
                // The first access creates the instance, and later accesses return that same one.
                if (instance == null)
                {
                    instance = new RenderManager();
                }
                return instance;
            }
        }

        public void AddRenderObject(IRenderObject pRenderObject)
        {
            // Adding an object already in the list leaves the list unchanged and fires no
            // callback.
            if (!ObjectList.Contains(pRenderObject))
            {
                ObjectList.Add(pRenderObject);
                NotifyVisibleChanged();
            }
        }

        public void RemoveRenderObject(IRenderObject pRenderObject)
        {
            // Removing an object not in the list does nothing and fires no callback.
            if (ObjectList.Contains(pRenderObject))
            {
                ObjectList.Remove(pRenderObject);
                NotifyVisibleChanged();
            }
        }

        private void NotifyVisibleChanged()
        {
            if (VisibleChangedCallback != null)
            {
                VisibleChangedCallback();
            }
        }

        public void Clear()
        {
            ObjectList.Clear();
        }
    }
}
