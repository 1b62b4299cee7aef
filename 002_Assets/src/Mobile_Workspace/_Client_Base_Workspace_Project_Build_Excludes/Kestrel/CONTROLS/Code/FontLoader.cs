using UnityEngine;

public class FontLoader : MonoBehaviour 
{
    public string[] FontsToLoad;

    public FontLoader()
    {
    }

    /// <summary>
    /// Loads each listed font directory only if FontManager does not report it loaded, so several
    /// loaders can list the same directory.
    /// </summary>
    void Awake() 
    {
        foreach(var font in FontsToLoad)
        {
            if(!FontManager.Instance.IsDirectoryLoaded(font))
                FontManager.Instance.LoadFonts(font);
        } 
    }

    // Use this for initialization
    void Start () 
    {
        
    }
    
    // Update is called once per frame
    void Update () 
    {
        
    }
}
