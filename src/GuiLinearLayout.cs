/*
 * Lays out GuiViews in the order they are added, starting from a given point: each view is
 * positioned as it is added, and all are later drawn in that same order. A cursor advances by each
 * view's width, or by its height when orientation is non-zero, plus the view's leading margin.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuiLinearLayout
{
    private float leftPos;
    private float topPos;
    private float cursorLeftPos;
    private float cursorTopPos;
    private int orientation;

    public List<GuiView> subViewList = new List<GuiView>();

    public GuiLinearLayout(float left, float top)
    {
        leftPos = left;
        topPos = top;
        cursorLeftPos = left;
        cursorTopPos = top;
    }

    public void addView(GuiView v)
    {
        // Placement happens only once, here, so resizing a view later does not shift the views
        // after it. For example, with the cursor at 10, a width of 50 and a margin xMin of 5, the
        // view is placed at 15 and the cursor moves to 65.
        v.ReDraw(cursorLeftPos + v.Margin.xMin, cursorTopPos + v.Margin.yMin);

        if (orientation == 0)
        {
            cursorLeftPos += v.Width + v.Margin.xMin;
        }
        else
        {
            cursorTopPos += v.Height + v.Margin.yMin;
        }

        subViewList.Add(v);
    }

    public void OnDraw()
    {
        for (int i = 0; i < subViewList.Count; ++i)
        {
            subViewList[i].OnDraw();
        }
    }

    /// <summary>
    /// Returns the first view, in insertion order, whose Tag equals tag. A view with a null Tag
    /// throws inside the inner try and is skipped, and the method returns null when nothing
    /// matches.
    /// </summary>
    public GuiView findViewByTag(String tag)
    {
        try
        {
            for (int i = 0; i < subViewList.Count; ++i )
            {
                try
                {
                    if (subViewList[i].Tag.Equals(tag))
                    {
                        return subViewList[i];
                    }
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }
        catch (Exception e)
        {
            e.ToString();
        }
        
        return null;
    }
}
