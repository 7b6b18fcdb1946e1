/*
 * Animates a room into view: objects are lifted by a vertical offset, then eased back down to
 * their recorded heights group after group, and dust or water effects play where they land.
 * Reveal(Room) builds the group order from the serialized groups, an optional leftovers group of
 * unclaimed tilemaps and sprites, then the vehicles and characters registered through
 * AddCharacter, AddVehicle and SetBoss. Prepare records each object's height in a shared
 * dictionary that the per-group Reveal reads back, so every object must be prepared before it is
 * revealed. Static callbacks let other code react to the reveal start, the unit reveal and the
 * tilemap drop.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
	using Rentetor.MetalSlug.Fx;
	using Rentetor.MetalSlug.Pathfinding;
	using Rentetor.Tools;
	using Rentetor.Tools.Tilemaps;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.Tilemaps;
	using Rentetor.Helpers.Coroutines;
	using LC = Helpers.Coroutines.CoroutineHelper;
	using System.Linq;

	[AddComponentMenu("MetalSlug/LevelBuilding/RoomReveal")]
	public class RoomReveal : MonoBehaviour
	{
		/// <summary>
		/// Bit flags choosing which effects a group plays; one group can combine several.
		/// </summary>
		[Flags]
		public enum EGroupFX
		{
			None = 0,
			Tilemap = 1 << 0,
			Prop = 1 << 1,
			Sprite = 1 << 2,
			Character = 1 << 3,
			Vehicle = 1 << 4
		}

		[Serializable]
		private class Group
		{
			[SerializeField] internal string name;
			[SerializeField] internal List<GameObject> gameObjects;
			/// <summary>
			/// Not serialized, so it starts at Prop after loading and changes only at runtime.
			/// </summary>
			internal EGroupFX fxs = EGroupFX.Prop;

			void Show() => gameObjects.ForEach(g => g.SafeSetActive(true));
			void Hide() => gameObjects.ForEach(g => g.SafeSetActive(false));

			public override string ToString() => name;
		}

		/// <summary>
		/// Each object starts _verticalOffset above its resting height and eases down over
		/// _revealDuration along _revealCurve. The next group starts _delayBetweenGroups after the
		/// previous one.
		/// </summary>
		[SerializeField, Header("Global parameters")] private Values.CurveValueRef _revealCurve;
		[SerializeField] private Values.FloatValueRef _revealDuration;
		[SerializeField] private Values.FloatValueRef _delayBetweenGroups;
		[SerializeField] private Values.FloatValueRef _verticalOffset;
		/// <summary>
		/// Revealed in list order; when tilemaps drop, the first group also carries the tilemap
		/// effect.
		/// </summary>
		[SerializeField] private List<Group> _groups;

		/// <summary>
		/// Created lazily on first access and kept for the component's lifetime, so units and
		/// vehicles registered before a room reveal join its last two groups.
		/// </summary>
		[NonSerialized] private Group _charactersGroup, _vehiclesGroup;
		private Group CharactersGroup => _charactersGroup ??= new()
		{
			name = UNITSGROUP,
			gameObjects = new (10),
			fxs = EGroupFX.Character
		};

		private Group VehiclesGroup => _vehiclesGroup ??= new()
		{
			name = "Vehicles",
			gameObjects = new (10),
			fxs = EGroupFX.Vehicle
		};

		/// <summary>
		/// Resting height of each prepared object, written by Prepare and read by the per-group
		/// Reveal; cleared at the start of each room reveal.
		/// </summary>
		private Dictionary<GameObject, float> _initialPos;
		private Dictionary<GameObject, float> InitialPos => _initialPos ??= new (100);

		private const string CHARACTERFX = "propDustSmallA";

		private const string TILEHORIZFX = "tileDustHorizA";
		private const string TILEVERTFX = "tileDustVertA";

		private const string ONETILEPROP = "propDustSmallA";
		private const string SMALLPROPFRONT = "propDustFrontA";
		private const string SMALLPROPBACK = "propDustBackA";
		private const string BIGPROPFRONT = "buildingDustFront";
		private const string BIGPROPBACK = "";
		private const string UNITSGROUP = "Units";

		/// <summary>
		/// Static, so it switches the tilemap effects of every RoomReveal at once.
		/// </summary>
		public static bool UseWaterFx { get; set; }
		private const string TILEFXWATER = "tileWaterVertA";
		private const string SMALLFXWATER = "propWaterSmallA";

		/// <summary>
		/// Static events shared by all instances; subscribed through the Listen methods.
		/// </summary>
		private static Action _onReveal, _onRevealUnits, _onTilemapDrop;

		private void Awake()
		{
			// Removes preview sprites left under _previewsRoot by the editor previews.
			ClearFxsPreviews();
		}

		/// <summary>
		/// Sets the room fully opaque and fires _onReveal before anything moves. With instant set
		/// it stops there, so objects stay where they are and no effects play.
		/// </summary>
		internal IEnumerator Reveal(Room room, EDirection direction, bool dropTilemaps, bool instant = false)
		{
			InitialPos.Clear();
			room.SetAlpha(1);
			_onReveal?.Invoke();

			if (instant)
				yield break;

			// FillGroups appends leftovers, vehicles and characters to this pooled list; both
			// pooled lists are disposed when the block ends.
			using (_groups.Pool(out List<Group> allGroups))
			using (PoolableList<WaitForRentetorCoroutine>.Pool(out var reveals))
			{
				FillGroups(allGroups, dropTilemaps);

				foreach (Group group in allGroups)
				{
					// Each group is started without being awaited, then the loop waits the delay,
					// so consecutive groups overlap. With a delay of 0.2 and a duration of 0.5,
					// three groups start at 0, 0.2 and 0.4 and have all landed by 0.9.
					LC.StartAndAddRoutine(Reveal(group, direction), reveals);
					yield return new RentetorWaitForSeconds(_delayBetweenGroups);
				}

				// Completes when every group has landed; effects started after landing are not
				// awaited here.
				yield return LC.WaitForRoutines(reveals);
			}
		}

		/// <summary>
		/// Null entries left by despawned units are skipped when the group is prepared and
		/// revealed.
		/// </summary>
		public void AddCharacter(GameObject unit)
		{
			CharactersGroup.gameObjects.Add(unit);
		}

		public void AddVehicle(GameObject vehicle)
		{
			VehiclesGroup.gameObjects.Add(vehicle);
		}

		/// <summary>
		/// The boss joins the vehicles group and gets the same landing effect as a vehicle.
		/// </summary>
		public void SetBoss(GameObject boss)
		{
			VehiclesGroup.gameObjects.Add(boss);
		}

		/// <summary>
		/// Reveals one vehicle on its own: it is lifted and eased down, its landing dust starts,
		/// and then onTouchGround runs.
		/// </summary>
		public IEnumerator RevealVehicle(GameObject vehicle, IEnumerator onTouchGround)
		{
			var group = new Group
			{
				gameObjects = new() { vehicle },
				fxs = EGroupFX.Vehicle
			};
			Prepare(group);
			yield return Reveal(group, EDirection.None, onTouchGround);
		}

		/// <summary>
		/// Single-object reveal for a reward, using the character effect and no follow-up routine.
		/// </summary>
		public IEnumerator RevealPowReward(GameObject pow)
		{
			var group = new Group
			{
				gameObjects = new() { pow },
				fxs = EGroupFX.Character
			};
			Prepare(group);
			yield return Reveal(group, EDirection.None, null);
		}

		/// <summary>
		/// Lifts and reveals every registered character at once; _onRevealUnits fires first because
		/// this is CharactersGroup.
		/// </summary>
		public IEnumerator RevealCharacters()
		{
			Prepare(CharactersGroup);
			yield return Reveal(CharactersGroup, EDirection.None);
		}

		public IEnumerator RevealVehicles()
		{
			Prepare(VehiclesGroup);
			yield return Reveal(VehiclesGroup, EDirection.None);
		}

		/// <summary>
		/// Removing before adding keeps at most one subscription of the same callback; toggle false
		/// only unsubscribes.
		/// </summary>
		public static void ListenReveal(Action callback, bool toggle)
		{
			_onReveal -= callback;
			if (toggle)
				_onReveal += callback;
		}

		public static void ListenRevealUnits(Action callback, bool toggle)
		{
			_onRevealUnits -= callback;
			if (toggle)
				_onRevealUnits += callback;
		}

		public static void ListenTilemapDrop(Action callback, bool toggle)
		{
			_onTilemapDrop -= callback;
			if (toggle)
				_onTilemapDrop += callback;
		}

		/// <summary>
		/// Builds the reveal order (serialized groups, leftovers when tilemaps drop, vehicles, then
		/// characters) and lifts every object in it.
		/// </summary>
		private void FillGroups(List<Group> allGroups, bool dropTilemaps)
		{
			Group leftovers = GetLeftovers();
			// The serialized groups are shared between reveals, so an earlier drop's flag is cleared.
			allGroups.ForEach(g => g.fxs &= ~EGroupFX.Tilemap);
			if (dropTilemaps)
			{
				// Without a drop, unclaimed tilemaps and sprites stay in place and play no effect.
				allGroups.Add(leftovers);
				// Only the first group carries the flag, so the tilemap edge effect and
				// _onTilemapDrop fire once, when that group lands.
				allGroups[0].fxs |= EGroupFX.Tilemap;
			}

			allGroups.Add(VehiclesGroup);
			allGroups.Add(CharactersGroup);

			allGroups.ForEach(g => Prepare(g));
		}

		/// <summary>
		/// Records the resting height and lifts the object. For example, an object at y 2 with an
		/// offset of 5 moves to 7 and later eases back to 2.
		/// </summary>
		private void Prepare(Group group)
		{
			foreach (GameObject gameObject in group.gameObjects)
			{
				// Characters could be despawned
				if (gameObject == null)
					continue;
				InitialPos[gameObject] = gameObject.transform.position.y;
				TransformExtensions.SetPosY(gameObject.transform, InitialPos[gameObject] + _verticalOffset);
			}
		}

		/// <summary>
		/// Eases every object of the group back to its recorded height in parallel. An object never
		/// passed through Prepare has no entry, and the dictionary lookup throws.
		/// </summary>
		private IEnumerator Reveal(Group group, EDirection direction, IEnumerator beforeFx = null)
		{
			if (group == CharactersGroup)
				_onRevealUnits?.Invoke();

			using (PoolableList<WaitForRentetorCoroutine>.Pool(out var downs))
			{
				foreach (GameObject gameObject in group.gameObjects)
				{
					// Characters could be despawned
					if (gameObject == null)
						continue;
					// Only y comes from the record; x and z are read when the ease starts.
					Vector3 targetPos = gameObject.transform.position.SetY(InitialPos[gameObject]);
					LC.StartAndAddRoutine(gameObject.transform.LerpPosition(_revealDuration, targetPos, _revealCurve), downs);
				}
				yield return LC.WaitForRoutines(downs);
			}

			// Effects are started but not awaited, and beforeFx is yielded only afterwards, so it
			// runs while the effects play.
			LC.StartCoroutine(PlayFXs(group, direction));
			yield return beforeFx;
		}

		/// <summary>
		/// Finds tilemaps and sprites under this room that no serialized group's objects contain.
		/// It then removes sprites nested under the remaining tilemaps, which move with their
		/// tilemap.
		/// </summary>
		private Group GetLeftovers()
		{
			List<RoomTilemap> remainingTilemaps = GetComponentsInChildren<RoomTilemap>().ToList();
			List<SpriteRenderer> remainingSprites = GetComponentsInChildren<SpriteRenderer>().ToList();
			foreach (Group g in _groups)
			{
				foreach (GameObject gameObject in g.gameObjects)
				{
					if (gameObject == null)
						continue;
					RoomTilemap[] groupTilemaps = gameObject.GetComponentsInChildren<RoomTilemap>();
					// GetComponentsInChildren is called without includeInactive, so components on
					// inactive objects are missed by both searches.
					remainingTilemaps.RemoveAll(t => groupTilemaps.Contains(t));
					SpriteRenderer[] groupSprites = gameObject.GetComponentsInChildren<SpriteRenderer>();
					remainingSprites.RemoveAll(s => groupSprites.Contains(s));
				}
			}
			foreach (RoomTilemap tilemap in remainingTilemaps)
			{
				SpriteRenderer[] groupSprites = tilemap.GetComponentsInChildren<SpriteRenderer>();
				remainingSprites.RemoveAll(s => groupSprites.Contains(s));
			}
			var gameObjects = remainingTilemaps.ConvertAll(t => t.gameObject);
			gameObjects.AddRange(remainingSprites.ConvertAll(s => s.gameObject));
			// The group keeps the default Prop flag, so its tilemap objects get per-tile prop
			// effects, while sprite objects without a Tilemap get none.
			return new ()
			{
				gameObjects = gameObjects,
				name = "Leftovers"
			};
		}

		/// <summary>
		/// The using declaration keeps the pooled list alive until the parallel effects finish,
		/// then disposes it.
		/// </summary>
		private IEnumerator PlayFXs(Group group, EDirection direction)
		{
			if (group.fxs.HasFlag(EGroupFX.Tilemap))
				_onTilemapDrop?.Invoke();
			using PoolableList<FxConfig> pool = GetFXs(group, direction, out var fxs);
			yield return FxPlayer.PlayParallel(fxs);
		}

		/// <summary>
		/// The caller owns the returned pool handle and must dispose it; a group with no flags
		/// yields an empty list.
		/// </summary>
		private PoolableList<FxConfig> GetFXs(Group group, EDirection direction, out List<FxConfig> fxs)
		{
			var pool = PoolableList<FxConfig>.Pool(out fxs);

			if (group.fxs == EGroupFX.None)
				return pool;

			// The tilemap edge effects are added once per group, before any per-object effect.
			if (group.fxs.HasFlag(EGroupFX.Tilemap))
				TryAddTilemapFx(group, direction, fxs);


			foreach (GameObject gameObject in group.gameObjects)
			{
				if (gameObject == null)
					continue;
				TryAddFx(group, gameObject, fxs);
			}

			return pool;
		}

		/// <summary>
		/// Places tilemap effects along one edge of the room bounds: a corner effect at the start
		/// cell and one effect per cell along the edge.
		/// </summary>
		private void TryAddTilemapFx(Group group, EDirection direction, List<FxConfig> fxs)
		{
			// Uses the first Tilemap found under the room for cell-to-world conversion.
			var tilemap = GetComponentInChildren<Tilemap>();
			if (tilemap == null)
				return;
			// Water effects use the opposite of the drop direction.
			if (UseWaterFx)
				direction = direction.Reverse();
			// flipCorner is computed from the direction after any water reversal.
			bool flipCorner = direction == EDirection.Up || direction == EDirection.Down;
			// Any direction other than the four sides adds no tilemap effect.
			if (!TryGet(direction, out var start, out var end, out var step))
				return;

			GetTilemapSorting(direction, out int sortingOrder, out string layerName);

			Horizontal(tilemap, start, flipCorner, layerName, sortingOrder, fxs);
			Vertical(tilemap, start, end, step, flipCorner, layerName, sortingOrder, fxs);
		}

		/// <summary>
		/// Without water, tilemap effects sort on Default at order 0. With water, the direction
		/// (already reversed by TryAddTilemapFx) is reversed once more. A result of Right or Up
		/// sorts on LateCharacters at 20; anything else sorts on Gameplay at 0.
		/// </summary>
		private void GetTilemapSorting(EDirection direction, out int order, out string layer)
		{
			if (!UseWaterFx)
			{
				order = 0;
				layer = "Default";
				return;
			}

			direction = direction.Reverse();
			switch (direction)
			{
				case EDirection.Right:
				case EDirection.Up:
				{
					order = 20;
					layer = "LateCharacters";
					break;
				}
				default:
				{
					order = 0;
					layer = "Gameplay";
					break;
				}
			}
		}

		/// <summary>
		/// With water the corner flip is the opposite of flipCorner.
		/// </summary>
		private void Horizontal(Tilemap tilemap, Vector3Int start, bool flipCorner, string layer, int sortingOrder, List<FxConfig> fxs)
		{
			string fxName = UseWaterFx ? TILEFXWATER : TILEHORIZFX;
			Vector3 pos = tilemap.CellToWorld(start);
			bool flipWater = UseWaterFx ? !flipCorner : flipCorner;
			var fx = GetFx(fxName, pos, "TilemapCorner", flipWater, layer, sortingOrder);
			fxs.Add(fx);
		}

		/// <summary>
		/// Adds one effect per cell from the cell after start up to end, stepping along the edge
		/// chosen by TryGet; the start cell holds the corner effect instead.
		/// </summary>
		private void Vertical(Tilemap tilemap, Vector3Int start, Vector3Int end, Vector3Int step, bool flipCorner, string layer, int sortingOrder, List<FxConfig> fxs)
		{
			string fxName = UseWaterFx ? TILEFXWATER : TILEVERTFX;
			// start and end differ along one axis only, so the distance is a whole number of
			// cells. For a room 10 cells wide dropping Left, this gives 10 effects at min.x + 1
			// through min.x + 10.
			var vDistance = (int)Vector3Int.Distance(start, end);
			for (int i = 1; i <= vDistance; i++)
			{
				Vector3 pos = tilemap.CellToWorld(start + i * step);
				fxs.Add(GetFx(fxName, pos, "TilemapFrontier", flipCorner, layer, sortingOrder));
			}
		}

		/// <summary>
		/// Picks an edge of the room's cell bounds. With min (0,0,0) and size (10,6,1), so max
		/// (10,6,1): Left walks (0,0,0) to (10,0,0), Right walks (0,6,1) to (10,6,1), Down walks
		/// (0,0,0) to (0,6,0), and Up walks (10,0,1) to (10,6,1).
		/// </summary>
		private bool TryGet(EDirection direction, out Vector3Int start, out Vector3Int end, out Vector3Int step)
		{
			var bounds = GetComponent<Room>().GetBounds();
			switch (direction)
			{
				case EDirection.Left:
				{
					start = bounds.min;
					end = bounds.min + bounds.size.x * Vector3Int.right;
					step = Vector3Int.right;
					break;
				}
				case EDirection.Right:
				{
					start = bounds.max - bounds.size.x * Vector3Int.right;
					end = bounds.max;
					step = Vector3Int.right;
					break;
				}
				case EDirection.Down:
				{
					start = bounds.min;
					end = bounds.min + bounds.size.y * Vector3Int.up;
					step = Vector3Int.up;
					break;
				}
				case EDirection.Up:
				{
					start = bounds.max - bounds.size.y * Vector3Int.up;
					end = bounds.max;
					step = Vector3Int.up;
					break;
				}
				default:
				{
					start = end = step = default;
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A group with both Prop and Character or Vehicle flags gets both kinds of effect for the
		/// same object.
		/// </summary>
		private void TryAddFx(Group group, GameObject gameObject, List<FxConfig> fxs)
		{
			if (group.fxs.HasFlag(EGroupFX.Prop))
				TryAddPropsFx(group, gameObject, fxs);

			if (group.fxs.HasFlag(EGroupFX.Character) || group.fxs.HasFlag(EGroupFX.Vehicle))
			{
				// Built with new rather than through GetFx, so it does not come from StaticPooler
				// and leaves sorting layer and order at whatever a new FxConfig holds.
				fxs.Add(new()
				{
					animName = CHARACTERFX,
					worldPos = gameObject.transform.position,
					instanceName = gameObject.name,
					flip = false
				});
			}
		}

		/// <summary>
		/// Only objects that carry a Tilemap component themselves get prop effects, one call per
		/// MsTile cell.
		/// </summary>
		private void TryAddPropsFx(Group group, GameObject gameObject, List<FxConfig> fxs)
		{
			var tilemap = gameObject.GetComponent<Tilemap>();
			if (tilemap == null)
				return;
			var renderer = tilemap.GetComponent<TilemapRenderer>();
			foreach (var pair in tilemap.EnumerateTilePositions<MsTile>())
				AddPropFx(tilemap, renderer, pair.tile, pair.cell, fxs);
		}

		/// <summary>
		/// Tiles without props add nothing. A tile of area 1 gets one centred effect. Larger tiles
		/// get a ring of effects in the cells just outside their footprint, measured from the
		/// tile's own cell, with the four diagonal corners skipped.
		/// </summary>
		private void AddPropFx(Tilemap tilemap, TilemapRenderer renderer, MsTile tile, Vector3Int current, List<FxConfig> fxs)
		{
			if (tile.PropsCount <= 0)
				return;

			int order = renderer.sortingOrder;
			string layer = renderer.sortingLayerName;
			if (tile.Area == 1)
			{
				// propDustSmallA is centered
				Vector3 pos = tilemap.GetCellCenterWorld(current);
				fxs.Add(GetFx(ONETILEPROP, pos, tile.name, false, layer, order));
			}
			else
			{
				// Area above 2 selects the building dust names; otherwise the small prop names are
				// used.
				var fxFront = tile.Area > 2 ? BIGPROPFRONT : SMALLPROPFRONT;
				var fxBack = tile.Area > 2 ? BIGPROPBACK : SMALLPROPBACK;
				for (int x = -1; x <= tile.Size.x; x++)
				{
					for (int y = -1; y <= tile.Size.y; y++)
					{
						// Skip corners
						if (x == -1 && y == -1)
							continue;
						if (x == tile.Size.x && y == tile.Size.y)
							continue;
						if (x == tile.Size.x && y == -1)
							continue;
						if (x == -1 && y == tile.Size.y)
							continue;

						// Only ring cells pass. For Size (2,1): the left cell (-1,0) and bottom
						// cells (0,-1),(1,-1) use the front effect, flipped on the bottom row. The
						// top cells (0,1),(1,1) and right cell (2,0) use the back effect, flipped
						// only on the right column.
						if (x < 0 || x >= tile.Size.x || y < 0 || y >= tile.Size.y)
						{
							string animName = fxFront;
							bool flip = y < 0;
							// First or last line
							if (x == tile.Size.x || y == tile.Size.y)
							{
								animName = fxBack;
								flip = x == tile.Size.x;
							}
							// An empty name, as for the back effect of big props, adds nothing for
							// that cell.
							if (animName.IsNullOrEmpty())
								continue;
							Vector3Int around = current + new Vector3Int(x, y, 0);
							Vector3 pos = tilemap.GetCellCenterWorld(around);

							// Ring effects take the renderer's sorting order but always use the
							// Default layer.
							fxs.Add(GetFx(animName, pos, tile.name, flip, "Default", order));
						}
					}
				}
			}
		}

		/// <summary>
		/// Fills an FxConfig taken from StaticPooler; the preview code releases them through
		/// FreeAndClear after use.
		/// </summary>
		private FxConfig GetFx(string propFx, Vector3 world, string instanceName, bool flip = false, string sortingLayer = "Default", int sortingOrder = 0)
		{
			var fx = StaticPooler<FxConfig>.Get();
			fx.animName = propFx;
			fx.worldPos = world;
			fx.instanceName = instanceName;
			fx.flip = flip;
			fx.sortingLayer = sortingLayer;
			fx.sortingOrder = sortingOrder;
			return fx;
		}

		private float GetDeltaTime() => Time.deltaTime;

		#region Previews

		[SerializeField] private SpriteRenderer _previewPrefab;
		[SerializeField] private Sprite _characterPreview;
		[SerializeField] private Transform _previewsRoot;

		/// <summary>
		/// Editor aid that places a preview sprite for every effect each serialized group would
		/// play in this direction, using each group's current flags.
		/// </summary>
		private void PreviewFXs(EDirection direction)
		{
			ClearFxsPreviews();
			foreach (Group g in _groups)
			{
				using (GetFXs(g, direction, out List<FxConfig> fxs))
				{
					foreach (FxConfig fx in fxs)
					{
						SpriteRenderer renderer = Instantiate(_previewPrefab, _previewsRoot);
						renderer.sprite = FxPlayer.EditorPreview(fx);
						renderer.transform.position = fx.worldPos;
						renderer.name = fx.instanceName;
						renderer.flipX = fx.flip;
						renderer.sortingOrder = fx.sortingOrder;
					}
					fxs.FreeAndClear();
				}
			}
		}

		private void ClearFxsPreviews()
		{
			_previewsRoot.ClearChildren();
		}

		/// <summary>
		/// Editor aid that places one preview sprite per elevation reported by FillElevations for
		/// each cell in the room bounds. Each sprite is raised 0.25 units per elevation step, so an
		/// elevation of 2 sits 0.5 units above the cell centre.
		/// </summary>
		private void PreviewCharacters()
		{
			ClearFxsPreviews();

			Room room = GetComponent<Room>();
			BoundsInt outer = room.GetBounds();
			List<ElevInfo> info = new List<ElevInfo>(5);
			for (int i = outer.xMin; i < outer.xMax; i++)
				for (int j = outer.yMin; j < outer.yMax; j++)
				{
					room.FillElevations(new Vector3Int(i, j, 0), info);
					foreach (ElevInfo elevInfo in info)
					{
						SpriteRenderer renderer = Instantiate(_previewPrefab, _previewsRoot);
						renderer.sprite = _characterPreview;
						var cell = new Vector3Int(i, j, 0);
						Vector3 pos = room.GetCellCenterWorld(cell) + 0.25f * elevInfo.elevation * Vector3.up;
						renderer.transform.position = pos;
					}
				}
		}

		#endregion Previews
	}
}
