/*
 * Scales and places rectangles designed for an 800x480 reference to the real screen or to a parent
 * rectangle. A rectangle is scaled by the ratio of the available size to the reference, with
 * either factor optionally recomputed from the other and the rectangle's own width-to-height
 * ratio. Its alignment anchor is then put at a position given as a fraction of that size. ARRect
 * holds these settings and a parent link; its GetRectAR resolves the parent first, recursively, so
 * nested layouts scale inside their containers.
 */
using UnityEngine;

//ARM = Aspect Ratio Manager
public class ARM
{
    /// <summary>
    /// Reference size: scale factors and pixel positions are divided by it.
    /// </summary>
    public static Vector2 TargetAspectRatio = new Vector2(800, 480);

    private ARM(){}

    ~ARM(){}

    /// <summary>
    /// Example with neither WIDTH nor HEIGHT preservation: a 1600x960 screen gives factors 2 and 2,
    /// so a 100x50 rect becomes 200x100; MIDDLE_CENTER offsets it to (-100,-50), and position
    /// (0.5,0.5) places it at (700,430).
    /// </summary>
    public static Rect GetRectAR(Alignment alignment, PreserveAR preservation, Rect rect, Vector2 screenPosition)
    {
        float squareAR = rect.width/rect.height;

        Rect rectAR = new Rect();

        Vector2 aspectRatio = new Vector2(Screen.width,Screen.height);
        
        float wRatio = aspectRatio.x / TargetAspectRatio.x;
        float hRatio = aspectRatio.y / TargetAspectRatio.y;
        
        // WIDTH sets the width factor to the height factor times the rect's width/height; HEIGHT
        // sets the height factor to the width factor divided by it.
        if(preservation == PreserveAR.WIDTH)
            wRatio = hRatio * squareAR;
        else if(preservation == PreserveAR.HEIGHT)
            hRatio = wRatio / squareAR;
        
        Vector2 aspectRatioModifier = new Vector2(wRatio,hRatio);
        
        rectAR.width =  rect.width * aspectRatioModifier.x;
        rectAR.height = rect.height * aspectRatioModifier.y;
        
        float w = rectAR.width;
        float h = rectAR.height;
        
        //Alignment calculation
        switch(alignment)
        {
            // Offsets put the chosen anchor of the rect at the position; an alignment value not
            // listed leaves x and y at 0, as TOP_LEFT does.
            case Alignment.TOP_LEFT:
                rectAR.x = 0;
                rectAR.y = 0;
                break;
            case Alignment.TOP_CENTER:
                rectAR.x = -w/2;
                rectAR.y = 0;
                break;
            case Alignment.TOP_RIGHT:
                rectAR.x = -w;
                rectAR.y = 0;
                break;

            case Alignment.BOTTOM_CENTER:
                rectAR.x = -w/2;
                rectAR.y = -h;
                break;
            case Alignment.BOTTOM_LEFT:
                rectAR.x = 0;
                rectAR.y = -h;
                break;
            case Alignment.BOTTOM_RIGHT:
                rectAR.x = -w;
                rectAR.y = -h;
                break;

            case Alignment.MIDDLE_CENTER:
                rectAR.x = -w/2;
                rectAR.y = -h/2;
                break;
            case Alignment.MIDDLE_LEFT:
                rectAR.x = 0;
                rectAR.y = -h/2;
                break;
            case Alignment.MIDDLE_RIGHT:
                rectAR.x = -w;
                rectAR.y = -h/2;
                break;
        }
   
        rectAR.x += Screen.width * screenPosition.x;
        rectAR.y += Screen.height * screenPosition.y;

        
        return rectAR;
    }

    public static Rect GetRectAR(Alignment alignment, PreserveAR preservation, Rect rect, GameObject owner)
    {
        // The owner's world x and y are used directly as screen fractions.
        Vector3 pos = owner.transform.position;

        return GetRectAR(alignment,preservation,rect, new Vector2(pos.x, pos.y));
    }

    public static Rect GetRectAR(Alignment alignment, PreserveAR preservation, GameObject owner, Vector2 size)
    {
        return GetRectAR(alignment, preservation, new Rect(0, 0, size.x, size.y), owner);
    }

