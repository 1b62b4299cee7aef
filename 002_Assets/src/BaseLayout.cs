using UnityEngine;

/// <summary>
/// Base layout to extend from for any visual layout. This class does not take care of input handling and should be
/// implemented seperately.
/// </summary>
public abstract class BaseLayout : MonoBehaviour {
	
	/// <summary>
	/// Returns null unless the concrete layout implements ILayoutItemType for the requested item
	/// type, or when its Items list is null.
	/// </summary>
	public ItemType FindLayoutItem<ItemType>(string layoutName) where ItemType : LayoutItem
	{
		ILayoutItemType<ItemType> thisLayout = this as ILayoutItemType<ItemType>;
		
		if(thisLayout != null && thisLayout.Items != null)
			return (ItemType)thisLayout.Items.Find( (ItemType obj) => obj.layoutName == layoutName);
		
		return null;
	}
	
	
	/// <summary>
	/// Initializes the AR Rects. Must be called first before any other initializers.
	/// </summary>
	public abstract void InitARRects();
	
	/// <summary>
	/// Initializes the styles for all layout items.
	/// </summary>
	public abstract void InitStyles();
	
	/// <summary>
	/// Initializes all of the layout items.
	/// </summary>
	public abstract void InitLayoutItems();
}
