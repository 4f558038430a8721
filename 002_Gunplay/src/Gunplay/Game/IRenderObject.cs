/*
 * Interface for objects whose visibility is both read and set through a single property.
 */
using UnityEngine;
using TrueSync;

namespace Gunplay.Game
{
    /// <summary>
    /// 渲染物件介面。
    /// </summary>
    public interface IRenderObject
    {
        /// <summary>
        /// <para>表示該可視化物件是否為可視。</para>
        /// <para>若設置為存在，其子物件亦為可視。</para>
        /// </summary>
        bool IsVisible
        {
            get; set;
        }
    }
}
