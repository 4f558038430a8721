/*
 * Contract for a UI entry in an item list. It keeps a settable Index and a settable OnSelected
 * callback that takes an int. The list notifies it by index when an item is added, changed or
 * removed. OnChanged also passes the new item data as an untyped object, so implementations must
 * cast it themselves.
 */
using System;

namespace EvtaRio.Library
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
            // Setter lets the owner replace the selection handler. Assigning null leaves no
            // handler attached.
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
