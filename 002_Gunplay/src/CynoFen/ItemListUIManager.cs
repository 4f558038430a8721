/*
 * Keeps a list of item objects, tells every item about each add, remove or change, then renumbers
 * the items so each Index matches its list position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CynoFen
{
    public class ItemListUIManager<T> : MonoBehaviour where T : IItemListUIObject
    {
        protected List<T> listItems = new List<T>();

        public void Add(T item)
        {
            foreach (var o in listItems)
            {
                // Count before adding is the index the new item will receive; with three items
                // present, every item is told 3.
                o.OnAdd(listItems.Count);
            }
            // A selection from any item is routed to OnSelectedItem, which subclasses override.
            item.OnSelected = OnSelectedItem;
            listItems.Add(item);
            ResetIndex();
        }

        public void RemoveAt(int index)
        {
            foreach (var o in listItems)
            {
                o.OnRemove(index);
            }

            listItems.RemoveAt(index);

            ResetIndex();
        }

        public void Changed(int index, object itemData)
        {
            foreach (var o in listItems)
            {
                o.OnChanged(index, itemData);
            }
        }

        public void RemoveAllItem()
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                // Items are only notified here; Index values are not renumbered because the list
                // is emptied right after.
                listItems[i].OnRemove(i);
            }

            listItems.Clear();
        }

        protected virtual void OnSelectedItem(int index)
        {

        }

        private void ResetIndex()
        {
            for (int i = 0; i < listItems.Count; i++)
            {
                var o = listItems[i];
                o.Index = i;
            }
        }


    }
}
