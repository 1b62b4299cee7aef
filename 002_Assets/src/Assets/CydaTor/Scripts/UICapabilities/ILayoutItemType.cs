/*
 * A contract for exposing a list of layout items, where the generic constraint requires ItemType
 * to derive from LayoutItem.
 */
using System.Collections.Generic;

public interface ILayoutItemType<ItemType> where ItemType : LayoutItem
{
    List<ItemType> Items { get; }
}
