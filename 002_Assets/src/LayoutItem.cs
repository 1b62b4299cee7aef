using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Layout item. The abstract base class for all GUI layout items that are rendered in OnGUI.
/// 
/// Subclasses that derive from this only need to implement DrawLayout, InitARRects and optionally InitStyles. The base
/// class handles and calls all other initializers and Render.
/// </summary>
[Serializable()]
public abstract class LayoutItem {
	
	/// <summary>
	/// The GUISkin sent to InitStyles. It is override-able in subclasses.
	/// </summary>
	protected GUISkin layoutSkin;
	
	/// <summary>
	/// The GUIStyle to render DrawLayout with. This is the equivalent to the alt-parameter in most GUI call methods.
	/// </summary>
	protected GUIStyle layoutStyle;
	
	/// <summary>
	/// The parent of this layout item. It can be null to represent this is the root object.
	/// </summary>
	protected LayoutItem parent;
	
	/// <summary>
	/// The rect in the local space of the parent layout item.
	/// </summary>
	public ARRect layoutRect;
	
	/// <summary>
	/// Rendering on/off boolean. The "alt"-parameter for GUI elements.
	/// </summary>
	public bool enabled = true;
	
	/// <summary>
	/// The name of the layout. This can be used for finding or debugging. It is not required.
	/// </summary>
	public string layoutName;
	
	/// <summary>
	/// The title of the layout item. This acts as the text for any text based layout components.
	/// </summary>
	public string layoutTitle;
	
	/// <summary>
	/// The image of the layout item. This acts as an image that can be used as the main image.
	/// </summary>
	public Texture2D layoutImage;
	
	/// <summary>
	/// The layout style name. This is used for retrieving the style to apply base properties to the GUIStyle that
	/// renders the DrawLayout operation.
	/// </summary>
	public string layoutStyleName = "Window";
	
	/// <summary>
	/// An empty name or a size of 0 or less leaves the style's font untouched. Otherwise the family
	/// must already be loaded in FontManager or styling throws.
	/// </summary>
	public string layoutFontName = string.Empty;
	public int layoutFontSize = 24;
	
	/// <summary>
	/// When off, no child is drawn, whether this item is enabled or not.
	/// </summary>
	public bool renderChildren = true;
	
	public bool renderChildrenWhenDisabled = false;
	
	/// <summary>
	/// Screen rect from the last draw, kept for inspecting placement.
	/// </summary>
	public Rect debugArea;
	
	/// <summary>
	/// Kept in step with each child's parent field by the Parent setter. List order is draw order.
	/// </summary>
	protected List<LayoutItem> children = new List<LayoutItem>();
	
	/// <summary>
	/// Setting a new parent moves this item from one child list to the other, and setting null
	/// detaches it. Re-assigning the same parent adds no duplicate.
	/// </summary>
	public LayoutItem Parent
	{
		get
		{
			return parent;
		}
		set
		{
			// setting it to another layout item.
			if(value != null)
			{
				// detach from the previous parent first so the item is only rendered once.
				if(parent != null && parent != value)
				{
					parent.children.Remove(this);
				}
				
				// if the parent doesn't already have this child, add it.
				// this avoids duplication since a list accepts duplicate values
				if(!value.children.Contains(this))
				{
					value.children.Add(this);
				}
				
				// assign the new parent itself.
				parent = value;
			}
			// passing a null parent to remove one
			else if(parent != null)
			{
				parent.children.Remove(this);
				parent = null;
			}
		}
	}
	
	/// <summary>
	/// Built fresh on every read, so a change to the title or image shows on the next draw.
	/// </summary>
	public GUIContent LayoutContent
	{
		get { return new GUIContent(layoutTitle, layoutImage); }
	}
	
	/// <summary>
	/// Initializes the AR Rect(s).
	/// </summary>
	public virtual void InitARRects()
	{
		// here for implementation
	}
	
	/// <summary>
	/// Initializes the styles using a GUISkin.
	/// </summary>
	/// <param name='skin'>
	/// Skin.
	/// </param>
	public virtual void InitStyles(GUISkin skin)
	{
		this.layoutSkin = skin;
		
		SetStyle(ref layoutStyle, layoutStyleName);
	}
	
