// Scene-building helpers of the host: what Unity's scene and asset loading does for a room (objects created,
// serialized fields set). Shared by the example and the tests.
using System.Collections.Generic;
using Rentetor.MetalSlug.LevelBuilding;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Builds what a scene load would. Each helper creates an object or component, names or places it,
/// and returns it so the caller can set its fields.
/// </summary>
public static class Scene
{
	public static T Asset<T>(string name) where T : ScriptableObject
	{
		// CreateInstance gives a fresh asset on each call, and the name set here is the one the
		// example's printouts show.
		T asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}

	public static EnemySheet Enemy(string name, ESpawnStrategy strategy, params (EEnemySpawnPointTag tag, float weight)[] weights)
	{
		EnemySheet sheet = Asset<EnemySheet>(name);
		// The weights keep the order of the tuples given; for example, the rifleman gets Rifleman
		// 5, then Cover 2.
		SpawnPreferences preferences = new SpawnPreferences { spawnStrategy = strategy, weights = new List<WeightedSpawnType>() };
		foreach ((EEnemySpawnPointTag tag, float weight) in weights)
			preferences.weights.Add(new WeightedSpawnType { spawnType = tag, weight = weight });
		Host.SetField(sheet, "_spawnPreferences", preferences);
		return sheet;
	}

	public static GameObject Child(string name, Transform parent)
	{
		GameObject child = new GameObject(name);
		// SetParent keeps the world position, and a new object starts at the origin, so the child
		// stays at (0, 0, 0).
		child.transform.SetParent(parent);
		return child;
	}

	public static Tilemap TilemapChild(string name, Transform parent, int elevation, bool excludeFromGameplay, Vector3 position)
	{
		GameObject child = Child(name, parent);
		// The position is set after parenting, so it is a world position, not one relative to the
		// parent.
		child.transform.position = position;
		Tilemap tilemap = child.AddComponent<Tilemap>();
		child.AddComponent<TilemapRenderer>();
		RoomTilemap roomTilemap = child.AddComponent<RoomTilemap>();
		Host.SetField(roomTilemap, "_tilemap", tilemap);
		Host.SetField(roomTilemap, "_elevation", elevation);
		Host.SetField(roomTilemap, "_excludeFromGameplay", excludeFromGameplay);
		return tilemap;
	}

	public static T Marker<T>(string name, Transform parent, Vector3 position) where T : MonoBehaviour
	{
		GameObject marker = Child(name, parent);
		// Also a world position, since it is set after parenting.
		marker.transform.position = position;
		return marker.AddComponent<T>();
	}
}
