using UnityEngine;

/// <summary>
/// The level editor's palette, shown in editor mode (InitToolbar activates its object): a button for each item
/// (obstacles, enemies, backgrounds, the pen), and "save" (SaveDialog, of the items as they stand). InitToolbar asks GetPrefab which item the mouse went down on.
/// </summary>
public class EditorButtonsScript : MonoBehaviour
{
    public ToolbarMenuItemScript[] items;
    public ARRect buttonRect;
    public Vector2[] buttonPositions;
    public Vector2 saveButtonPosition = new Vector2(0.94f, 0.18f);

    void OnGUI()
    {
        for (int i = 0; i < items.Length && i < buttonPositions.Length; i++)
        {
            // the press itself is read by InitToolbar.Update (GetPrefab)
            if (items[i] != null && items[i].toolbarTexture != null)
            {
                GUI.Button(buttonRect.GetRectAR(buttonPositions[i]), items[i].toolbarTexture);
            }
        }

        if (GUI.Button(buttonRect.GetRectAR(saveButtonPosition), "save"))
        {
            // SaveFunctions resumes the items' stored state before writing them: store the level as it stands
            (FindObjectOfType(typeof(InitToolbar)) as InitToolbar).SaveState();
            DialogManager.Instance.ShowDialog<SaveDialog>(-10);
        }
    }

    // the prefab of the item at mousePos (GUI coordinates), or null
    public GameObject GetPrefab(Vector3 mousePos)
    {
        for (int i = 0; i < items.Length && i < buttonPositions.Length; i++)
        {
            if (items[i] != null && buttonRect.GetRectAR(buttonPositions[i]).Contains(mousePos))
            {
                return items[i].prefab;
            }
        }
        return null;
    }
}