	/// <summary>
	/// Sets the a particular layout style to the GUIStyle. It sets the style by value so any changes will not be reflected
	/// in the GUIStyle default in the GUISkin.
	/// </summary>
	/// <param name='styleToSet'>
	/// Style to set.
	/// </param>
	/// <param name='styleName'>
	/// Style name.
	/// </param>
	protected void SetStyle(ref GUIStyle styleToSet, string styleName)
	{
		if(layoutSkin != null)
		{
			if(!String.IsNullOrEmpty(layoutStyleName))
			{
				// Copies the skin style so per-item changes, such as tab backgrounds, do not leak
				// into the skin.
				GUIStyle skinStyle = new GUIStyle(layoutSkin.FindStyle(layoutStyleName));
				if(skinStyle != null)
				{
					styleToSet = skinStyle;
				}
				else
				{
					styleToSet = GUIStyle.none;
				}
			}
			else
			{
				styleToSet = GUIStyle.none;
			}
		}
		else
		{
			styleToSet = GUIStyle.none;
		}
		
		// Applied last, because assigning the style above replaces any font set earlier.
		SetStyleFont();
	}
	
	/// <summary>
	/// Sets the style font. Only call this after a style is initialized.
	/// </summary>
	private void SetStyleFont()
	{
		if(string.IsNullOrEmpty(layoutFontName))
			return;
		
		if(layoutFontSize <= 0)
			return;
		
		// Scales layoutFontSize by the current screen width and picks the closest loaded size.
		this.layoutStyle.font = FontManager.Instance.GetFontByResolution(layoutFontName, layoutFontSize);
	}
	
	/// <summary>
	/// Calls FontManager.Instance.GetFontByResolution and applys the font.
	/// </summary>
	/// <param name='fontName'>
	/// Font name.
	/// </param>
	/// <param name='fontSize'>
	/// Font size.
	/// </param>
	public void SetStyleFont(string fontName, int fontSize)
	{
		// The values are kept so a later InitStyles reapplies them to the fresh style copy.
		this.layoutFontName = fontName;
		this.layoutFontSize = fontSize;
		
		SetStyleFont();
	}
	
	/// <summary>
	/// Renders the layout item. If <param>enabled</param> is false, then only child layout items are called to Render,
	/// and only when renderChildrenWhenDisabled is set.
	/// </summary>
	public void Render()
	{
		// make sure the object is enabled (alt for GUILayoutItem object)
		if(enabled)
		{
			DrawLayout();
		}
		else if(renderChildrenWhenDisabled)
		{
			RenderChildren();
		}
	}
	
	/// <summary>
	/// DrawLayout subclasses only need to use this method. Everything else is handled in Render.
	/// 
	/// It has no parameters and is protected so that it cannot be called without using Render.
	/// </summary>
	protected virtual void DrawLayout()
	{
		// Children render after this item, so they draw over it.
		debugArea = layoutRect.GetRectAR();
		
		RenderChildren();
	}
	
	/// <summary>
	/// Adds a LayoutItem as a child and sets its parent to this in the same operation. It also by default locks the child's
	/// parent rect to this; if this object is moved the children move as well. This can be disabled by calling
	/// AddChild(LayoutItem, bool) instead.
	/// </summary>
	/// <param name='child'>
	/// Child.
	/// </param>
	public void AddChild(LayoutItem child)
	{
		AddChild(child, true);
	}
	
	/// <summary>
	/// Adds a LayoutItem as a child and sets its parent to this in the same operation.
	/// </summary>
	/// <param name='child'>
	/// Child.
	/// </param>
	/// <param name='useParentRect'>
	/// If true it will move with this LayoutItem - if false it it won't and is completely seperate.
	/// </param>
	public void AddChild(LayoutItem child, bool useParentRect)
	{
		child.Parent = this;
		// The child takes this item's skin, but its own style is rebuilt only when its InitStyles
		// runs.
		child.layoutSkin = this.layoutSkin;
		
		if(useParentRect)
		{
			// The child's rect becomes relative to this one, so moving this item moves the child.
			child.layoutRect.parent = this.layoutRect;
		}
	}
	
	/// <summary>
	/// Calls Render on each child that this object has.
	/// </summary>
	private void RenderChildren()
	{
		if(!renderChildren)
		{
			return;
		}
		
		// Children render in the order they were added.
		for(int i = 0; i < children.Count; ++i)
		{
			LayoutItem item = children[i];
			item.Render();
		}
	}
}
