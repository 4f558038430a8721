/*
 * Keeps an ordered list of item views, broadcasts adds, removals and data changes to every item,
 * and keeps each item's Index equal to its list position; subclasses react to selection by
 * overriding OnSelectedItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace EvtaRio.Library
{
    public class ItemListUIManager<T> : MonoBehaviour where T : IItemListUIObject
    {
        protected List<T> listItems = new List<T>();

        public void Add(T item)
        {
            foreach ( T childItem in listItems )
            {
                // Existing items hear the index the new item will take, which is the current
                // count, before it is appended.
                childItem.OnAdd(listItems.Count);
            }
            item.OnSelected = OnSelectedItem;
            listItems.Add(item);
            ResetIndex();
        }

        public void RemoveAt(int index)
        {
            foreach (T childItem in listItems)
            {
                // The item being removed is notified too: for items 0, 1 and 2 and RemoveAt(1),
                // all three get OnRemove(1), and the two left are then renumbered 0 and 1.
                childItem.OnRemove(index);
            }
            listItems.RemoveAt(index);
            ResetIndex();
        }

        public void Changed(int index, object itemData)
        {
            foreach (T childItem in listItems)
            {
                childItem.OnChanged(index, itemData);
            }
        }

        public T GetItem(int pIndex)
        {
            return listItems[pIndex];
        }

        public void RemoveAllItem()
        {
            for (int index = 0; index < listItems.Count; index++)
            {
                listItems[index].OnRemove(index);
            }
            listItems.Clear();
        }

        protected virtual void OnSelectedItem(int index)
        {

        }

        private void ResetIndex()
        {
            for (int index = 0;index < listItems.Count; index ++)
            {
                T childItem = listItems[index];
                childItem.Index = index;
            }
        }
    }
}
