// Stand-in for 2D Toolkit (tk2d): a sprite shows one named sprite of its collection, with a colour.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData
{
	public List<string> spriteNames = new List<string>();

	// The art is missing here, so a name the collection lacks is added as a blank sprite.
	public int GetSpriteIdByName(string name)
	{
		int id = spriteNames.IndexOf(name);
		if (id < 0)
		{
			spriteNames.Add(name);
			id = spriteNames.Count - 1;
		}
		return id;
	}
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection = new tk2dSpriteCollectionData();
	public int spriteId = -1;
	// A property, as SyvolinEffectByBlinkColor finds "color" by reflection.
	Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public int GetSpriteIdByName(string name)
	{
		return collection.GetSpriteIdByName(name);
	}

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}

	// The name of the sprite shown, "" when none.
	public string CurrentSpriteName
	{
		get
		{
			if (spriteId < 0 || spriteId >= collection.spriteNames.Count)
				return "";
			return collection.spriteNames[spriteId];
		}
	}
}
