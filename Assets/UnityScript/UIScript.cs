/*
 * Draws the in-game control bar with immediate-mode GUI. Three buttons set the ManagerScript drag
 * operation mode as a radio group, each index choosing its button's selected or unselected
 * texture. A fourth button, while held, spins the Blocks object.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.UI;
[Serializable]
public class UIScript : MonoBehaviour
{
    public Texture2D[] xyrotate_textures;
    public Texture2D[] xymove_textures;
    public Texture2D[] zoom_textures;
    public GUIStyle zrotate180_style;
    public Texture2D markingmode_button;
    public GUIStyle box_style;
    private float hSliderValue = 1f;
    private GUIStyle defstyle = new GUIStyle();
    /// <summary>
    /// Texture index for each mode button: 1 shows the selected texture and 0 the unselected one,
    /// so each texture array needs at least two entries. Start marks rotate as selected.
    /// </summary>
    private int xyrotate_i;
    private int xymove_i;
    private int zoom_i;
    private ManagerScript manager;
    public virtual void Start()
    {
        this.manager = (ManagerScript)UnityEngine.Object.FindObjectOfType(typeof(ManagerScript));
        this.xyrotate_i = 1;
    }

    public virtual void OnGUI()
    {
        float width = Screen.width;
        float height = Screen.height;
        // Layout uses units of 1% of screen width. Example: at 1000 px wide, each button is 150 px
        // square, the first starts at 125 px, neighbours start 200 px apart, and the row sits 180
        // px above the bottom.
        float size = width / 100f;
        float buttonSize = 15;
        float spacing = 5;
        float left = 12.5f;
        float bottomMargin = 3;
        float top = height - (buttonSize + bottomMargin) * size;
        if (GUI.Button(new Rect(left * size, top, buttonSize * size, buttonSize * size), this.xyrotate_textures[this.xyrotate_i], this.defstyle))
        {
            this.manager.drag_operation_mode = 0;
            this.xyrotate_i = 1;
            this.xymove_i = 0;
            this.zoom_i = 0;
        }
        if (GUI.Button(new Rect((left + (buttonSize + spacing) * 1) * size, top, buttonSize * size, buttonSize * size), this.xymove_textures[this.xymove_i], this.defstyle))
        {
            this.manager.drag_operation_mode = 1;
            this.xyrotate_i = 0;
            this.xymove_i = 1;
            this.zoom_i = 0;
        }
        if (GUI.Button(new Rect((left + (buttonSize + spacing) * 2) * size, top, buttonSize * size, buttonSize * size), this.zoom_textures[this.zoom_i], this.defstyle))
        {
            this.manager.drag_operation_mode = 2;
            this.xyrotate_i = 0;
            this.xymove_i = 0;
            this.zoom_i = 1;
        }
        // RepeatButton returns true on each GUI pass while held. Scaling by deltaTime turns this
        // into 180 degrees per second about the world z axis.
        if (GUI.RepeatButton(new Rect((left + (buttonSize + spacing) * 3) * size, top, buttonSize * size, buttonSize * size), string.Empty, this.zrotate180_style))
        {
            // This lookup runs by name on every pass while the button is held.
            GameObject blocks = GameObject.Find("Blocks");
            blocks.transform.Rotate(new Vector3(0, 0, 180) * Time.deltaTime, Space.World);
        }
    }

    public virtual void Main()
    {
    }
}
