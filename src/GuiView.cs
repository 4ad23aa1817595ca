/*
 * Models a fixed-size rectangle for Unity's immediate-mode GUI, with a tag, a margin and a
 * background texture. ViewRect is what OnDraw paints, while Left, Top, Right and Bottom are edge
 * values that each ReDraw variant updates separately. Subclasses such as GuiButton override these
 * virtual methods to move companion views along with the main one.
 */
using UnityEngine;
using System;

public class GuiView
{
    private String tag;
    private float width;
    private float height;
    private float left;
    private float top;
    private float right;
    private float bottom;
    private Texture2D background;
    private Rect viewRect = new Rect();
    private Rect margin = new Rect(0, 0, 0, 0);

    public GuiView(float width, float height)
    {
        this.width = width;
        this.height = height;

        left = 0;
        top = 0;
        right = width;
        bottom = height;

        // A new view starts at the origin, with edges at 0, 0, width and height.
        viewRect = new Rect(0, 0, width, height);
    }

    public String Tag { get { return tag; } set { tag = value; } }
    public float Width { get { return width; } set { width = value; } }
    public float Height { get { return height; } set { height = value; } }
    public float Left { get { return left; } set { left = value; } }
    public float Top { get { return top; } set { top = value; } }
    public float Right { get { return right; } set { right = value; } }
    public float Bottom { get { return bottom; } set { bottom = value; } }
    public Rect ViewRect { get { return viewRect; } set { viewRect = value; } }
    public Rect Margin { get { return margin; } set { margin = value; } }
    public virtual Texture2D Background { get { return background; } set { background = value; } }

    /// <summary>
    /// viewRect is set absolutely, but the edges are offset from their current values. From a fresh
    /// 50 by 30 view, ReDraw(10, 20) gives left 10, top 20, right 60 and bottom 50.
    /// </summary>
    public virtual void ReDraw(float l, float t)
    {
        viewRect = new Rect(l, t, width, height);

        left += l;
        top += t;
        right += l;
        bottom += t;
    }

    public virtual void ReDraw(Rect rect)
    {
        viewRect = rect;
        left = rect.xMin;
        top = rect.yMin;
        right = rect.xMax;
        bottom = rect.yMax;
    }

    /// <summary>
    /// Updates left, top and viewRect from the given center. For example, a 40 by 20 view centered
    /// at (100, 50) lands at (80, 40).
    /// </summary>
    public virtual void ReDrawByCenter(Vector2 center)
    {
        left = center.x - Width / 2.0f;
        top = center.y - Height / 2.0f;

        viewRect = new Rect(left, top, Width, Height);
    }

    /// <summary>
    /// GUI.DrawTexture is an immediate-mode call, so this must run during OnGUI.
    /// </summary>
    public virtual void OnDraw()
    {
        GUI.DrawTexture(ViewRect, Background);
    }

    /// <summary>
    /// ReDrawByCenter is virtual, so a GuiButton moved this way also repositions its press view.
    /// </summary>
    public virtual void MoveTo(Vector2 centerPos)
    {
        ReDrawByCenter(centerPos);
    }
}
