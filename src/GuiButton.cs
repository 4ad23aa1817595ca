/*
 * Builds an IMGUI button from two GuiViews: the button itself and a press view drawn in its place
 * while the button is held. Each repositioning overload first moves the base view, then calls
 * ReDrawOnPress so the press view follows. Setting Background copies the texture into the press
 * view as well. Clicks are reported through OnClick with the button and its Tag.
 */
using UnityEngine;
using System;

public class GuiButton : GuiView
{
    public delegate void OnClickListener(GuiButton v, String message);

    public event OnClickListener OnClick;

    private GuiView pressView;
    private Texture2D background;
    private bool pressed;

    public GuiButton(float width, float height) : base(width, height)
    {
        PressView = new GuiView(width, height);
    }

    /// <summary>
    /// The Background setter dereferences PressView, so assigning null here makes every later
    /// background change throw.
    /// </summary>
    public GuiView PressView { get { return pressView; } set { pressView = value; } }

    public override Texture2D Background
    {
        get { return base.Background; }
        set { base.Background = value; PressView.Background = value; }
    }

    public void SetBackground(Texture2D texture)
    {
        Background = texture;
        PressView.Background = texture;
    }

    #region - Button View position -
    public override void ReDraw(float l, float t)
    {
        base.ReDraw(l, t);

        ReDrawOnPress();
    }

    public override void ReDraw(Rect rect)
    {
        base.ReDraw(rect);

        ReDrawOnPress();
    }

    public override void ReDrawByCenter(Vector2 center)
    {
        base.ReDrawByCenter(center);

        ReDrawOnPress();
    }

    /// <summary>
    /// Grows the rect by 20% in each dimension and moves its corner back by 10% on each axis,
    /// keeping the center fixed. For example, a 100 by 50 view at (10, 20) gets a 120 by 60 press
    /// rect at (0, 15).
    /// </summary>
    public void ReDrawOnPress()
    {
        Rect press = new Rect(ViewRect);

        float leftMargin = press.width * 0.1f;
        float topMargin = press.height * 0.1f;
        press.width = press.width * 1.2f;
        press.height = press.height * 1.2f;
        press.x -= leftMargin;
        press.y -= topMargin;

        PressView.ReDraw(press);
    }
    #endregion

    #region - Draw -
    public override void OnDraw()
    {
        // RepeatButton returns true on every frame while the button is held, so OnClick fires only
        // on the first. While held, the pressed view is drawn in place of the normal one.
        if (GUI.RepeatButton(ViewRect, String.Empty, "trans_button"))
        {
            PressView.OnDraw();
            if (OnClick != null && !pressed)
            {
                OnClick(this, Tag);
            }
            pressed = true;
        }
        else
        {
            // Clearing the flag whenever the button is not held lets the next press fire OnClick
            // again.
            pressed = false;
            base.OnDraw();
        }
    }
    #endregion
}
