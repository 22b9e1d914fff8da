// The level prefab (PrefLevel) of the Unity project, made by code from the district table: one
// Component_Map a district, set round a circle, each linked to the districts beside it.
using System.Collections.Generic;
using UnityEngine;
using Pelsavan.Table;

public static class Level
{
	const float Radius = 300f;

	// the colour of each district on the map (Component_Map takes its Img colour as its own)
	static readonly Color[] Colors =
	{
		new Color(0.9f, 0.5f, 0.5f),
		new Color(0.5f, 0.7f, 0.9f),
		new Color(0.9f, 0.8f, 0.4f),
		new Color(0.6f, 0.9f, 0.6f),
		new Color(0.8f, 0.6f, 0.9f),
		new Color(0.9f, 0.7f, 0.5f),
		new Color(0.5f, 0.9f, 0.9f),
		new Color(0.7f, 0.7f, 0.7f),
	};

	/// <summary>
	/// A prefab asset holding the districts of the region table.
	/// </summary>
	public static GameObject Build()
	{
		TableManager.Load(GameProcess.Instance.ConfigVersion);
		List<TableData_Region> regions = TableManager.GetAllGuData();

		GameObject level = new GameObject("Level");
		PlayerLoop.MakeAsset(level);

		List<Component_Map> maps = new List<Component_Map>();
		for (int i = 0; i < regions.Count; i++)
		{
			GameObject go = Inspector.Child(level.transform, regions[i].Name);
			float angle = 2f * (float)System.Math.PI * i / regions.Count;
			go.transform.localPosition = new Vector3(Radius * (float)System.Math.Cos(angle), Radius * (float)System.Math.Sin(angle), 0f);

			Component_Map map = go.AddComponent<Component_Map>();
			map.MapId = regions[i].Id;
			Inspector.Fill(map);
			map.Img.color = Colors[i % Colors.Length];

			// the mark over the district: a sprite and a label
			Inspector.Child(map.MarkBone, "MarkSprite").AddComponent<UISprite>();
			Inspector.Child(map.MarkBone, "LabelLoyalty").AddComponent<UILabel>();
			maps.Add(map);
		}

		// neighbours: the districts before and after on the circle
		for (int i = 0; i < maps.Count; i++)
		{
			maps[i].LinkedMapList = new List<Component_Map>();
			foreach (Component_Map near in new Component_Map[] { maps[(i + maps.Count - 1) % maps.Count], maps[(i + 1) % maps.Count] })
			{
				if (near != maps[i] && !maps[i].LinkedMapList.Contains(near))
				{
					maps[i].LinkedMapList.Add(near);
				}
			}
		}
		return level;
	}
}
