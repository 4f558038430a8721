/*
 * Item list UI contract in CynoFen, with the same members as EvtaRio.Library.IItemListUIObject.
 * The two interfaces are separate types, so one cannot stand in for the other. An entry keeps an
 * Index and a settable OnSelected int callback, and receives add, change and remove notices by
 * index, with untyped data on change.
 */
using System;

namespace CynoFen
{
    /// <summary>
    /// 項目選單 UI 介面。
    /// </summary>
    public interface IItemListUIObject
    {
        /// <summary>
        /// 項目選單 UI 物件索引。
        /// </summary>
        int Index
        {
            get; set;
        }

        /// <summary>
        /// 已選擇項目回呼通知。
        /// </summary>
        Action<int> OnSelected
        {
            get; set;
        }

        /// <summary>
        /// 當加入項目時。
        /// </summary>
        /// <param name="index">變更項目索引</param>
        void OnAdd(int index);

        /// <summary>
        /// 當變更項目時。
        /// </summary>
        /// <param name="index">變更項目索引</param>
        void OnChanged(int index, System.Object itemData);

        /// <summary>
        /// 當移除項目時。
        /// </summary>
        /// <param name="index">變更項目索引</param>
        void OnRemove(int index);
    }
}
