/*
 * Replaces the system pointer with a texture drawn on each GUI pass, centered on the mouse, chosen
 * from six textures by the player's jump charge and rotated to the player's cursor angle. While
 * the game manager reports a pause, the system pointer is shown again and nothing is drawn.
 */
using UnityEngine;

[System.Serializable]
public class Cursor : MonoBehaviour
{
    public Texture cursor0, cursor1, cursor2, cursor3, cursor4, cursor5;
    private Texture currentCursor;
    private PlayerController player;

    /// <summary>
    /// The size is read from cursor0 once in Start and used for every texture, so all six are drawn
    /// in that box, with ScaleToFit keeping each texture's aspect.
    /// </summary>
    private float cursorWidth, cursorHeight;

    void Start()
    {
        player = GetComponent(typeof(PlayerController)) as PlayerController;
        Screen.showCursor = false;
        currentCursor = cursor0;
        cursorWidth = currentCursor.width;
        cursorHeight = currentCursor.height;
    }

    void OnGUI()
    {
        if(GameManager.Singleton().IsPaused())
        {
            Screen.showCursor = true;
            return;
        }

        Screen.showCursor = false;

        float theChargeFrac = player.JumpChargeFraction();
        // Bands of 0.2 pick the texture. A charge of 0.5 falls in [0.4, 0.6) and shows cursor3,
        // zero or less shows cursor0, and 0.8 or more shows cursor5.
        if(theChargeFrac <= 0.0)
            currentCursor = cursor0;
        else if(theChargeFrac > 0 && theChargeFrac < 0.2f)
            currentCursor = cursor1;
        else if(theChargeFrac >= 0.2f && theChargeFrac < 0.4f)
            currentCursor = cursor2;
        else if(theChargeFrac >= 0.4f && theChargeFrac < 0.6f)
            currentCursor = cursor3;
        else if(theChargeFrac >= 0.6f && theChargeFrac < 0.8f)
            currentCursor = cursor4;
        else
            currentCursor = cursor5;
        
        Vector3 theMousePos = Input.mousePosition;
       
        int halfWidth = (int)(cursorWidth / 2);
        int halfHeight = (int)(cursorHeight / 2);


        // Input.mousePosition counts y from the bottom of the screen, while GUI rects count it
        // from the top, hence Screen.height - y. Subtracting half the size centers the texture on
        // the pointer.
        Rect theCursorRect = new Rect(theMousePos.x
                                     -halfWidth,
                                     Screen.height - theMousePos.y
                                     - halfHeight,
                                     cursorWidth,
                                     cursorHeight);
        Vector2 theAARotPoint = new Vector2(theCursorRect.xMin + theCursorRect.width * 0.5f,
                                            theCursorRect.yMin + theCursorRect.height * 0.5f);

        Matrix4x4 theOrigMatrix = GUI.matrix;
        
        //90 degress is up
        float theRotateDegs = 90 - player.CursorAngle() * Mathf.Rad2Deg;
        // RotateAroundPivot changes GUI.matrix, so the saved matrix has to be put back after
        // drawing, or every later GUI call this frame would be rotated too.
        GUIUtility.RotateAroundPivot(theRotateDegs, theAARotPoint);

        GUI.DrawTexture (theCursorRect,
                currentCursor,
                ScaleMode.ScaleToFit);

        GUI.matrix = theOrigMatrix;
    }
}