    /// <summary>
    /// The container is the parent ARRect if set, else parentRect, else the full screen. The result
    /// is relative to the container's top-left, because only its size, not its x and y, is used.
    /// </summary>
    public static Rect GetRectAR(ARRect rect)
    {
        float squareAR = rect.rect.width/rect.rect.height;

        Rect rectAR = new Rect();

        Rect screenRect = new Rect(0, 0, Screen.width, Screen.height);

       if(rect.parent != null){
            screenRect = rect.parent.GetRectAR();
        }else if(rect.parentRect != null){
            screenRect = (Rect)rect.parentRect;
        }

        Vector2 aspectRatio = new Vector2(screenRect.width,screenRect.height);
        
        float width = aspectRatio.x;
        float height = aspectRatio.y;
        
        float wRatio = width / TargetAspectRatio.x;
        float hRatio = height / TargetAspectRatio.y;
        
        if(rect.preservation == PreserveAR.WIDTH)
            wRatio = hRatio * squareAR;
        else if(rect.preservation == PreserveAR.HEIGHT)
            hRatio = wRatio / squareAR;
        
        Vector2 aspectRatioModifier = new Vector2(wRatio,hRatio);
        
        rectAR.width =  rect.rect.width * aspectRatioModifier.x;
        rectAR.height = rect.rect.height * aspectRatioModifier.y;
        
        float w = rectAR.width;
        float h = rectAR.height;
        
        //Alignment calculation
        switch(rect.alignment)
        {
            case Alignment.TOP_LEFT:
                rectAR.x = 0;
                rectAR.y = 0;
                break;
            case Alignment.TOP_CENTER:
                rectAR.x = -w/2;
                rectAR.y = 0;
                break;
            case Alignment.TOP_RIGHT:
                rectAR.x = -w;
                rectAR.y = 0;
                break;

            case Alignment.BOTTOM_CENTER:
                rectAR.x = -w/2;
                rectAR.y = -h;
                break;
            case Alignment.BOTTOM_LEFT:
                rectAR.x = 0;
                rectAR.y = -h;
                break;
            case Alignment.BOTTOM_RIGHT:
                rectAR.x = -w;
                rectAR.y = -h;
                break;

            case Alignment.MIDDLE_CENTER:
                rectAR.x = -w/2;
                rectAR.y = -h/2;
                break;
            case Alignment.MIDDLE_LEFT:
                rectAR.x = 0;
                rectAR.y = -h/2;
                break;
            case Alignment.MIDDLE_RIGHT:
                rectAR.x = -w;
                rectAR.y = -h/2;
                break;
        }

        Vector2 screenPos = rect.screenPosition;
        // Converts design-space pixels to fractions, so (400,240) becomes (0.5,0.5).
        if(!rect.screenPositionIsPercentage)
            screenPos = new Vector2(rect.screenPosition.x / TargetAspectRatio.x, rect.screenPosition.y / TargetAspectRatio.y);
        
        rectAR.x += aspectRatio.x * screenPos.x;
        rectAR.y += aspectRatio.y * screenPos.y;

        return rectAR;
    }
}

/// <summary>
/// Serializable layout settings; the defaults centre the rect on its container.
/// </summary>
[System.Serializable]
public class ARRect{
    public Rect rect;
    public PreserveAR preservation;
    public Vector2 screenPosition = Vector2.one * 0.5f;
    public Alignment alignment = Alignment.MIDDLE_CENTER;
    public ARRect parent;
    public Rect? parentRect = null;
    public bool screenPositionIsPercentage = true;

    public ARRect(){}

    public Rect GetRectAR()
    {
        return ARM.GetRectAR(this);
    }
    
    /// <summary>
    /// Works on a copy so this rect's own position is unchanged; the copy shares the same parent.
    /// </summary>
    public Rect GetRectAR(Vector2 screenPos, bool isPercentage){
        Vector2 newPos = screenPos;

        if(!isPercentage)
            newPos = new Vector2(screenPos.x / ARM.TargetAspectRatio.x, screenPos.y / ARM.TargetAspectRatio.y);
    
        ARRect dup = Duplicate();
        dup.screenPosition = newPos;
        dup.screenPositionIsPercentage = true;
        return dup.GetRectAR();
    }

    public Rect GetRectAR(Vector2 screenPos){
        return GetRectAR(screenPos, true); 
    }

    public ARRect Duplicate()
    {
       // Rect is a struct, so the copy is independent, but parent is the same object.
       return new ARRect(){rect=new Rect(rect),
                           alignment = alignment,
                           parent = parent, 
                           parentRect = parentRect,
                           preservation = preservation,
                           screenPosition = screenPosition,
                           screenPositionIsPercentage = screenPositionIsPercentage};
    }

    /// <summary>
    /// Outlines the resolved rect for one frame with debug lines through the main camera at depth
    /// 5, without depth testing.
    /// </summary>
    public void Draw(Color drawColor)
    {
        Rect rect = GetRectAR();

        Vector3 origin = Camera.main.ScreenToWorldPoint(new Vector3(rect.x, rect.y, 5));
        Vector3 width = Camera.main.ScreenToWorldPoint(new Vector3(rect.x + rect.width, rect.y, 5));
        Vector3 widthHeight= Camera.main.ScreenToWorldPoint(new Vector3(rect.x + rect.width, rect.y + rect.height, 5));
        Vector3 height = Camera.main.ScreenToWorldPoint(new Vector3(rect.x, rect.y + rect.height, 5));

        Debug.DrawLine(origin, width, drawColor, 0, false);
        Debug.DrawLine(width, widthHeight, drawColor, 0, false);
        Debug.DrawLine(widthHeight, height, drawColor, 0, false);
        Debug.DrawLine(height, origin, drawColor, 0, false);
    }
}
