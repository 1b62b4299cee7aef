/*
 * Shows an owner preview window containing a picture, a title and a description label, rendered
 * from OnGUI through the window. Start styles all four items with the menu skin, then parents the
 * other three to the window so their rects take the window's rect as parent. Owner is only stored
 * here.
 */
using UnityEngine;

public class OwnerPreviewLayout : BaseLayout {
	
	public WindowLayoutItem ownerWindow;
	public TextureLayoutItem ownerPic;
	
	public LabelLayoutItem title;
	public LabelLayoutItem description;
	
	private OwnerResponse owner;

	public OwnerResponse Owner
	{
		get { 
			return owner;
		}
		set { 
			owner = value;
		}
	}	
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	// Use this for initialization
	void Start () {
		InitLayoutItems();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI()
	{
		ownerWindow.Render();
	}
	
	public override void InitARRects ()
	{
		
	}

	public override void InitStyles ()
	{
		
	}	

	public override void InitLayoutItems ()
	{
		// Initialize Styles
		ownerWindow.InitStyles(MenuManager.Instance.menuSkin); // do ALL initialization here!
		ownerPic.InitStyles(MenuManager.Instance.menuSkin);
		title.InitStyles(MenuManager.Instance.menuSkin);
		description.InitStyles(MenuManager.Instance.menuSkin);
		
		ownerWindow.AddChild(ownerPic);
		ownerWindow.AddChild(title);
		ownerWindow.AddChild(description);
	}
}
