/*
 * Plain holder for a group of grid cells: its CellGroupType, a center SpriteBun and the member
 * cells, with the list starting empty but replaceable through the setter.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellGroupItem  {

    private CellGroupType groupType;
    private SpriteBun centerBun;
    private List<GridCell> groupList = new List<GridCell>();

    public CellGroupType GroupType
    {
        get { return groupType; }
        set { groupType = value; }
    }

	public SpriteBun CenterBun
	{
		get { return centerBun; }
		set { centerBun = value; }
	}

	public List<GridCell> GroupList 
	{
		get { return groupList; }
		set { groupList = value; }
	}
}
