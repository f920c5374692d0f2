/*
 * Extends a scroll list with a row of sprite dots that shows which part of the list is in view.
 * Each frame, after the base update, the current dot plays animation 1 and the others play
 * animation 0. The current dot comes either from the scroll position or from the index of the
 * snapped item.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Вспомогательный функционал к UIScrollList.
/// </summary>
[AddComponentMenu("EZ GUI/Controls/Scroll List With Dots")]
public class UIScrollListWithDots : UIScrollList
{
    List<PackedSprite> m_Dots;
    /// <summary>
    /// When true, the dots follow the snapped item's index instead of the scroll position.
    /// </summary>
    public bool m_Work_With_Snap_Item;

    protected override void Update()
    {
        base.Update();
        if (m_Dots!=null)
        {
            if (!m_Work_With_Snap_Item)
            {
                // When scrolled past either end, only the dot at that end is set, and the other
                // dots keep their last animation.
                if (ScrollPosition > 1)
                    m_Dots[m_Dots.Count - 1].PlayAnim(1);
                else if (ScrollPosition < 0)
                    m_Dots[0].PlayAnim(1);
                else
                {
                    // Each dot covers an equal slice of the scroll range: with 4 dots, r = 0.25,
                    // so a position of 0.6 lights dot 2. The last dot also takes the end position 1.
                    float r = 1 / (float)m_Dots.Count;
                    for (int i = 0; i < m_Dots.Count; i++)
                    {
                        if (ScrollPosition >= r * i && (ScrollPosition < r * (i + 1) || i == m_Dots.Count - 1))
                            m_Dots[i].PlayAnim(1);
                        else
                            m_Dots[i].PlayAnim(0);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_Dots.Count; i++)
                {
                    // Dot i matches item i, so dots beyond the item count never light.
                    if (i == GetIdSnappedItem())
                        m_Dots[i].PlayAnim(1);
                    else
                        m_Dots[i].PlayAnim(0);
                }
            }
        }
    }

    /// <summary>
    /// Items are compared by reference, so a matching copy would not count.
    /// </summary>
    protected int GetIdSnappedItem()
    {
        for (int i = 0; i < items.Count; i++)
            if ((object)items[i] == (object)SnappedItem)
                return i;
        // Returns 0 when no item matches, so the first dot lights in that case.
        return 0;
    }

    /// <summary>
    /// The order in which dots are added sets which scroll slice and which item each dot stands
    /// for.
    /// </summary>
    public void AddDot(PackedSprite ps)
    {
        if (m_Dots == null)
            m_Dots = new List<PackedSprite>();
        
        m_Dots.Add(ps);
    }
}
