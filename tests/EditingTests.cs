/*
 * Tests level-building markers and their editor helpers. The spawn marker tests edit enemy,
 * vehicle and special markers under an inactive root. They check the names the markers give
 * themselves, the spawn records they convert to, and the reuse of pooled enemy records. The gizmo
 * tests check the magenta direction arrows, which are scaled by the current Grid's cell size. The
 * tilemap tests count a RoomTilemap listener's calls. The last two classes drive a patron matrix
 * cell through clicks and check a RoomHandle's text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.MetalSlug.Vehicles;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;
using Object = UnityEngine.Object;

namespace Rentetor.MetalSlug.LevelBuilding.Tests
{
	public class SpawnMarkerEditingTests
	{
		/// <summary>
		/// Roots start inactive, so each test can create and set up its markers before activating
		/// them.
		/// </summary>
		static GameObject Markers() { GameObject root = new GameObject("Markers"); root.SetActive(false); return root; }

		[Fact]
		public void SpawnMarkerEditing()
		{
			GameObject root = Markers();
			EnemySpawnPoint enemy = Scene.Marker<EnemySpawnPoint>("E", root.transform, Vector3.zero);
			Host.SetField(enemy, "_tags", new[] { EEnemySpawnPointTag.Rifleman });
			VehicleSheet tank = Scene.Asset<VehicleSheet>("tank");
			Host.SetField(tank, "_displayName", "Tank");
			VehicleSpawnPoint vehicle = Scene.Marker<VehicleSpawnPoint>("V", root.transform, Vector3.zero);
			Host.SetField(vehicle, "_vehicle", tank);
			SpecialSpawnPoint special = Scene.Marker<SpecialSpawnPoint>("S", root.transform, new Vector3(3f, 1f, 0f));
			root.SetActive(true);
			// Once the root is active, the enemy marker is named after its tags and the vehicle
			// marker after the sheet's display name.
			Assert.Equal(("Rifleman", "Tank"), (enemy.name, vehicle.name));
			// Toggle appends a missing tag with a + and removes a tag that is present: Rifleman
			// becomes Rifleman+Cover, then just Cover.
			enemy.Toggle(EEnemySpawnPointTag.Cover);
			Assert.Equal("Rifleman+Cover", enemy.name);
			enemy.Toggle(EEnemySpawnPointTag.Rifleman);
			Assert.Equal("Cover", enemy.name);
			Assert.True(enemy.Contains(EEnemySpawnPointTag.Cover) && !enemy.Contains(EEnemySpawnPointTag.Rifleman));
			Assert.True(vehicle.Contains(tank));
			// Clearing the vehicle renames the marker None and drops the tank.
			vehicle.Set(null);
			Assert.Equal("None", vehicle.name);
			Assert.False(vehicle.Contains(tank));

			SpecialSpawnData door = Scene.Asset<SpecialSpawnData>("door");
			special.Data = door;
			special.Id = 3;
			special.Direction = EDirection.Left;
			special.ToggleNextId(4);
			special.ToggleNextId(5);
			// The name is the data's name, the id, then => followed by the next ids joined by |.
			Assert.Equal("door 3 => 4|5", special.name);
			// Maps each listed id to whether it is one of the marker's next ids: 4 is, 6 is not.
			// The using block disposes what PoolNextIds returns.
			using (special.PoolNextIds(new List<int> { 4, 6 }, out Dictionary<int, bool> nextIds))
				Assert.Equal(new Dictionary<int, bool> { [4] = true, [6] = false }, nextIds);
			SpecialSpawn spawn = special.Convert();
			Assert.Equal((new Vector3(3f, 1f, 0f), door, EDirection.Left, 3), (spawn.position, spawn.data, spawn.direction, spawn.id));
			Assert.Equal(new[] { 4, 5 }, spawn.nextIds);
			// Two conversions of an unchanged marker compare equal.
			Assert.True(spawn.Equals(special.Convert()));
			Object.Destroy(root);
		}

		[Fact]
		public void SpecialSpawnPointHidesLinksAndConvertCopiesIds()
		{
			GameObject root = Markers();
			SpecialSpawnPoint special = Scene.Marker<SpecialSpawnPoint>("S", root.transform, Vector3.zero);
			root.SetActive(true);
			special.ToggleNextId(4);
			// Before an id is set, the name stops after the type name and a space, even though id
			// 4 is already linked.
			Assert.Equal("SpecialSpawnPoint ", special.name);
			special.Id = 2;
			SpecialSpawn spawn = special.Convert();
			special.ToggleNextId(4);
			Assert.Equal("SpecialSpawnPoint 2 => ", special.name);
			// The record converted before the untoggle still holds [4], so Convert copies the id
			// list rather than sharing it, and a later conversion no longer equals it.
			Assert.Equal(new[] { 4 }, spawn.nextIds);
			Assert.False(spawn.Equals(special.Convert()));
			Object.Destroy(root);
		}

		[Fact]
		public void EnemySpawnFreedToThePoolLeavesNothingBehind()
		{
			GameObject root = Markers();
			EnemySpawnPoint odd = Scene.Marker<EnemySpawnPoint>("Odd", root.transform, Vector3.one);
			Host.SetField(odd, "_tags", new[] { EEnemySpawnPointTag.Bazooka, EEnemySpawnPointTag.Cover });
			// The odd marker sets several values the plain one leaves at their defaults, so any
			// leftovers would show up in the reused record.
			odd.GetComponent<Snappable>().oddElevation = true;
			odd.direction = EDirection.Left;
			EnemySpawnPoint plain = Scene.Marker<EnemySpawnPoint>("Plain", root.transform, Vector3.zero);
			Host.SetField(plain, "_tags", new[] { EEnemySpawnPointTag.Rifleman });
			root.SetActive(true);
			EnemySpawn first = odd.PoolConvert();
			first.enemySheet = Scene.Asset<EnemySheet>("bazooka");
			first.Free();
			EnemySpawn second = plain.PoolConvert();
			// After Free, the next PoolConvert hands back the very same record.
			Assert.Same(first, second);
			Assert.Equal(new[] { EEnemySpawnPointTag.Rifleman }, second.tags);
			// The reused record holds only the plain marker's values: the odd flag, the direction
			// and the sheet from its first use are reset.
			Assert.Equal((false, EDirection.NONE, (EnemySheet)null), (second.isOdd, second.overridenDirection, second.enemySheet));
			second.Free();
			Object.Destroy(root);
		}
	}

	public class MarkerGizmosTests : IDisposable
	{
		/// <summary>
		/// Not readonly, because one test destroys this grid and builds a new one with cell size 3.
		/// </summary>
		GameObject _grid = Grid(2f);
		readonly GameObject _root = new GameObject("Markers");
		readonly AeshiNeroCannonPoint _cannon;
		readonly AnchorPoint _anchor;

		public MarkerGizmosTests()
		{
			_root.SetActive(false);
			_cannon = Scene.Marker<AeshiNeroCannonPoint>("Cannon", _root.transform, new Vector3(7f, 9f, 0f));
			_anchor = Scene.Marker<AnchorPoint>("Anchor", _root.transform, new Vector3(-7f, 9f, 0f));
			_root.SetActive(true);
		}

		public void Dispose()
		{
			Object.Destroy(_root);
			Object.Destroy(_grid);
		}

		static GameObject Grid(float size)
		{
			GameObject grid = new GameObject("Grid");
			grid.AddComponent<Grid>().cellSize = new Vector3(size, size, 1f);
			return grid;
		}

		/// <summary>
		/// Collects the magenta gizmo lines that start at the marker's position, each as a vector
		/// from start to end.
		/// </summary>
		static List<Vector3> Arrows(Component marker) => Gizmos.lines
			.FindAll(l => l.from == marker.transform.position && l.color == Color.magenta).ConvertAll(l => l.to - l.from);

		[Fact]
		public void MarkerGizmos()
		{
			_cannon.Direction = EDirection.Right;
			_anchor.direction = EFlagDirection.Up | EFlagDirection.Left;
			Host.Step();
			Assert.Equal(new[] { new Vector3(2f, 0f, 0f) }, Arrows(_cannon));
			// Up|Left gives two arrows, up first and then left, each one cell (2) long.
			Assert.Equal(new[] { new Vector3(0f, 2f, 0f), new Vector3(-2f, 0f, 0f) }, Arrows(_anchor));
		}

		[Fact]
		public void NoArrowWithoutDirectionAndDestroyedGridReplaced()
		{
			Host.Step();
			// With no direction set, no arrows are drawn.
			Assert.Empty(Arrows(_cannon));
			Assert.Empty(Arrows(_anchor));
			_cannon.Direction = EDirection.Down;
			_anchor.direction = EFlagDirection.Right;
			Host.Step();
			// After the size-2 grid is destroyed and a size-3 grid is made, the arrows are 3 long.
			// So the markers find the current grid each frame rather than keeping the destroyed
			// one.
			Object.Destroy(_grid);
			_grid = Grid(3f);
			Host.Step();
			Assert.Equal(new[] { new Vector3(0f, -3f, 0f) }, Arrows(_cannon));
			Assert.Equal(new[] { new Vector3(3f, 0f, 0f) }, Arrows(_anchor));
		}
	}

	public class TilemapChangeNotificationsTests : IDisposable
	{
		int _changes;
		readonly GameObject _root;
		readonly Tilemap _ground, _decor;
		RoomTilemap _roomTilemap;
		readonly Action _listener;
		readonly Tile _tile = ScriptableObject.CreateInstance<Tile>();

		public TilemapChangeNotificationsTests()
		{
			// The listener only counts calls, and the count is reset once the first step has run.
			_listener = () => _changes++;
			_root = new GameObject("Room");
			_root.SetActive(false);
			_root.AddComponent<Grid>();
			_ground = Scene.TilemapChild("Ground", _root.transform, 0, false, Vector3.zero);
			_decor = Scene.TilemapChild("Decor", _root.transform, 0, true, Vector3.zero);
			_roomTilemap = _ground.GetComponent<RoomTilemap>();
			_root.SetActive(true);
			// Listen with true subscribes the listener; the second test passes false to
			// unsubscribe it.
			_roomTilemap.Listen(_listener, true);
			// The first frame reports the load's transform change.
			Host.Step();
			_changes = 0;
		}

		public void Dispose() => Object.Destroy(_root);

		[Fact]
		public void TilemapChangeNotifications()
		{
			_ground.SetTile(new Vector3Int(1, 1, 0), _tile);
			// A SetTile on the ground is counted at once, without a step.
			Assert.Equal(1, _changes);
			_ground.transform.position = Vector3.up;
			Host.Step();
			Host.Step();
			// Moving the transform adds exactly one call, even across two steps.
			Assert.Equal(2, _changes);
		}

		[Fact]
		public void OtherTilemapsDisabledAndUnsubscribedNotNotified()
		{
			_decor.SetTile(Vector3Int.zero, _tile);
			_roomTilemap.enabled = false;
			_ground.SetTile(Vector3Int.zero, _tile);
			_ground.transform.position = Vector3.up;
			Host.Step();
			// Nothing is counted: the decor tile belongs to a different tilemap, and the ground's
			// tile and move happened while its RoomTilemap was disabled.
			Assert.Equal(0, _changes);
			_roomTilemap.enabled = true;
			// After re-enabling, unsubscribing stops any further calls.
			_roomTilemap.Listen(_listener, false);
			_ground.SetTile(Vector3Int.one, _tile);
			Assert.Equal(0, _changes);
		}
	}

	public class PatronMatrixEditingTests
	{
		[Fact]
		public void PatronMatrixEditing()
		{
			// DrawMatrixCell is private and static, so it is invoked by reflection with the cell
			// rect and the current entry.
			MethodInfo draw = typeof(TilePatronEntryMatrix).GetMethod("DrawMatrixCell", BindingFlags.NonPublic | BindingFlags.Static);
			Rect cell = new Rect(20f, 20f, 10f, 10f);
			ETilePatronEntry entry = ETilePatronEntry.Empty;
			List<ETilePatronEntry> entries = new List<ETilePatronEntry>();
			for (int i = 0; i < 4; i++)
			{
				// Each click lands inside the cell (20 to 30 on both axes). Each call moves the
				// entry on one step: Empty, Tile, Covered, Pivot, then back to Empty.
				Host.Click(new Vector2(25f, 25f));
				entries.Add(entry = (ETilePatronEntry)draw.Invoke(null, new object[] { cell, entry }));
			}
			Assert.Equal(new[] { ETilePatronEntry.Tile, ETilePatronEntry.Covered, ETilePatronEntry.Pivot, ETilePatronEntry.Empty }, entries);
			// Without a click the cell keeps its entry.
			Assert.Equal(ETilePatronEntry.Pivot, draw.Invoke(null, new object[] { cell, ETilePatronEntry.Pivot }));
		}
	}

	public class RoomHandleTests
	{
		[Fact]
		public void RoomHandle()
		{
			RoomHandle handle = new RoomHandle();
			// ToString must return the _id exactly as it was set.
			Host.SetField(handle, "_id", "rooms/desert-03");
			Assert.Equal("rooms/desert-03", handle.ToString());
		}
	}
}
