/*
 * Represents one board cell at x, y coordinates holding an optional frame sprite, an optional bun
 * sprite and a TypeSet, which starts as a locked Bun effect of type Other with count 0; two cells
 * are equal only when they are the same object.
 */
using UnityEngine;
using System;

public class GridCell
{
    private SpriteBunFrame frame;
    private SpriteBun bun;

    public Int32 x = -1;
    public Int32 y = -1;

  private TypeSet type = new TypeSet(BunEffect.Bun, BunType.Other, BunAction.Locked, 0);

  public GridCell(Int32 nx, Int32 ny)
  {
    x = nx; y = ny;
  }

  /// <summary>
  /// A null argument casts without error and compares unequal, so the method returns false.
  /// </summary>
  public override bool Equals(object obj)
  {
    GridCell cell = (GridCell)obj;

    if (System.Object.ReferenceEquals(this, cell))
    {
      return true;
    }
    return false;

  }

  /// <summary>
  /// 获取哈希码
  /// </summary>
  /// <returns></returns>
  public override int GetHashCode()
  {
    // The base hash is per instance, which stays consistent with the identity-only Equals above.
    return base.GetHashCode();
  }

  public SpriteBunFrame Frame { get { return frame; } set { frame = value; } }        // 灰色背景框
  public SpriteBun Bun { get { return bun; } set { bun = value; } }
  public TypeSet Type { get { return type; } set { type = value; } }
}
