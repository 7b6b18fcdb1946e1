// The start: does the host's part for one room - Unity's scene loading (fields set, scene activated) and player
// loop (frames advanced) - and calls the room's jobs with the real classes of src/, printing each result.
using System;
using System.Collections;
using System.Collections.Generic;
using Rentetor.MetalSlug.Characters;
using Rentetor.MetalSlug.LevelBuilding;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.MetalSlug.Vehicles;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Tilemaps;

static class Program
{
	static int Main(string[] args)
	{
		// The seed is the first argument, or 1 when none is given; int.Parse throws on text that
		// is not an integer, so a bad argument ends the run before anything is built.
		int seed = args.Length > 0 ? int.Parse(args[0]) : 1;

		// Assets, as the project's asset files would hold them.
		CharacterAnimationsTable propTable = Scene.Asset<CharacterAnimationsTable>("prop.table");
		// "prop" is the address a CharacterAnimationsTable.LoadAsync("prop") call would pass to
		// Addressables.LoadAssetAsync.
		Addressables.Register("prop", propTable);

		MsTile ground = Scene.Asset<MsTile>("ground.tile");
		// A 68 by 34 pixel sprite whose pivot, Vector2.zero, is its bottom-left corner.
		ground.sprite = Sprite.Create(new Texture2D(68, 34), new Rect(0, 0, 68, 34), Vector2.zero);
		MsTileHeightMap heightMap = Scene.Asset<MsTileHeightMap>("crate.heightmap");
		// The 2 by 2 elevation matrix matches the crate's _sizeX and _sizeY of 2, set just below.
		Host.SetField(heightMap, "_elevation", new MsTileHeightMap.ElevationMatrix(new[,] { { 0, 1 }, { 1, 2 } }));
		MsTile crate = Scene.Asset<MsTile>("crate.tile");
		Host.SetField(crate, "_sizeX", 2);
		Host.SetField(crate, "_sizeY", 2);
		Host.SetField(crate, "_heightmap", heightMap);
		Host.SetField(crate, "_props", new List<PropModuleConfig> { Scene.Asset<PropModuleConfig>("crate.prop") });

		EnemySheet rifleman = Scene.Enemy("rifleman.enemy", ESpawnStrategy.WeightedRandom, (EEnemySpawnPointTag.Rifleman, 5f), (EEnemySpawnPointTag.Cover, 2f));
		EnemySheet bazooka = Scene.Enemy("bazooka.enemy", ESpawnStrategy.TrueRandom, (EEnemySpawnPointTag.Bazooka, 5f), (EEnemySpawnPointTag.Highground, 3f));
		VehicleSheet tank = Scene.Asset<VehicleSheet>("tank.vehicle");
		Host.SetField(tank, "_displayName", "Tank");
		BossSheet boss = Scene.Asset<BossSheet>("crab.boss");
		Host.SetField(boss, "_displayName", "Crab");

		// The scene, built inactive and then activated, as a scene load does.
		GameObject root = new GameObject("Room");
		// Deactivated before any component is added, so under Unity's rules their Awake and
		// OnEnable wait for the SetActive(true) below, after every field has been set.
		root.SetActive(false);
		root.AddComponent<Grid>();
		Room room = root.AddComponent<Room>();
		// RoomReveal is read from the root, not added, right after Room has been added.
		RoomReveal reveal = root.GetComponent<RoomReveal>();
		Transform previews = Scene.Child("Previews", root.transform).transform;
		// Ground is elevation 0 at the origin, Raised is elevation 1 raised by 0.25, and Decor is
		// elevation 0 but excluded from gameplay.
		Tilemap groundMap = Scene.TilemapChild("Ground", root.transform, 0, false, Vector3.zero);
		Tilemap raisedMap = Scene.TilemapChild("Raised", root.transform, 1, false, new Vector3(0f, 0.25f, 0f));
		Tilemap decorMap = Scene.TilemapChild("Decor", root.transform, 0, true, Vector3.zero);
		// Fills 24 ground cells, x from 0 to 5 and y from 0 to 3.
		for (int x = 0; x < 6; x++)
			for (int y = 0; y < 4; y++)
				groundMap.SetTile(new Vector3Int(x, y, 0), ground);
		raisedMap.SetTile(new Vector3Int(3, 1, 0), crate);
		// This decor cell at (9, 9) lies outside the ground area, on the map excluded from
		// gameplay.
		decorMap.SetTile(new Vector3Int(9, 9, 0), ground);

		GameObject spawnPoints = Scene.Child("SpawnPoints", root.transform);
		GameObject profile = Scene.Child("Profile", spawnPoints.transform);
		RoomProfileRoot profileRoot = profile.AddComponent<RoomProfileRoot>();
		Host.SetField(profileRoot, "_enemies", new List<EnemySheet> { rifleman, bazooka });
		GameObject units = Scene.Child("Units", profile.transform);
		units.AddComponent<UnitsSpawnPointsRoot>();
		Scene.Marker<PlayerSpawnPoint>("Player1", units.transform, new Vector3(0.5f, 0.5f, 0f));
		Scene.Marker<PlayerSpawnPoint>("Player2", units.transform, new Vector3(1.5f, 0.5f, 0f));
		// E1 carries both tags the rifleman weighs (Rifleman 5, Cover 2); E2 has the bazooka's
		// Bazooka tag; E3 has Highground plus Rifleman.
		Host.SetField(Scene.Marker<EnemySpawnPoint>("E1", units.transform, new Vector3(5.5f, 3.5f, 0f)), "_tags", new List<EEnemySpawnPointTag> { EEnemySpawnPointTag.Rifleman, EEnemySpawnPointTag.Cover });
		Host.SetField(Scene.Marker<EnemySpawnPoint>("E2", units.transform, new Vector3(4.5f, 0.5f, 0f)), "_tags", new List<EEnemySpawnPointTag> { EEnemySpawnPointTag.Bazooka });
		Host.SetField(Scene.Marker<EnemySpawnPoint>("E3", units.transform, new Vector3(3.5f, 1.75f, 0f)), "_tags", new List<EEnemySpawnPointTag> { EEnemySpawnPointTag.Highground, EEnemySpawnPointTag.Rifleman });
		Host.SetField(Scene.Marker<VehicleSpawnPoint>("Vehicle", units.transform, new Vector3(2.5f, 2.5f, 0f)), "_vehicle", tank);
		BossSpawnPoint bossPoint = Scene.Marker<BossSpawnPoint>("Boss", units.transform, new Vector3(5.5f, 0.5f, 0f));
		Host.SetField(bossPoint, "_boss", boss);
		// The preview renderer sits on the boss marker, which has a parent, so the FX scan below
		// skips it.
		Host.SetField(bossPoint, "_preview", bossPoint.gameObject.AddComponent<SpriteRenderer>());

		Host.SetField(room, "_spawnPointsRoot", spawnPoints.transform);
		Host.SetField(room, "_roomReveal", reveal);
		Host.SetField(reveal, "_previewsRoot", previews);
		Host.SetField(reveal, "_revealDuration._constant", 0.25f);
		Host.SetField(reveal, "_delayBetweenGroups._constant", 0.05f);
		Host.SetField(reveal, "_verticalOffset._constant", 2f);
		Host.SetField(reveal, "_revealCurve._constant", AnimationCurve.Linear(0f, 0f, 1f, 1f));
		root.SetActive(true);

		// The room's jobs.
		RoomSeedsConfig seeds = new RoomSeedsConfig { seed = seed };
		Console.WriteLine($"Seed {seed}, room '{room}' visible: {room.Visible}");
		room.LoadAddressables();
		Console.WriteLine("LoadAddressables: tiles loaded");

		BoundsInt bounds = room.GetBounds();
		Console.WriteLine($"GetBounds: min {bounds.min} size {bounds.size}");
		List<ElevInfo> elevations = new List<ElevInfo>();
		// Rows run from the top (yMax - 1) down to yMin, so the printout reads like the map; a
		// cell with no elevations prints as an empty entry.
		for (int y = bounds.yMax - 1; y >= bounds.yMin; y--)
		{
			List<string> row = new List<string>();
			for (int x = bounds.xMin; x < bounds.xMax; x++)
			{
				// The list is reused for every cell, so it is cleared first.
				elevations.Clear();
				room.FillElevations(new Vector3Int(x, y, 0), elevations);
				row.Add(string.Join("/", elevations.ConvertAll(e => e.elevation.ToString())));
			}
			Console.WriteLine($"FillElevations row {y}: {string.Join(" ", row)}");
		}

		// The spawn profile is set up before any spawn point is pooled or read.
		room.PickAndSetUpSpawnProfile(seeds);
		Console.WriteLine($"PickAndSetUpSpawnProfile: units root active: {units.activeSelf}");
		// players is read only inside the using block, before the returned value is disposed.
		using (room.PoolPlayerSpawnPoints(seeds, out List<PlayerSpawn> players))
			foreach (PlayerSpawn player in players)
				Console.WriteLine($"PoolPlayerSpawnPoints: player at {player.position}");
		using (room.PoolEnemySpawnPoints(seeds, out List<EnemySpawn> enemies))
			foreach (EnemySpawn enemy in enemies)
				Console.WriteLine($"PoolEnemySpawnPoints: {enemy.enemySheet} at {enemy.position} ({string.Join("+", enemy.tags)})");
		foreach (VehicleSpawn vehicle in room.GetVehicleSpawnPoints(seeds))
			Console.WriteLine($"GetVehicleSpawnPoints: {vehicle.vehicle.DisplayName} at {vehicle.position}, armor {vehicle.armorRatio}");
		// GetBossSpawnPoint is called twice: once for the boss and once for its position.
		Console.WriteLine($"GetBossSpawnPoint: {room.GetBossSpawnPoint().boss} at {room.GetBossSpawnPoint().position}");

		// The reveal, advanced frame by frame as the player loop does.
		bool revealed = false;
		// The reveal runs as a coroutine on the room, and the wrapper sets revealed once the
		// reveal has finished.
		room.StartCoroutine(Reveal(room, () => revealed = true));
		HashSet<SpriteRenderer> fxs = new HashSet<SpriteRenderer>();
		int frames = 0;
		// Runs until three frames after the one in which revealed became true. If it turns true in
		// the Step of frame k, extra reaches 3 over frames k+1 to k+3, and the loop leaves with
		// frames = k + 4.
		for (int extra = 0; extra < 3; frames++)
		{
			// Counts each effect once: only parentless renderers with a sprite are taken, and the
			// HashSet drops renderers already seen on an earlier frame.
			foreach (SpriteRenderer renderer in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
				if (renderer.sprite != null && renderer.transform.parent == null && fxs.Add(renderer))
					Console.WriteLine($"FX {renderer.sprite.name} at {renderer.transform.position} ({renderer.name}, flip {renderer.flipX}, {renderer.sortingLayerName} {renderer.sortingOrder})");
			if (revealed)
				extra++;
			Host.Step();
		}
		Console.WriteLine($"Reveal: ended after {frames} frames, {fxs.Count} FX played, visible: {room.Visible}");
		// Prints where the three tilemaps and the boss marker rest once the reveal is over.
		foreach (Transform moved in new[] { groundMap.transform, raisedMap.transform, decorMap.transform, bossPoint.transform })
			Console.WriteLine($"Reveal: {moved.name} rests at {moved.position}");

		// Addressables are released only after every read and the reveal are done.
		room.ReleaseAddressables();
		Console.WriteLine("ReleaseAddressables: tiles released");
		return 0;
	}

	static IEnumerator Reveal(Room room, Action onEnd)
	{
		// onEnd runs only after the yielded reveal has completed, so revealed marks its end.
		yield return room.Reveal(EDirection.Right, true, false);
		onEnd();
	}
}
