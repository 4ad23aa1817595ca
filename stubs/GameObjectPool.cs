// Stand-in for the GameObjectPool helper: inactive copies of a prefab made up front, handed out by Spawn and
// taken back by Destroy (deactivated). An object that is inactive again is free again; copies destroyed
// outright leave the pool, which makes a new copy when none is free. SetActive always reaches the children,
// so recursive needs nothing more.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameObjectPool
{
	readonly GameObject prefab;
	readonly List<GameObject> objects = new List<GameObject>();

	public GameObjectPool(GameObject prefab, uint count, Action<GameObject> initAction, bool recursive)
	{
		this.prefab = prefab;
		for (uint i = 0; i < count; i++)
			Add();
	}

	GameObject Add()
	{
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.SetActive(false);
		objects.Add(go);
		return go;
	}

	public GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		objects.RemoveAll(o => o == null);
		GameObject go = objects.Find(o => !o.activeSelf);
		if (go == null)
			go = Add();
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.SetActive(true);
		return go;
	}

	public void Destroy(GameObject go)
	{
		if (go != null)
			go.SetActive(false);
	}

	// Calls action on every live copy.
	public void ForEach(Action<GameObject> action, bool activeOnly)
	{
		objects.RemoveAll(o => o == null);
		foreach (GameObject go in objects.ToArray())
			action(go);
	}
}
