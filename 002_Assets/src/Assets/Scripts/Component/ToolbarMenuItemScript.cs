using UnityEngine;

/// <summary>
/// An item of the level editor's palette (EditorButtonsScript): the picture of its button and the prefab it places.
/// The "Pens" item shows the pen the PenTool draws with.
/// </summary>
public class ToolbarMenuItemScript : MonoBehaviour
{
    public Texture2D toolbarTexture;
    public GameObject prefab;
}
