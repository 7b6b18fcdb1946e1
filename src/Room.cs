/*
 * Unity component for one level room that gathers its child tilemaps and sprites and answers the
 * tile, bounds, elevation, visibility and spawn queries of the level-building code. The tilemap
 * and sprite lists are cached on first use, and the bounds, tile and elevation lookups skip
 * tilemaps marked ExcludeFromGameplay. Profile-dependent spawn queries first pick a room profile
 * and a units spawn root inside a RandomScope created from the seed, then convert the spawn point
 * components under that root. Other spawn queries read the fixed spawn points root directly.
 * Addressables of custom tiles are loaded once per distinct tile and released on destroy, and
 * every room shares one static elevation dictionary that each elevation query clears and refills.
 */
using Rentetor.Extensions;
using Rentetor.MetalSlug.Difficulty;
using System;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.Tools;
using Rentetor.Tools.Tilemaps;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections;
using System.Collections.Generic;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/Room")]
    [RequireComponent(typeof(RoomReveal))]
    [SafeInitializeOnLoad]
    public class Room : MonoBehaviour
    {
        /// <summary>
        /// Fixed root searched by the queries that ignore room profiles: boss, special, miner,
        /// escort, exit zones, focus, anchors, interaction points and cannons. It is also the
        /// fallback units spawn root when no nested profile root has children.
        /// </summary>
        [SerializeField] private Transform _spawnPointsRoot = null;
        /// <summary>
        /// Root searched for reinforcement spawn points, including inactive ones.
        /// </summary>
        [SerializeField] private Transform _reinforcementsRoot = null;
        [SerializeField] private RoomReveal _roomReveal = null;
        /// <summary>
        /// Objective is exposed read-only through Objective.
        /// </summary>
        [SerializeField, Header("Gameplay config")] private ERoomOjective _objective = ERoomOjective.None;
        [SerializeField] private BiomeSheet _biome = null;
        /// <summary>
        /// Room-level enemy list, used when no room profile was picked. When non-empty, it also
        /// makes the profile picker return null if no profile matches the completion count.
        /// </summary>
        [SerializeField] private List<EnemySheet> _enemies;
        /// <summary>
        /// Scanned in order by TryGetTurnsCountBeforeAutomaticReveal, so the first zone with a
        /// matching direction decides the timer.
        /// </summary>
        [SerializeField] private List<ExitZoneTimer> _timedExitZones = null;
        /// <summary>
        /// Read by TryGetDurationInTurns. It only counts when its flag is set and the turn count is
        /// positive.
        /// </summary>
        [SerializeField] private DurationSettings _durationSettings = default;

        /// <summary>
        /// Lazily filled from active child RoomTilemap components by AllTilemaps. It is dropped and
        /// rebuilt as soon as any cached entry has been destroyed.
        /// </summary>
        [NonSerialized] private List<RoomTilemap> _allTilemaps = null;
        [NonSerialized] private List<SpriteRenderer> _sprites = null;

        /// <summary>
        /// Reusable buffer for GetUsedTilesNonAlloc in LoadAddressables. Only the count returned by
        /// that call is read back from it.
        /// </summary>
        TileBase[] _tilesInTilemap = new TileBase[200];
        /// <summary>
        /// Distinct custom tiles whose addressables were loaded. It makes each tile load once even
        /// when it appears in several tilemaps, and ReleaseAddressables releases exactly this set.
        /// </summary>
        private HashSet<MsTileBase> _msTilesInTilemap = new HashSet<MsTileBase>();

        /// <summary>
        /// Cached on first access. ResetSprites nulls the cache so the next access queries the
        /// children again.
        /// </summary>
        private List<SpriteRenderer> AllSprites => _sprites ??= GetComponentsInChildren<SpriteRenderer>().ToList();
        /// <summary>
        /// Shared by every Room and rebuilt by each FillElevations call. It is keyed by tilemap
        /// Elevation, with key -1 reserved for a tile's additional elevation.
        /// </summary>
        private static Dictionary<int, ElevInfo> _maxTileElevationPerTilemapElevation = null;
        private static Dictionary<int, ElevInfo> MaxTileElevationPerTilemapElevation => _maxTileElevationPerTilemapElevation ??= new Dictionary<int, ElevInfo>(5);

        public ERoomOjective Objective => _objective;
        public BiomeSheet Biome => _biome;
        public List<RoomTilemap> AllTilemaps
        {
            get
            {
                // Theorycally it should be an array but Unity can copy the array and yield a null reference.
                if (_allTilemaps is not null)
                {
                    // Simple fix to that issue
                    foreach(RoomTilemap tilemap in _allTilemaps)
                    {
                        // A destroyed child compares as Unity-null. One such entry invalidates the
                        // whole cache, so the next line queries the children again.
                        if (tilemap.SafeIsUnityNull())
                        {
                            _allTilemaps = null;
                            break;
                        }
                    }
                }
                // GetComponentsInChildren without arguments returns only active tilemaps, so
                // tilemaps that are inactive at rebuild time stay out of every query until the
                // cache is rebuilt.
                return _allTilemaps ??= GetComponentsInChildren<RoomTilemap>().ToList();
            }
        }
        public RoomReveal RoomReveal => _roomReveal;
        public bool Visible { get; private set; }
        /// <summary>
        /// The config of the selected room profile at runtime.<br/>
        /// Null if not a Runtime Modular reveal, or not yet selected at runtime (in play mode).
        /// </summary>
        public RoomProfileConfig PickedRoomProfileConfig => PickedRoomProfile.IsNotNull() ? PickedRoomProfile.Profile : null;

        private void Awake()
        {
            // SetAlpha also sets Visible to false here.
            SetAlpha(0); // Necessary for popin to work on instanciated rooms. Anyway they also start invisible in the editing process.
        }
        private void OnDestroy()
        {
            // Addressables are released before the caches are cleared, because the release walks
            // _msTilesInTilemap.
            ReleaseAddressables();
            _allTilemaps?.Clear();
            _sprites?.Clear();
            Array.Clear(_tilesInTilemap, 0, _tilesInTilemap.Length);
            _msTilesInTilemap.Clear();
        }

        /// <summary>
        /// Load the addressables assets assigned to the room's elements.<br/>
        /// Must be called before the room is built.
        /// </summary>
        public void LoadAddressables()
        {
            // The set is cleared without releasing what it holds. Pairing one load with one
            // ReleaseAddressables keeps load and release counts balanced.
            _msTilesInTilemap.Clear();
            foreach (RoomTilemap roomTilemap in AllTilemaps)
            {
                // Does not work if _tilesInTilemap is null or empty.
                int tileCount = roomTilemap.Tilemap.GetUsedTilesNonAlloc(_tilesInTilemap);

                for (int i = 0; i < tileCount; i++)
                {
                    TileBase tileAtIndex = _tilesInTilemap[i];

                    // If the tile is a MSTileBase and a corresponding tile hadn't been registered yet.
                    if (tileAtIndex is MsTileBase msTileAtIndex)
                    {
                        // HashSet.Add returns false for a tile already registered from an earlier
                        // tilemap, which skips the second load.
                        if (_msTilesInTilemap.Add(msTileAtIndex))
                        {
                            msTileAtIndex.LoadAddressables();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Release the addressables assets assigned to the room's elements.
        /// Must be called when the room is demolished.
        /// </summary>
        public void ReleaseAddressables()
        {
            // Each registered tile is released once, matching the single load done for it in
            // LoadAddressables.
            foreach (MsTileBase msTile in _msTilesInTilemap)
            {
                msTile.ReleaseAddressables();
            }

            _msTilesInTilemap.Clear();
        }

        /// <summary>
        /// Refresh CompositeCollider2D on Tilemaps<br/>
        /// Perform manual refresh required: Room instantiation, Room Reveal.
        /// </summary>
        public void Refresh()
        {
            foreach (RoomTilemap tilemap in AllTilemaps)
            {
                // RefreshAllTiles runs before ResizeBounds, so the bounds are recomputed after the
                // tiles refresh.
                tilemap?.Tilemap?.RefreshAllTiles();
                if(tilemap == null) { continue; }

                tilemap.Tilemap?.ResizeBounds();
            }
        }

        public IEnumerator Reveal(EDirection direction, bool dropTilemaps, bool instant)
        {
            // Delegates to the RoomReveal component with this room. The caller must run the
            // returned enumerator, for example as a coroutine, for anything to happen.
            return RoomReveal.Reveal(this, direction, dropTilemaps, instant);
        }

        /// <summary>
        /// Forces Tilemap refresh
        /// </summary>
        public IEnumerator RefreshTilemaps()
        {
            // Coroutine spread over three frames. In the first frame it refreshes tiles and
            // disables every active tilemap GameObject, then re-enables them. In the second frame
            // it compresses bounds, and a third yield follows.
            Refresh();

            // Only the tilemaps that were active are recorded, so tilemaps that were already
            // disabled stay disabled after the toggle.
            using (PoolableList<RoomTilemap> allTilemapsList = PoolableList<RoomTilemap>.Pool(out List<RoomTilemap> allTilemaps))
            {
                foreach (RoomTilemap tilemap in AllTilemaps)
                {
                    if(tilemap.IsNull() == false && tilemap.gameObject.activeSelf)
                    {
                        tilemap.SafeSetGameobjectActive(false);
                        allTilemaps.Add(tilemap);
                    }
                }

                // Waiting one frame between disabling and enabling lets Unity process the disable
                // before OnEnable runs again on re-activation.
                yield return null;

                foreach (RoomTilemap tilemap in allTilemaps)
                {
                    // The pooled list is returned when this using block ends, so it must not be
                    // kept past the re-activation.
                    tilemap.SafeSetGameobjectActive(true);
                }
            }

            yield return null;

            foreach (RoomTilemap tilemap in AllTilemaps)
            {
                // Trims each tilemap's cellBounds to the cells that actually hold tiles.
                tilemap.Tilemap.CompressBounds();
            }

            yield return null;
        }

        public Vector3Int GetSize()
        {
            // Size of the combined gameplay bounds from GetBounds().
            return GetBounds().size;
        }

        public BoundsInt GetBounds()
        {
            // The min values start at int.MaxValue and the max values at int.MinValue, so the
            // first contributing tilemap sets both sides.
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int minZ = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            int maxZ = int.MinValue;

            foreach (RoomTilemap tilemap in AllTilemaps)
            {
                // Cosmetic tilemaps are left out so the room size reflects only gameplay tiles.
                if (tilemap.ExcludeFromGameplay)
                {
                    continue;
                }
                BoundsInt tileBounds = GetBounds(tilemap.Tilemap);
                // A tilemap whose bounds are empty in x and y would otherwise pull the union
                // toward its origin.
                if (tileBounds.size.x == 0 && tileBounds.size.y == 0)
                {
                    continue;
                }

                minX = Mathf.Min(minX, tileBounds.xMin);
                minY = Mathf.Min(minY, tileBounds.yMin);
                minZ = Mathf.Min(minZ, tileBounds.zMin);
                maxX = Mathf.Max(maxX, tileBounds.xMax);
                maxY = Mathf.Max(maxY, tileBounds.yMax);
                maxZ = Mathf.Max(maxZ, tileBounds.zMax);
            }

            // Example: one tilemap spanning x 0..10 and another spanning x -2..4 give minX -2,
            // maxX 10 and sizeX 12.
            int sizeX = maxX - minX;
            int sizeY = maxY - minY;
            int sizeZ = maxZ - minZ;

            return new BoundsInt(minX, minY, minZ, sizeX, sizeY, sizeZ);
        }

        /// <summary>
        /// Appends the distinct non-negative elevations reachable at a cell to elevationsAtPosition
        /// without clearing it. Existing entries stay, and duplicates and nulls are not added.
        /// </summary>
        public void FillElevations(Vector3Int position, List<ElevInfo> elevationsAtPosition)
        {
            // The shared static dictionary is emptied first, so entries from another cell or
            // another room never leak into this result.
            MaxTileElevationPerTilemapElevation.Clear();
            bool hasElev0 = FillMaxElevations(position);

            foreach(ElevInfo elev in MaxTileElevationPerTilemapElevation.Values)
            {
                // Elevation values below zero are skipped. This includes an additional elevation
                // recorded under key -1 if its value is negative.
                if(elev.elevation >= 0)
                {
                    elevationsAtPosition.AddNotNullNoDuplicate(elev);
                }
            }

            // When a tilemap at elevation 0 already produced an entry, no fallback entry is added.
            if (hasElev0)
            {
                return;
            }

            // Still add elevation 0 position if there is an empty tilemap onto it : allows to force a tile onto an empty position
            foreach (RoomTilemap tilemap in AllTilemaps)
            {
                // The fallback looks at gameplay tilemaps at elevation 0 or below that hold any
                // tile at the cell. It then adds a single elevation-0 entry with height 0 and
                // returns after the first match.
                if (tilemap.ExcludeFromGameplay || tilemap.Elevation > 0)
                {
                    continue;
                }
                if (tilemap.Tilemap.GetTile(position) != null)
                {
                    elevationsAtPosition.AddNotNullNoDuplicate(new ElevInfo(0, false, 0));
                    return;
                }
            }
            return;
        }
        public Vector3 GetCellCenterWorld(Vector3Int cell)
        {
            // Uses the first cached tilemap for the conversion. It requires at least one active
            // child tilemap, and the result matches the other tilemaps only if they share that
            // grid layout.
            return AllTilemaps[0].Tilemap.GetCellCenterWorld(cell);
        }

        /// <summary>
        /// Collects, per tilemap, the custom tiles found at groundPosition lifted to each tilemap's
        /// own elevation. Lists are created lazily with capacity 5 and appended to if the
        /// dictionary already holds one. worldPosition is not read.
        /// </summary>
        public void FillTiles(Dictionary<RoomTilemap, List<MsTile>> tiles, Vector3 groundPosition, Vector3 worldPosition, int elevation = 0)
        {
            foreach (RoomTilemap roomTilemap in AllTilemaps)
            {
                if (roomTilemap.ExcludeFromGameplay)
                {
                    continue;
                }

                int tileElevation = roomTilemap.Elevation;
                Tilemap tilemap = roomTilemap.Tilemap;

                // The ground position is offset by the tilemap's elevation before conversion to a
                // cell, so each tilemap is probed at its own raised cell.
                Vector3 elevPosition = tilemap.GetElevatedPosition(groundPosition, tileElevation);
                Vector3Int tileCell = tilemap.WorldToCell(elevPosition);
                MsTile tileAtElev = tilemap.GetTile<MsTile>(tileCell);

                // Not by using "elevation" parameter because height = 0 x5 tilemaps will all confirm condition
                if ((tileAtElev != null && tileAtElev.Size.z + roomTilemap.Elevation == elevation) || (roomTilemap.Elevation == elevation || roomTilemap.Elevation + 1 == elevation))
                {
                    if (tileAtElev != null)
                    {
                    if(tiles.TryGetValue(roomTilemap, out List<MsTile> clist) == false)
                        {
                        tiles[roomTilemap] = clist = new List<MsTile>(5);
                        }
                        clist.Add(tileAtElev);
                    }
                }
            }
        }
        /// <summary>
        /// Probes worldPosition without any elevation offset. It adds every non-null tile of type T
        /// from gameplay tilemaps whose Elevation equals the request or is one below it, and
        /// duplicates are kept.
        /// </summary>
        public void FillTiles<T>(List<T> tiles, Vector3 worldPosition, int elevation) where T : TileBase
        {
            foreach (RoomTilemap roomTilemap in AllTilemaps)
            {
                if (roomTilemap.ExcludeFromGameplay)
                {
                    continue;
                }

                if (roomTilemap.Elevation == elevation || roomTilemap.Elevation + 1 == elevation)
                {
                    Vector3Int cellAtElev = roomTilemap.Tilemap.WorldToCell(worldPosition);
                    T tile = roomTilemap.Tilemap.GetTile<T>(cellAtElev);
                    if (tile != null)
                    {
                        tiles.Add(tile);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the distinct non-null tiles of type T from every cached tilemap. It includes
        /// cosmetic tilemaps when gameplayOnly is false.
        /// </summary>
        public void FillAllTiles<T>(List<T> tiles, bool gameplayOnly = true) where T : TileBase
        {
            foreach (RoomTilemap roomTilemap in AllTilemaps)
            {
                if(gameplayOnly && roomTilemap.ExcludeFromGameplay)
                {
                    continue;
                }

                tiles.AddRangeNotNullNoDuplicate(roomTilemap.Tilemap.EnumerateTiles<T>());
            }
        }

        /// <summary>
        /// Adds each distinct tilemap that has any tile at worldPosition and whose Elevation equals
        /// the request or is one below it. Cosmetic tilemaps are included only when includeCosmetic
        /// is true.
        /// </summary>
        public void FillTilemaps(List<Tilemap> tilemaps, Vector3 worldPosition, int elevation = 0, bool includeCosmetic = false)
        {
            foreach (RoomTilemap roomTilemap in AllTilemaps)
            {
                if (roomTilemap.ExcludeFromGameplay && !includeCosmetic) // VFX Tilemaps covers the player or enemy sprite, for example in the rice paddy.
                {
                    continue;
                }

                if (roomTilemap.Elevation == elevation || roomTilemap.Elevation + 1 == elevation)
                {
                    Vector3Int lCell = roomTilemap.Tilemap.WorldToCell(worldPosition);
                    if (roomTilemap.Tilemap.GetTile(lCell) is not null)
                    {
                        tilemaps.AddNotNullNoDuplicate(roomTilemap.Tilemap);
                    }
                }
            }
        }

        #region Spawn Points Management

        /// <summary>
        /// Units spawn root picked by PickSpawnProfiles. Profile-dependent queries read their spawn
        /// points from here.
        /// </summary>
        private Transform PickedProfile { get; set; }
        /// <summary>
        /// Room profile picked by PickSpawnProfiles. It is null when the room has no profile roots
        /// or the picker rejects them all.
        /// </summary>
        private RoomProfileRoot PickedRoomProfile { get; set; }
        /// <summary>
        /// Picks profiles from the seed, then keeps active only the UnitsSpawnPointsRoot whose
        /// transform is the picked root and deactivates every other one, inactive ones included.
        /// </summary>
        public void PickAndSetUpSpawnProfile(RoomSeedsConfig seed)
        {
            PickSpawnProfiles(seed);

            using (this.PoolComponentsInChildren(true, out List<UnitsSpawnPointsRoot> unitsSpawnPointsRoots))
            {
                foreach (UnitsSpawnPointsRoot unitsSpawnPointsRoot in unitsSpawnPointsRoots)
                {
                    unitsSpawnPointsRoot.SafeSetGameobjectActive(unitsSpawnPointsRoot.transform == PickedProfile);
                }
            }
        }

        /// <summary>
        /// The caller owns the returned pool and must dispose it. The spawns list belongs to that
        /// pool and must not be used after disposal.
        /// </summary>
        public PoolableList<PlayerSpawn> PoolPlayerSpawnPoints(RoomSeedsConfig seed, out List<PlayerSpawn> spawns)
        {
            PoolableList<PlayerSpawn> pool = PoolableList<PlayerSpawn>.Pool(out spawns);
            FillPlayerSpawnPoints(seed, spawns);
            return pool;
        }
        public void FillPlayerSpawnPoints(RoomSeedsConfig seed, List<PlayerSpawn> spawns)
        {
            PickSpawnProfiles(seed);
            // Only active player spawn points under the picked root are converted.
            using (PickedProfile.PoolComponentsInChildren(false, out List<PlayerSpawnPoint> playerSpawnPoints))
            {
                foreach (PlayerSpawnPoint spawnPoint in playerSpawnPoints)
                {
                    spawns.Add(spawnPoint.Convert());
                }
            }
        }

        public PoolableList<EnemySpawn> PoolEnemySpawnPoints(RoomSeedsConfig seed, out List<EnemySpawn> spawnPoints)
        {
            PickSpawnProfiles(seed);
            // Picking first satisfies the precondition of the _NoPickProfile variant.
            return PoolEnemySpawnPoints_NoPickProfile(seed, out spawnPoints);
        }
        /// <summary>
        /// Requires PickedProfile to be set by an earlier PickSpawnProfiles call. The shuffles and
        /// each enemy's choice of spawn point run inside a RandomScope created from seed.seed,
        /// which is disposed on return.
        /// </summary>
        public PoolableList<EnemySpawn> PoolEnemySpawnPoints_NoPickProfile(RoomSeedsConfig seed, out List<EnemySpawn> spawnPoints)
        {
            using var _ = new RandomScope(seed.seed);
            PoolableList<EnemySpawn> pool = PoolableList<EnemySpawn>.Pool(out spawnPoints);

            // Fill all spawn points
            using (PickedProfile.PoolComponentsInChildren(false, out List<EnemySpawnPoint> enemySpawnPoints))
            {
                foreach (EnemySpawnPoint enemySpawnPoint in enemySpawnPoints)
                {
                    // Each converted spawn is pooled. Unused ones are handed back with Free below,
                    // and the used ones stay owned by the returned list.
                    EnemySpawn enemySpawn = enemySpawnPoint.PoolConvert();
                    spawnPoints.Add(enemySpawn);
                }
            }

            // Shuffle them so that there isn't always the same type of enemy spawning in the same order every time
            Shuffle(spawnPoints);

            // The enemy list comes from the picked room profile if there is one, otherwise from
            // the room's own _enemies.
            using (PoolEnemies(out List<EnemySheet> enemies))
            {
                Shuffle(enemies);

                // Match spawn point with enemy
                foreach (EnemySheet enemy in enemies)
                {
                    // Each enemy claims a spawn point from the shuffled list. The removal loop
                    // then treats any spawn without an assigned enemySheet as unused.
                    enemy.PickSpawnPoint(spawnPoints);
                }
            }

            // Remove all spawn points that weren't used
            for (int i = spawnPoints.Count - 1; i >= 0; i--)
            {
                EnemySpawn enemySpawn = spawnPoints[i];
                if (enemySpawn.enemySheet.IsNull())
                {
                    spawnPoints.RemoveAt(i);
                    enemySpawn.Free();
                }
            }
            return pool;
        }

        public List<VehicleSpawn> GetVehicleSpawnPoints(RoomSeedsConfig seed)
        {
            PickSpawnProfiles(seed);
            // Only active vehicle spawn points under the picked root are read, and each one is
            // converted before the unassigned ones are dropped.
            List<VehicleSpawn> spawnPoints = PickedProfile.GetComponentsInChildren<VehicleSpawnPoint>().ToList().ConvertAll(s => s.Convert());

            // Remove all spawn points that weren't used
            spawnPoints.RemoveAll(s => s.vehicle.IsNull());

            return spawnPoints;
        }

        public PoolableList<string> GetAllVehicleAnimPrefixes(out List<string> prefixes)
        {
            PoolableList<string> pool = PoolableList<string>.Pool(out prefixes);

            // Searches the fixed root including inactive objects, so prefixes come from every
            // profile and not just the picked one. Each prefix is added once.
            using (_spawnPointsRoot.PoolComponentsInChildren(true, out List<VehicleSpawnPoint> spawnPoints))
            {
                foreach (VehicleSpawnPoint vehicleSpawnPoint in spawnPoints)
                {
                    if (vehicleSpawnPoint.Vehicle.IsNotNull())
                    {
                        prefixes.AddNotNullNoDuplicate(vehicleSpawnPoint.Vehicle.Prefix);
                    }
                }
            }

            return pool;
        }

        public BossSpawn GetBossSpawnPoint()
        {
            BossSpawnPoint spawnPoint = _spawnPointsRoot.GetComponentInChildren<BossSpawnPoint>();
            if (spawnPoint is null)
            {
                // A default BossSpawn signals that the room has no boss spawn point.
                return default; // No boss alive
            }

            return spawnPoint.Convert();
        }
        public void FillBossSpawnPoints(List<BossSpawn> spawns)
        {
            using (PoolableList<BossSpawnPoint> pooled = PoolableList<BossSpawnPoint>.Pool())
            {
                // This GetComponentsInChildren overload fills the pooled list with active
                // components only. The list is returned to the pool when the block ends, after
                // conversion.
                _spawnPointsRoot.GetComponentsInChildren(pooled.List);
                foreach (BossSpawnPoint spawnPoint in pooled.List)
                {
                    spawns.Add(spawnPoint.Convert());
                }
            }
        }

        public void FillSpecialSpawnPoints(List<SpecialSpawn> spawns)
        {
            using (PoolableList<SpecialSpawnPoint> pooled = PoolableList<SpecialSpawnPoint>.Pool())
            {
                _spawnPointsRoot.GetComponentsInChildren(pooled.List);
                foreach (SpecialSpawnPoint spawnPoint in pooled.List)
                {
                    spawns.Add(spawnPoint.Convert());
                }
            }
        }

        public List<PrisonerSpawn> GetPrisonerSpawnPoints(RoomSeedsConfig seed)
        {
            PickSpawnProfiles(seed);
            // Converts the active prisoner spawn points under the picked root, after picking
            // profiles from the seed.
            return PickedProfile.GetComponentsInChildren<PrisonerSpawnPoint>().ToList().ConvertAll(s => s.Convert());
        }

        public List<MinerSpawn> GetMinerSpawnPoints()
        {
            // Reads the fixed root directly, with no profile selection.
            return _spawnPointsRoot.GetComponentsInChildren<MinerSpawnPoint>().ToList().ConvertAll(s => s.Convert());
        }

        public List<EscortSpawn> GetEscortSpawnPoints()
        {
            return _spawnPointsRoot.GetComponentsInChildren<EscortSpawnPoint>().ToList().ConvertAll(s => s.Convert());
        }

        public List<ExitZoneNode> GetExitZoneNodes()
        {
            return _spawnPointsRoot.GetComponentsInChildren<ExitZoneNode>().ToList();
        }

        public FocusPoint GetFocusPoint()
        {
            return _spawnPointsRoot.GetComponentInChildren<FocusPoint>();
        }

        public List<AnchorPoint> GetAnchors()
        {
            return _spawnPointsRoot.GetComponentsInChildren<AnchorPoint>().ToList();
        }
        public List<AnchorPoint> GetAnchors(EDirection direction)
        {
            // Filters the full anchor list to those that report the given direction.
            return GetAnchors().FindAll(a => a.HasDirection(direction));
        }

        public void FillInteractionPoints(List<InteractionPoint> interactionPoints)
        {
            _spawnPointsRoot.FillComponentsInChildren(false, interactionPoints);
        }

        public void FillCannonSpawnPoints(List<CannonSpawn> spawns)
        {
            using (_spawnPointsRoot.PoolComponentsInChildren(false, out List<AeshiNeroCannonPoint> spawnPoints))
            {
                foreach (AeshiNeroCannonPoint spawnPoint in spawnPoints)
                {
                    spawns.Add(spawnPoint.Convert());
                }
            }
        }

        public PoolableList<EnemyReinforcementSpawnPoint> PoolReinforcementSpawnPoints(out List<EnemyReinforcementSpawnPoint> spawnPoints)
        {
            // Includes inactive reinforcement points. The caller must dispose the returned pool.
            return _reinforcementsRoot.PoolComponentsInChildren<EnemyReinforcementSpawnPoint>(true, out spawnPoints);
        }

        public bool TryGetReinforcementsConfig(RoomSeedsConfig seeds, out EnemyReinforcementsConfig config)
        {
            PickSpawnProfiles(seeds);
            // With no picked room profile there is no reinforcement config, so the method reports
            // false with a null config.
            if (PickedRoomProfile.IsNull())
            {
                config = null;
                return false;
            }
            return PickedRoomProfile.TryGetReinforcementsConfig(seeds, out config);
        }
        #endregion

        /// <summary>
        /// Needed when room is cloned (on load or something)
        /// </summary>
        public void ResetSprites()
        {
            // A cloned room would otherwise keep renderers cached from its source. Nulling the
            // field makes AllSprites query the children again.
            _sprites = null;
        }

        public void SetAlpha(float alpha)
        {
            // Any alpha above zero counts as visible, so 0.01 sets Visible to true.
            Visible = alpha > 0f;

            foreach (RoomTilemap tilemap in AllTilemaps)
            {
                // Only the alpha channel of each tilemap's tint is replaced, and the other color
                // channels stay as they were.
                if(tilemap != null) { tilemap.Tilemap.color = tilemap.Tilemap.color.SetAlpha(alpha); }
            }

            foreach (SpriteRenderer sprite in AllSprites)
            {
                sprite.SetAlpha(alpha);
            }
        }

        /// <summary>
        /// Gathers the room's own enemies plus those of every profile root, inactive ones included.
        /// It uses the profiles' distinct fill, and the caller must dispose the returned pool.
        /// </summary>
        public PoolableList<EnemySheet> PoolAllPossibleEnemies(out List<EnemySheet> enemies)
        {
            PoolableList<EnemySheet> ret = PoolableList<EnemySheet>.Pool(out enemies);
            enemies.AddRangeNotNullNoDuplicate(_enemies);
            using (this.PoolComponentsInChildren(true, out List<RoomProfileRoot> profileRoots))
            {
                foreach (RoomProfileRoot profile in profileRoots)
                {
                    profile.FillEnemiesDistinct(enemies);
                }
            }
            return ret;
        }

        /// <summary>
        /// Same gathering as PoolAllPossibleEnemies, but into a caller list and through the
        /// profiles' plain FillEnemies, not the distinct variant.
        /// </summary>
        public void FillAllEnemies(List<EnemySheet> enemies)
        {
            enemies.AddRangeNotNullNoDuplicate(_enemies);
            using (this.PoolComponentsInChildren(true, out List<RoomProfileRoot> profileRoots))
            {
                foreach (RoomProfileRoot profile in profileRoots)
                {
                    profile.FillEnemies(enemies);
                }
            }
        }

        public bool TryGetTurnsCountBeforeAutomaticReveal(EDirection direction, out int turnsBeforeReveal)
        {
            // -1 is the out value whenever the method returns false.
            turnsBeforeReveal = -1;
            if(direction == EDirection.None)
            {
                return false;
            }
            foreach (ExitZoneTimer exitZone in _timedExitZones)
            {
                if (exitZone.direction == direction) 
                {
                    turnsBeforeReveal = exitZone.timer;
                    return true;
                }
            }
            return false;
        }

        public bool TryGetDurationInTurns(out int turnsBeforeRemove)
        {
            // The out value is set from the settings even when the method returns false.
            turnsBeforeRemove = _durationSettings.durationInTurns;
            return _durationSettings.hasFixedDuration && turnsBeforeRemove > 0;
        }

        public override string ToString()
        {
            return name;
        }

        private BoundsInt GetBounds(Tilemap tilemap)
        {
            // Compressing first makes cellBounds cover only the cells that hold tiles. Those
            // bounds are then widened for multi-cell tiles.
            tilemap.CompressBounds();
            BoundsInt tilemapBounds = tilemap.cellBounds;
            Vector3Int sizeAdjust = new();
            foreach (TilemapExtensions.TilePosition<MsTile> tilePosition in tilemap.EnumerateTilePositions<MsTile>())
            {
                // A custom tile occupies Size cells from its origin cell, so anything past xMax
                // widens the bounds. Example: xMax 5 and a tile at x 4 with Size.x 3 cover x 4..6,
                // giving 3+4-5 = 2, and the new xMax is 7.
                int maxX = tilePosition.tile.Size.x + tilePosition.cell.x - tilemapBounds.xMax;
                maxX = Mathf.Max(sizeAdjust.x, maxX);
                int maxY = tilePosition.tile.Size.y + tilePosition.cell.y - tilemapBounds.yMax;
                maxY = Mathf.Max(sizeAdjust.y, maxY);
                sizeAdjust.Set(maxX, maxY, 0);
            }
            // Only the max corner grows, since tiles extend from their origin toward positive x
            // and y.
            tilemapBounds.SetMinMax(tilemapBounds.min, tilemapBounds.max + sizeAdjust);
            return tilemapBounds;
        }
        /// <summary>
        /// Finds the custom tile covering a cell, either placed on that cell or spanning it from
        /// another origin on the same z. The origin is returned through tileOrigin, which the
        /// caller should read only when the result is non-null.
        /// </summary>
        private MsTile GetTile(Tilemap tilemap, Vector3Int cell, ref Vector3Int tileOrigin)
        {
            MsTile tile = tilemap.GetTile<MsTile>(cell);
            if (tile != null)
            {
                tileOrigin = cell;
                return tile;
            }
            foreach (TilemapExtensions.TilePosition<MsTile> tilePos in tilemap.EnumerateTilePositions<MsTile>())
            {
                if (tilePos.cell.z == cell.z)
                {
                    tileOrigin = tilePos.cell;
                    int x = tileOrigin.x + tilePos.tile.Size.x - 1;
                    int y = tileOrigin.y + tilePos.tile.Size.y - 1;

                    // The footprint is inclusive. Example: origin (2,3) with Size (2,2) covers x
                    // 2..3 and y 3..4, so cell (3,4) matches and (4,4) does not.
                    if (cell.x >= tileOrigin.x && cell.x <= x && cell.y >= tileOrigin.y && cell.y <= y)
                    {
                        return tilePos.tile;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// For each gameplay tilemap, computes the tile height at the cell and stores, per tilemap
        /// Elevation, the highest value of that height plus Elevation. It returns whether an
        /// elevation-0 tilemap contributed.
        /// </summary>
        private bool FillMaxElevations(Vector3Int position)
        {
            const int tilemapInfraElevation = -1;
            bool hasElev0 = false;
            foreach (RoomTilemap roomTilemap in AllTilemaps)
            {
                if (roomTilemap.ExcludeFromGameplay)
                {
                    continue;
                }
                // Sentinel origin. GetTile overwrites it before any offset from it is used.
                Vector3Int tileOrigin = Vector3Int.one * int.MinValue;

                MsTile tile = GetTile(roomTilemap.Tilemap, position, ref tileOrigin);
                int tileOnTilemapHeight = -1;

                if (tile != null)
                {
                    int relativeX = position.x - tileOrigin.x;
                    int relativeY = position.y - tileOrigin.y;

                    // The height is the tile's depth plus the relative elevation of the covered
                    // cell. Example: Size.z 2 with relative elevation 1 gives 3.
                    tileOnTilemapHeight = tile.Size.z + tile.GetRelativeElevation(relativeX, relativeY);

                    if (tile.TryGetAdditionalRelativeElevation(relativeX, relativeY, out int additionalElevation))
                    {
                        // Only the first additional elevation found at the cell is stored under
                        // key -1. Later ones are logged as errors and ignored.
                        if (MaxTileElevationPerTilemapElevation.TryGetValue(tilemapInfraElevation, out ElevInfo value))
                        {
                            Debug.LogError($"Room {name} Already has an alt elevation ({tilemapInfraElevation}: {value}) for ({relativeX}, {relativeY})!", this);
                        }
                        else
                        {
                            MaxTileElevationPerTilemapElevation[tilemapInfraElevation] = new ElevInfo(additionalElevation, roomTilemap.ExcludeFromNavigation, tileOnTilemapHeight);
                        }
                    }
                }
                else if (roomTilemap.Tilemap.GetTile(position) is not null)
                {
                    // A tile without custom sizing still marks the cell as standing on this
                    // tilemap, with height 0.
                    tileOnTilemapHeight = 0;
                }
                if (tileOnTilemapHeight >= 0)
                {
                    int height = tileOnTilemapHeight;
                    ElevInfo elevInfo = new ElevInfo(tilemapInfraElevation, false, height);

                    // The tilemap's Elevation converts the local height into an absolute value.
                    // Example: height 3 on a tilemap at Elevation 1 stores 4 under key 1.
                    tileOnTilemapHeight += roomTilemap.Elevation;

                    MaxTileElevationPerTilemapElevation.TryGetValue(roomTilemap.Elevation, out elevInfo);
                    // We do add all elevations because TryGetValue can yield false (DictionaryOutputFalsePositive)
                    MaxTileElevationPerTilemapElevation[roomTilemap.Elevation] = new ElevInfo(Mathf.Max(elevInfo.elevation, tileOnTilemapHeight), roomTilemap.ExcludeFromNavigation, height);

                    if (roomTilemap.Elevation == 0)
                    {
                        hasElev0 = true;
                    }
                }
            }
            return hasElev0;
        }
        private void Shuffle<T>(List<T> list)
        {
            list.Shuffle();
        }

        /// <summary>
        /// Chooses a random UnitsSpawnPointsRoot that has children, searching under the picked room
        /// profile or the whole room and including inactive roots. If no root has children, it
        /// falls back to _spawnPointsRoot.
        /// </summary>
        private Transform Runtime_GetUnitsSpawnRoot()
        {
            using ((PickedRoomProfile.IsNotNull() ? PickedRoomProfile.transform : transform).PoolComponentsInChildren(true, out List<UnitsSpawnPointsRoot> profiles))
            {
                using (PoolableList<Transform>.Pool(out List<Transform> validProfile))
                {
                    foreach (UnitsSpawnPointsRoot profile in profiles)
                    {
                        if (profile.transform.childCount > 0)
                        {
                            validProfile.Add(profile.transform);
                        }
                    }

                    // If some profile were nested with at least one child.
                    if (!validProfile.IsNullOrEmpty())
                    {
                        return validProfile.Random();
                    }
                }
            }
            return _spawnPointsRoot;
        }
        /// <summary>
        /// Always picks both the room profile and the units root from the same seed, in that order,
        /// because the units root search depends on the picked room profile.
        /// </summary>
        private void PickSpawnProfiles(RoomSeedsConfig seed)
        {
            using var _ = new RandomScope(seed.seed);
            PickedRoomProfile = Runtime_GetRoomProfileRoot(seed.completionCount, seed.difficultyTable);
            PickedProfile = Runtime_GetUnitsSpawnRoot();
        }

        /// <summary>
        /// Selection order: no profile roots gives null. A valid forced difficulty gives a random
        /// forced match. Otherwise completion-count matches are filtered, and any match with an
        /// extra condition wins at random. Weighted choice follows, then uniform choice.
        /// </summary>
        private RoomProfileRoot Runtime_GetRoomProfileRoot(int completionCount, RoomProfileDifficultyTable difficultyTable)
        {
            using (this.PoolComponentsInChildren(true, out List<RoomProfileRoot> profiles))
            using (PoolableList<RoomProfileRoot>.Pool(out List<RoomProfileRoot> validProfile))
            using (PoolableDictionary<RoomProfileRoot, int>.Pool(out Dictionary<RoomProfileRoot, int> weighting))
            using (PoolableList<RoomProfileRoot>.Pool(out List<RoomProfileRoot> profilesWithExtraCondition))
            {
                if (profiles.IsNullOrEmpty())
                {
                    return null;
                }

                // Check for overrides but fallback to normally selected profile if no overrides are valid
                if (difficultyTable.IsNotNull() && difficultyTable.ForceProfile.IsNotNull())
                {
                    foreach (RoomProfileRoot profile in profiles)
                    {
                        // Only profiles whose difficulty equals the forced one qualify. If none
                        // do, validProfile stays empty for the normal pass below.
                        if (profile.Profile.IsNotNull() && profile.Profile.Difficulty == difficultyTable.ForceProfile)
                        {
                            validProfile.Add(profile);
                        }
                    }
                    if (!validProfile.IsNullOrEmpty())
                    {
                        return validProfile.Random();
                    }
                }


                foreach (RoomProfileRoot profile in profiles)
                {
                    // Note : Might also be useful to use RoomMission as well but it's not available (we don't have generator settings here and RoomMission can't be refactored with the DrawRoom there)
                    if (profile.MatchCompletionCount(completionCount))
                    {
                        // Without a difficulty table every weight is 0.
                        int weight = difficultyTable.IsNull() ? 0 : difficultyTable.GetWeight(profile);
                        validProfile.Add(profile);
                        weighting[profile] = weight;
                        if (profile.HasExtraCondition)
                        {
                            profilesWithExtraCondition.Add(profile);
                        }
                    }
                }

                if (!profilesWithExtraCondition.IsNullOrEmpty())
                {
                    // Profiles with an extra condition take precedence and are picked uniformly,
                    // ignoring their weights.
                    return profilesWithExtraCondition.Random();
                }

                if (validProfile.IsNullOrEmpty())
                {
                    // When nothing matches the completion count, a room without its own enemies
                    // falls back to any profile. A room with enemies uses no profile, so
                    // PoolEnemies uses _enemies.
                    return _enemies.IsNullOrEmpty() ? profiles.Random() : null;
                }

                // Weighted pick over the valid profiles using the table weights. If it fails, the
                // uniform pick below is used.
                if (validProfile.TryRandomDictionary(weighting, out RoomProfileRoot weightPickedRoomProfile, out _))
                {
                    return weightPickedRoomProfile;
                }

                return validProfile.Random(); // Fallback, should not happen
            }
        }
        /// <summary>
        /// The caller must dispose the returned pool. Duplicates from _enemies are kept, so an
        /// enemy listed twice claims two spawn points.
        /// </summary>
        private PoolableList<EnemySheet> PoolEnemies(out List<EnemySheet> enemies)
        {
            PoolableList<EnemySheet> pooled = PoolableList<EnemySheet>.Pool(out enemies);
            if (PickedRoomProfile.IsNotNull())
            {
                PickedRoomProfile.FillEnemies(enemies);
                return pooled;
            }

            enemies.AddRange(_enemies);
            return pooled;
        }

        #region OdinInspector
        internal static List<EnemySheet> GetEnemySheets()
        {
            return null;
        }
        #endregion
    }
}
