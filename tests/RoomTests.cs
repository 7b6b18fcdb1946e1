/*
 * Checks the Room level-building component against one small room. R builds an inactive object
 * holding a Room, a spawn-point root and three tilemaps: a 6x4 ground, a raised layer with one 2x2
 * crate at cell (3, 1), and a decor layer with a single tile at (9, 9). It then sets the reveal
 * timings, lets each test add markers through its setup callback, and only then activates the
 * object. Fields are written by name, and dotted names reach into nested fields. The reveal tests
 * drive coroutines one frame at a time through R.Run, which records the effects spawned and the
 * frames at which watched objects were raised.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Rentetor.Helpers.Coroutines;
using Rentetor.MetalSlug.Characters;
using Rentetor.MetalSlug.Difficulty;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.Tools;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Tilemaps;
using Xunit;
using Reveals = Rentetor.MetalSlug.LevelBuilding.RoomReveal;
using static Rentetor.MetalSlug.LevelBuilding.EEnemySpawnPointTag;
using static Xunit.Assert;

namespace Rentetor.MetalSlug.LevelBuilding.Tests
{
	// The room of example/Program.cs, built inactive, set up, then activated as a scene load does; destroyed on Dispose.
	file sealed class R : IDisposable
	{
		public GameObject go = new GameObject("Room");
		public Room room;
		public Tilemap ground, raised, decor;
		public Transform spawns;
		/// <summary>
		/// Shared assets: tile fills the ground, crate sits on the raised layer and carries prop,
		/// and cosmetic goes on the decor layer.
		/// </summary>
		public MsTile tile = Scene.Asset<MsTile>("ground"), crate = Scene.Asset<MsTile>("crate"), cosmetic = Scene.Asset<MsTile>("decor");
		public PropModuleConfig prop = Scene.Asset<PropModuleConfig>("crate.prop");

		public R(Action<R> setup = null)
		{
			// Deactivated before any component is added, so Unity defers Awake and OnEnable of the
			// Room and of every marker until the final SetActive(true), after setup has run.
			go.SetActive(false);
			room = go.AddComponent<Room>();
			spawns = Scene.Child("Spawns", go.transform).transform;
			// Of the three tilemaps, only decor is passed true, and the assertions treat it as the
			// cosmetic layer: it is left out of bounds, elevations and default tile listings.
			// Raised is passed 1 and offset a quarter unit up.
			ground = Scene.TilemapChild("Ground", go.transform, 0, false, Vector3.zero);
			raised = Scene.TilemapChild("Raised", go.transform, 1, false, new Vector3(0f, .25f, 0f));
			decor = Scene.TilemapChild("Decor", go.transform, 0, true, Vector3.zero);
			for (int x = 0; x < 6; x++)
				for (int y = 0; y < 4; y++)
					ground.SetTile(new Vector3Int(x, y, 0), tile);
			// The crate spans the cells (3..4, 1..2), and its heightmap holds values from 0 to 2.
			// Its prop is what HasProp finds later.
			Set(crate, "_sizeX", 2, "_sizeY", 2, "_heightmap", Asset<MsTileHeightMap>("map", "_elevation", new MsTileHeightMap.ElevationMatrix(new[,] { { 0, 1 }, { 1, 2 } })), "_props", new[] { prop });
			raised.SetTile(new Vector3Int(3, 1, 0), crate);
			decor.SetTile(new Vector3Int(9, 9, 0), cosmetic);
			// Set returns the room, so its RoomReveal can be configured in the same expression.
			// Each reveal group lowers over 0.25 s along a linear curve with a vertical offset of
			// 2, and the groups start 0.05 s apart.
			Set(Set(room, "_spawnPointsRoot", spawns, "_roomReveal", go.GetComponent<RoomReveal>()).RoomReveal, "_revealDuration._constant", .25f, "_delayBetweenGroups._constant", .05f, "_verticalOffset._constant", 2f, "_revealCurve._constant", AnimationCurve.Linear(0f, 0f, 1f, 1f));
			setup?.Invoke(this);
			go.SetActive(true);
		}

		public void Dispose() => UnityEngine.Object.Destroy(go);

		// Sets serialized fields (name, value, ...).
		public static T Set<T>(T target, params object[] fields)
		{
			// Names and values must alternate, so the count has to be even; an odd count reads
			// past the end and throws IndexOutOfRangeException.
			for (int i = 0; i < fields.Length; i += 2)
				Host.SetField(target, (string)fields[i], fields[i + 1]);
			return target;
		}

		public static T Asset<T>(string name, params object[] fields) where T : ScriptableObject => Set(Scene.Asset<T>(name), fields);

		/// <summary>
		/// Turns the room's Fill methods, which append to a caller's list, into expressions that
		/// return a fresh list.
		/// </summary>
		public static List<T> Fill<T>(Action<List<T>> fill)
		{
			List<T> list = new();
			fill(list);
			return list;
		}

		public Transform Child(string name) => Scene.Child(name, go.transform).transform;

		/// <summary>
		/// The SpriteRenderer added to the marker's own object becomes the boss preview.
		/// </summary>
		public void Boss(BossSheet boss, float x)
		{
			BossSpawnPoint point = Mark<BossSpawnPoint>(x);
			Set(point, "_boss", boss, "_preview", point.gameObject.AddComponent<SpriteRenderer>());
		}

		/// <summary>
		/// The vehicle sheet's _prefix equals its name, and that prefix is what
		/// GetAllVehicleAnimPrefixes and FillAnimIds report.
		/// </summary>
		public void Vehicle(string name, float x) => Host.SetField(Mark<VehicleSpawnPoint>(x), "_vehicle", Asset<Vehicles.VehicleSheet>(name, "_prefix", name));

		/// <summary>
		/// Markers are named after their component type and go under the spawn-point root unless a
		/// parent, such as a profile's units root, is given. Each is offset x along the x axis.
		/// </summary>
		public T Mark<T>(float x, Transform parent = null) where T : MonoBehaviour => Scene.Marker<T>(typeof(T).Name, parent ?? spawns, Vector3.right * x);

		/// <summary>
		/// Sorted ascending so the assertions don't depend on the order in which FillElevations
		/// reports layers; duplicates are kept.
		/// </summary>
		public int[] Elevations(int x, int y) => Fill<ElevInfo>(l => room.FillElevations(new Vector3Int(x, y, 0), l)).Select(e => e.elevation).OrderBy(e => e).ToArray();

		// A profile root (config, enemies) under the spawn points; returns its units root.
		public Transform Profile(RoomProfileConfig config, params EnemySheet[] enemies)
		{
			// Markers placed under the returned units root belong to this profile, and only the
			// picked profile's markers are pooled.
			RoomProfileRoot profile = Set(Scene.Child("Profile", spawns).AddComponent<RoomProfileRoot>(), "_sharedProfile", config, "_enemies", enemies);
			return Scene.Child("Units", profile.transform).AddComponent<UnitsSpawnPointsRoot>().transform;
		}

		/// <summary>
		/// Yields a config usable for region completion counts from min to max; difficulty ties it
		/// to one RoomProfileDifficulty of a difficulty table.
		/// </summary>
		public static RoomProfileConfig Config(string name, int min, int max, RoomProfileDifficulty difficulty = null) =>
			Asset<RoomProfileConfig>(name, "_profile", new RoomProfile { minimumRegionCompletions = min, maximumRegionCompletions = max }, "_difficulty", difficulty);

		// Runs the routine frame by frame to its end, then 3 frames for the FX (each lives a frame). Gives the FX seen
		// ("anim instance position flip layer order") and, per watched transform, the last frame it was above its
		// start height (-1: never), where it ends.
		public static List<string> Run(IEnumerator routine, out int[] lifted, params Transform[] watch)
		{
			bool done = false;
			var fx = new Dictionary<SpriteRenderer, string>();
			float[] rest = Array.ConvertAll(watch, t => t.position.y);
			// last and lifted are the same array, so the frames recorded below reach the caller.
			int[] last = lifted = Array.ConvertAll(watch, t => -1);
			// Then sets done once the routine has run to its end.
			CoroutineHelper.StartCoroutine(Then(routine, () => done = true));
			// Stops three frames after done, or after 600 frames, so a routine that never ends
			// fails the True(done) check instead of hanging.
			for (int frame = 0, extra = 0; extra < 3 && frame < 600; frame++)
			{
				// A transform counts as lifted when it is more than 1e-4 above its start. Since
				// last is overwritten every such frame, it ends holding the final lifted frame.
				for (int i = 0; i < watch.Length; i++)
					if (watch[i].position.y > rest[i] + 1e-4f)
						last[i] = frame;
				// Effects are taken to be parentless renderers that have a sprite. TryAdd keeps
				// the first-seen description of each renderer, so later moves of that renderer are
				// not recorded.
				foreach (SpriteRenderer r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
					if (r.sprite != null && r.transform.parent == null)
						fx.TryAdd(r, $"{r.sprite.name} {r.name} {r.transform.position} {r.flipX} {r.sortingLayerName} {r.sortingOrder}");
				if (done)
					extra++;
				Host.Step();
			}
			True(done);
			// Every watched transform must end back at its start height, to 4 decimal places.
			for (int i = 0; i < watch.Length; i++)
				Equal(rest[i], watch[i].position.y, 4);
			return fx.Values.ToList();
		}

		/// <summary>
		/// Runs routine as a nested step, then action. With a null routine, as one reveal test
		/// passes, it yields null once before the action.
		/// </summary>
		public static IEnumerator Then(IEnumerator routine, Action action)
		{
			yield return routine;
			action();
		}
	}

	/// <summary>
	/// A profile condition whose answer is its valid field, set per case.
	/// </summary>
	file class Condition : RoomProfileCondition
	{
		public bool valid = false;
		public override bool IsValid() => valid;
	}

	public class RoomLayoutTests
	{
		[Fact]
		public void RoomLayout()
		{
			using var r = new R();
			Room room = r.room;
			// The bounds cover the 6x4 ground. The crate at (3, 1)-(4, 2) lies inside them, and
			// the cosmetic tile at (9, 9) is left out.
			Equal(new BoundsInt(0, 0, 0, 6, 4, 1), room.GetBounds());
			Equal(new Vector3Int(6, 4, 1), room.GetSize());
			// Cell (4, 2) is under the crate: the ground gives 0, and the crate gives 3, one above
			// its heightmap's largest value of 2.
			Equal(new[] { 0, 3 }, r.Elevations(4, 2));
			// Cells are one unit wide, so cell (4, 2) has its centre at (4.5, 2.5).
			Equal(new Vector3(4.5f, 2.5f, 0f), room.GetCellCenterWorld(new Vector3Int(4, 2, 0)));
			Vector3 crate = new Vector3(3.5f, 1.5f, 0f), decor = new Vector3(9.5f, 9.5f, 0f);
			var byTilemap = new Dictionary<RoomTilemap, List<MsTile>>();
			// Keyed by RoomTilemap. With these arguments only the raised tilemap gets an entry,
			// though the ground also has a tile under the crate.
			room.FillTiles(byTilemap, crate, default, 2);
			Equal(r.crate, Single(byTilemap[r.raised.GetComponent<RoomTilemap>()]));
			Single(byTilemap);
			Equal(new[] { r.tile, r.crate }, R.Fill<MsTile>(l => room.FillTiles(l, crate, 1)));
			// The ground holds 24 cells of one tile asset, yet that asset is listed once. Cosmetic
			// tiles appear only when false is passed.
			Equal(new[] { r.tile, r.crate }, R.Fill<MsTile>(l => room.FillAllTiles(l)));
			Equal(new[] { r.tile, r.crate, r.cosmetic }, R.Fill<MsTile>(l => room.FillAllTiles(l, false)));
			// Both calls append to one list. Decor's position adds nothing unless cosmetic
			// tilemaps are asked for, as in the next call.
			Equal(new[] { r.ground, r.raised }, R.Fill<Tilemap>(l => { room.FillTilemaps(l, crate, 1); room.FillTilemaps(l, decor); }));
			Equal(new[] { r.decor }, R.Fill<Tilemap>(l => room.FillTilemaps(l, decor, 0, true)));
			// After Refresh, ground cell (5, 3) reports the sprite newly set on its tile asset.
			Sprite sprite = r.tile.sprite = Sprite.Create(null, default, default);
			room.Refresh();
			Same(sprite, r.ground.GetSprite(new Vector3Int(5, 3, 0)));
			// RefreshTilemaps deactivates the tilemaps on its first step and reactivates them by
			// its end. Decor, inactive beforehand, stays inactive and keeps its one tile at (9,
			// 9).
			r.decor.gameObject.SetActive(false);
			IEnumerator refresh = room.RefreshTilemaps();
			refresh.MoveNext();
			False(r.ground.gameObject.activeSelf);
			while (refresh.MoveNext()) { }
			True(r.ground.gameObject.activeSelf);
			False(r.decor.gameObject.activeSelf);
			Equal(new Vector3Int(1, 1, 1), r.decor.cellBounds.size);
		}

		[Fact]
		public void GetBoundsWidenedByMultiCellTileIgnoringCosmeticAndEmptyTilemaps()
		{
			using var r = new R();
			foreach (Vector3Int cell in r.ground.cellBounds.allPositionsWithin)
				r.ground.SetTile(cell, null);
			// The crate alone, widened to 2x2; the emptied ground (origin) and cosmetic (9, 9) left out.
			Equal(new BoundsInt(3, 1, 0, 2, 2, 1), r.room.GetBounds());
		}

		[Fact]
		public void FillElevationsFromHeightmapAdditionalLayerAndForcedGround()
		{
			// During setup, before activation, a Pit tilemap on layer -1 gets a ground tile at (7,
			// 0).
			using var r = new R(p => Scene.TilemapChild("Pit", p.go.transform, -1, false, Vector3.zero).SetTile(new Vector3Int(7, 0, 0), p.tile));
			// An additional-layer heightmap on the crate adds a third elevation only at (3, 2). At
			// (3, 1) and (4, 2) the results match the crate's main heightmap alone.
			Host.SetField(r.crate, "_additionalLayerHeightmap", R.Asset<MsTileHeightMap>("extra", "_elevation", new MsTileHeightMap.ElevationMatrix(new[,] { { 0, 3 }, { 1, 2 } })));
			// A ground tile with elevation -1 at (8, 0) yields only 0, as does the layer -1 Pit
			// tile at (7, 0). The cosmetic cell (9, 9) yields no elevation at all.
			r.ground.SetTile(new Vector3Int(8, 0, 0), R.Asset<MsTile>("hole.tile", "_elevation", -1));
			Equal(new[] { 0, 1 }, r.Elevations(3, 1));
			Equal(new[] { 0, 2, 3 }, r.Elevations(3, 2));
			Equal(new[] { 0, 3 }, r.Elevations(4, 2));
			Equal(new[] { 0 }, r.Elevations(8, 0));
			Equal(new[] { 0 }, r.Elevations(7, 0));
			Empty(r.Elevations(9, 9));
		}
	}

	public class RoomTileAssetsTests
	{
		[Fact]
		public void RoomTileAssets()
		{
			// frames[0] and frames[1] become the crate animation, and frames[2] becomes the
			// animation parameter's sprite.
			Sprite[] frames = Array.ConvertAll(new int[3], i => Sprite.Create(null, default, default));
			MsAnimation anim = R.Set(new MsAnimation(), "_id", "crate", "_orientedAnims", new[] { R.Set(new OrientedMsAnimation(), "_sprites", frames[..2]) });
			// Registered under the keys the assets below refer to: the table holds one animation
			// with id crate, and the parameter value references the key frame.
			Addressables.Register("prop", R.Asset<CharacterAnimationsTable>("prop.table", "_anims", new[] { anim }));
			Addressables.Register("frame", frames[2]);
			ModuleParameter parameter = R.Asset<ModuleParameter>("anim", "_type", EModuleParameterType.Animation);
			ModuleParameterValue value = R.Asset<ModuleParameterValue>("value", "_parameter", parameter, "_animationRef", new[] { new AssetReferenceAtlasedSprite("frame") });
			using var r = new R();
			// The crate's animation handle points at id crate. The crate is also placed at ground
			// cell (0, 0), besides its cell on the raised layer.
			R.Set(r.crate, "_animHandle._id", "crate", "_parameters", new[] { value });
			r.ground.SetTile(Vector3Int.zero, r.crate);
			// Loading fills both the crate's animated sprites and its parameter value; releasing
			// empties both again.
			r.room.LoadAddressables();
			Equal(frames[..2], r.crate.AnimatedSprites);
			Equal(frames[2..], r.crate.GetAnimationValue(parameter));
			r.room.ReleaseAddressables();
			Empty(r.crate.AnimatedSprites);
			Empty(r.crate.GetAnimationValue(parameter));
		}
	}

	public class RoomSpawnProfileAndSeededSpawnsTests
	{
		[Fact]
		public void RoomSpawnProfileAndSeededSpawns()
		{
			// rifleman prefers Rifleman points at weight 5 over Cover at 2; bazooka prefers
			// Bazooka at 5 over Highground at 3.
			EnemySheet rifleman = Scene.Enemy("rifleman.enemy", ESpawnStrategy.WeightedRandom, (Rifleman, 5f), (Cover, 2f));
			EnemySheet bazooka = Scene.Enemy("bazooka.enemy", ESpawnStrategy.TrueRandom, (Bazooka, 5f), (Highground, 3f));
			var tank = Scene.Asset<Vehicles.VehicleSheet>("tank");
			PrisonerSheet prisoner = Scene.Asset<PrisonerSheet>("pow");
			// main covers completions 0-2 and late covers 5-9, so a completion count of 1 picks
			// main.
			RoomProfileConfig config = R.Config("main", 0, 2);
			Transform units = null, other = null;
			using var r = new R(s =>
			{
				units = s.Profile(config, rifleman, bazooka);
				other = s.Profile(R.Config("late", 5, 9));
				s.Mark<PlayerSpawnPoint>(0f, other);
				// Player markers sit at x 0 under late and at x 1 and 2 under main; only 1 and 2
				// are pooled.
				s.Mark<PlayerSpawnPoint>(1f, units);
				s.Mark<PlayerSpawnPoint>(2f, units);
				// Enemy points at x 3 to 6 are tagged: 3 Rifleman and Cover, 4 Bazooka, 5
				// Highground and Rifleman, 6 Melee.
				EEnemySpawnPointTag[][] tags = { new[] { Rifleman, Cover }, new[] { Bazooka }, new[] { Highground, Rifleman }, new[] { Melee } };
				for (int i = 0; i < 4; i++)
					Host.SetField(s.Mark<EnemySpawnPoint>(3 + i, units), "_tags", tags[i]);
				// armorRatio 50 comes back as 0.5. The marker at x 8 has no vehicle and is not
				// returned.
				R.Set(s.Mark<VehicleSpawnPoint>(7f, units), "_vehicle", tank, "armorRatio", 50);
				s.Mark<VehicleSpawnPoint>(8f, units);
				Host.SetField(s.Mark<PrisonerSpawnPoint>(9f, units), "_sheet", prisoner);
			});
			Room room = r.room;
			var seeds = new RoomSeedsConfig { seed = 3, completionCount = 1 };
			room.PickAndSetUpSpawnProfile(seeds);
			// Picking activates the picked profile's units root and deactivates the other one.
			Equal((true, false, config), (units.gameObject.activeSelf, other.gameObject.activeSelf, room.PickedRoomProfileConfig));
			using (room.PoolPlayerSpawnPoints(seeds, out List<PlayerSpawn> players))
				Equal(new[] { 1f, 2f }, players.Select(p => p.position.x));
			Func<int, string> enemies = seed =>
			{
				// Each enemy of the profile is placed once; the sorted text gives one comparable
				// key per seed.
				using (room.PoolEnemySpawnPoints(new RoomSeedsConfig { seed = seed, completionCount = 1 }, out List<EnemySpawn> spawns))
					return string.Join(",", spawns.Select(e => $"{e.enemySheet}@{e.position.x}").OrderBy(e => e));
			};
			List<string> bySeed = Enumerable.Range(0, 20).Select(enemies).ToList();
			// rifleman lands on 3 or 5, the points tagged Rifleman, and bazooka lands on 4 or 5.
			// The Melee point at 6 is never used.
			All(bySeed, e => Matches("^bazooka@[45],rifleman@[35]$", e));
			// The same seed gives the same placement, while the seeds together give more than one
			// placement.
			Equal(bySeed, Enumerable.Range(0, 20).Select(enemies));
			True(bySeed.Distinct().Count() > 1);
			VehicleSpawn vehicle = Single(room.GetVehicleSpawnPoints(seeds));
			Equal((tank, 7f, .5f), (vehicle.vehicle, vehicle.position.x, vehicle.armorRatio));
			Same(prisoner, Single(room.GetPrisonerSpawnPoints(seeds)).sheet);
			Equal((true, config.ReinforcementsConfig), (room.TryGetReinforcementsConfig(seeds, out EnemyReinforcementsConfig reinforcements), reinforcements));
		}

		// Profiles easy (completions 0-2), medium, hard (3-9), special (extra condition); table weights 0, 0, 100.
		[Theory]
		[InlineData(1, -1, false, "easy")]
		[InlineData(5, -1, false, "hard")]
		[InlineData(5, -1, true, "special")]
		[InlineData(5, 0, false, "easy")]
		public void ProfileChosenByExtraConditionCompletionTableWeightsAndForce(int completion, int forced, bool condition, string expected)
		{
			// RoomProfileDifficulty assets named easy, medium and hard. Each profile config is
			// named after its level, so the picked config's name is compared with expected.
			RoomProfileDifficulty[] levels = Array.ConvertAll(new[] { "easy", "medium", "hard" }, Scene.Asset<RoomProfileDifficulty>);
			DifficultySetting normal = Scene.Asset<DifficultySetting>("normal");
			// One settings row for normal difficulty, weighting hard at 100 and leaving easy and
			// medium unset.
			var settings = new RoomProfileDifficultyTable.Settings { difficulty = normal, profileConfigs = new() { new() { hard = 100 } } };
			RoomProfileDifficultyTable table = R.Asset<RoomProfileDifficultyTable>("table", "_runDifficulty", R.Asset<DifficultySettingReference>("run", "_object", normal),
				"_currentCampaignRegionCompletionCount", Scene.Asset<Values.IntValue>("count"), "_easy", levels[0], "_medium", levels[1], "_hard", levels[2], "_settings", new[] { settings });
			// -1 leaves no profile forced; 0 forces easy.
			table.ForceProfile = forced < 0 ? null : levels[forced];
			RoomProfileConfig special = R.Set(R.Config("special", 9, 9), "_condition", R.Set(Scene.Asset<Condition>("extra"), "valid", condition));
			using var r = new R(s =>
			{
				for (int i = 0; i < 3; i++)
					s.Profile(R.Config(levels[i].name, i == 0 ? 0 : 3, i == 0 ? 2 : 9, levels[i]));
				s.Profile(special);
			});
			// Case by case: completion 1 fits only easy (0-2). Completion 5 fits medium and hard
			// (3-9), and the weights pick hard. A valid special condition wins at 5 despite its
			// 9-9 range. Forcing easy overrides the completion count. All ten seeds give the same
			// answer.
			for (int seed = 0; seed < 10; seed++)
			{
				r.room.PickAndSetUpSpawnProfile(new RoomSeedsConfig { seed = seed, completionCount = completion, difficultyTable = table });
				Equal(expected, r.room.PickedRoomProfileConfig.name);
			}
			// With no config for the completion count, the picked profile weighs the default.
			settings.profileConfigs[0].regionCount = 1;
			Equal(100, table.GetWeight(r.room.PickedRoomProfileConfig));
		}

		// Spawns Bazooka (weight 0), Rifleman (1), Cover (19), Highground (99, already taken).
		[Theory]
		[InlineData(ESpawnStrategy.PickHighestWeight, EFallbackStrategy.AnythingGoes, 40, 40)]
		[InlineData(ESpawnStrategy.WeightedRandom, EFallbackStrategy.ConfiguredOnly, 34, 40)]
		[InlineData(ESpawnStrategy.TrueRandom, EFallbackStrategy.AnythingGoes, 8, 32)]
		public void SpawnPreferencesStrategiesZeroWeightAndFallback(ESpawnStrategy strategy, EFallbackStrategy fallback, int minOnCover, int maxOnCover)
		{
			EnemySheet other = Scene.Enemy("other", strategy);
			// The zero-weight Bazooka point is never chosen while a weighted point is free; the
			// Highground point is already occupied by other.
			EnemySheet enemy = R.Set(Scene.Enemy("enemy", strategy, (Rifleman, 1f), (Cover, 19f), (Highground, 99f)), "_spawnPreferences.fallbackStrategy", fallback);
			List<EnemySpawn> spawns = null;
			int onCover = 0;
			for (int seed = 0; seed < 40; seed++)
			{
				// Fresh spawns each seed, one tag each, in the order Bazooka, Rifleman, Cover,
				// Highground.
				spawns = new[] { Bazooka, Rifleman, Cover, Highground }.Select(t => new EnemySpawn { tags = { t } }).ToList();
				spawns[3].enemySheet = other;
				using (new RandomScope(seed))
					enemy.PickSpawnPoint(spawns);
				Null(spawns[0].enemySheet);
				// Exactly one of the Rifleman and Cover points gets the enemy.
				True(spawns[1].enemySheet == enemy ^ spawns[2].enemySheet == enemy);
				onCover += spawns[2].enemySheet == enemy ? 1 : 0;
			}
			// Cover weighs 19 of 20, so weighted picks land there about 38 times in 40.
			// Highest-weight picks always land there, and true random ones about half the time.
			InRange(onCover, minOnCover, maxOnCover);
			// With Rifleman and Cover now taken as well, only the zero-weight Bazooka point is
			// free. AnythingGoes places the enemy there; ConfiguredOnly leaves it unplaced.
			spawns[1].enemySheet = spawns[2].enemySheet = other;
			enemy.PickSpawnPoint(spawns);
			Equal(fallback == EFallbackStrategy.AnythingGoes, spawns[0].enemySheet == enemy);
		}
	}

	public class RoomMarkersTests
	{
		[Fact]
		public void RoomMarkers()
		{
			BossSheet boss = Scene.Asset<BossSheet>("crab");
			SpecialSpawnData door = Scene.Asset<SpecialSpawnData>("door");
			using var r = new R(s =>
			{
				s.Boss(boss, 1f);
				R.Set(s.Mark<SpecialSpawnPoint>(2f), "_data", door, "_id", 4, "_nextIds", new[] { 5 });
				s.Mark<MinerSpawnPoint>(3f);
				s.Mark<EscortSpawnPoint>(4f);
				s.Mark<ExitZoneNode>(5f);
				s.Mark<FocusPoint>(6f);
				// Anchor 7 points Up and Right, and anchor 8 points Down. Filtering by Right or by
				// Down returns only the anchor whose flags include it.
				s.Mark<AnchorPoint>(7f).direction = EFlagDirection.Up | EFlagDirection.Right;
				s.Mark<AnchorPoint>(8f).direction = EFlagDirection.Down;
				s.Mark<InteractionPoint>(9f);
				// The inactive interaction point at x 10 is not returned, but the inactive
				// reinforcement point at x 13 is.
				s.Mark<InteractionPoint>(10f).gameObject.SetActive(false);
				s.Mark<AeshiNeroCannonPoint>(11f).Direction = EDirection.Left;
				Transform reinforcements = s.Child("Reinforcements");
				Host.SetField(s.room, "_reinforcementsRoot", reinforcements);
				s.Mark<EnemyReinforcementSpawnPoint>(12f, reinforcements);
				s.Mark<EnemyReinforcementSpawnPoint>(13f, reinforcements).gameObject.SetActive(false);
				// The spawn root's children end tank, jeep, tank, and the second to last, the
				// jeep, is deactivated. The prefixes still list tank and jeep, once each, in
				// first-seen order.
				foreach (string vehicle in new[] { "tank", "jeep", "tank" })
					s.Vehicle(vehicle, 14f);
				s.spawns.GetChild(s.spawns.childCount - 2).gameObject.SetActive(false);
			});
			Room room = r.room;
			// Markers are told apart by their world x position.
			Func<IEnumerable<Component>, float[]> x = l => l.Select(c => c.transform.position.x).ToArray();
			Equal((boss, 1f), (room.GetBossSpawnPoint().boss, Single(R.Fill<BossSpawn>(room.FillBossSpawnPoints)).position.x));
			SpecialSpawn special = Single(R.Fill<SpecialSpawn>(room.FillSpecialSpawnPoints));
			Equal((2f, door, 4, 5), (special.position.x, special.data, special.id, Single(special.nextIds)));
			Equal((3f, 4f, 6f), (Single(room.GetMinerSpawnPoints()).position.x, Single(room.GetEscortSpawnPoints()).position.x, room.GetFocusPoint().transform.position.x));
			Equal(new[] { 5f }, x(room.GetExitZoneNodes()));
			Equal(new[] { 7f, 8f }, x(room.GetAnchors()));
			Equal(new[] { 7f }, x(room.GetAnchors(EDirection.Right)));
			Equal(new[] { 8f }, x(room.GetAnchors(EDirection.Down)));
			Equal(new[] { 9f }, x(R.Fill<InteractionPoint>(room.FillInteractionPoints)));
			CannonSpawn cannon = Single(R.Fill<CannonSpawn>(room.FillCannonSpawnPoints));
			Equal((11f, EDirection.Left), (cannon.position.x, cannon.direction));
			using (room.PoolReinforcementSpawnPoints(out List<EnemyReinforcementSpawnPoint> points))
				Equal(new[] { 12f, 13f }, x(points));
			using (room.GetAllVehicleAnimPrefixes(out List<string> prefixes))
				Equal(new[] { "tank", "jeep" }, prefixes);
		}
	}

	public class RoomEnemiesAndNeedsTests
	{
		[Fact]
		public void RoomEnemiesAndNeeds()
		{
			EnemySheet bazooka = Scene.Asset<EnemySheet>("bazooka");
			EnemySheet rifleman = R.Asset<EnemySheet>("rifleman", "_character", R.Asset<CharacterSheet>("r1", "_prefix", "rifle"), "_characterLevel3", R.Asset<CharacterSheet>("r3", "_prefix", "rifle3"));
			PropModuleConfig decorProp = Scene.Asset<PropModuleConfig>("decor.prop");
			using var r = new R(s =>
			{
				// The room's own list holds rifleman. The first profile has rifleman and bazooka;
				// the second has only bazooka and is deactivated.
				Host.SetField(s.room, "_enemies", new[] { rifleman });
				s.Profile(null, rifleman, bazooka);
				s.Profile(null, bazooka).parent.gameObject.SetActive(false);
				s.Vehicle("tank", 1f);
				s.Boss(R.Asset<BossSheet>("crab", "_animationPrefix", "crab"), 2f);
				s.Mark<EscortSpawnPoint>(3f);
			});
			Host.SetField(r.cosmetic, "_props", new[] { decorProp });
			// Possible enemies come once each. FillAllEnemies keeps every entry: the room list,
			// then each profile in turn, the inactive one included.
			using (r.room.PoolAllPossibleEnemies(out List<EnemySheet> possible))
				Equal(new[] { rifleman, bazooka }, possible);
			Equal(new[] { rifleman, rifleman, bazooka, bazooka }, R.Fill<EnemySheet>(r.room.FillAllEnemies));
			// The list starts with rifle, and rifleman's level-1 prefix is not added again. The
			// level-3 prefix, the vehicle, the boss, the given escort id and prisoner follow.
			var ids = new List<string> { "rifle" };
			r.room.FillAnimIds("escort", ids);
			Equal(new[] { "rifle", "rifle3", "tank", "crab", "escort", "prisoner" }, ids);
			// The crate's prop counts; a prop on the cosmetic tile does not.
			Equal((true, false), (r.room.HasProp(r.prop), r.room.HasProp(decorProp)));
		}
	}

	public class RoomRevealTests
	{
		[Fact]
		public void RoomReveal()
		{
			using var r = new R();
			Room room = r.room;
			// Before a reveal the room is invisible, with alpha 0. SetAlpha 0.5 makes it visible
			// and also reaches the raised tilemap.
			Equal((false, 0f), (room.Visible, r.ground.color.a));
			room.SetAlpha(.5f);
			Equal((true, .5f), (room.Visible, r.raised.color.a));
			Transform unit = r.Child("unit"), tank = r.Child("tank"), boss = r.Child("boss");
			room.RoomReveal.AddCharacter(unit.gameObject);
			room.RoomReveal.AddVehicle(tank.gameObject);
			room.RoomReveal.SetBoss(boss.gameObject);
			string calls = "";
			Action onReveal = () => calls += "reveal ", onUnits = () => calls += "units ", onDrop = () => calls += "drop ";
			// The reveal events are registered through static methods, so the callbacks are
			// removed again after the run.
			Listen(onReveal, onUnits, onDrop, true);
			// Watched, in order: ground, raised, tank, boss, unit.
			List<string> fx = R.Run(room.Reveal(EDirection.Right, true, false), out int[] lifted, r.ground.transform, r.raised.transform, tank, boss, unit);
			Listen(onReveal, onUnits, onDrop, false);
			// Each event fires once, in the order reveal, units, drop, and the ground ends fully
			// opaque.
			Equal(("reveal units drop ", 1f), (calls, r.ground.color.a));
			// Tilemaps, then vehicles and boss, then units: each lowered over 0.25 s (15 frames), 0.05 s apart (±1
			// frame: Time.time is a float summed over all tests).
			Equal((lifted[0], lifted[2]), (lifted[1], lifted[3]));
			InRange(lifted[0], 13, 15);
			InRange(lifted[2] - lifted[0], 2, 4);
			InRange(lifted[4] - lifted[2], 2, 4);
			// Dust appears at the tilemap corner, along six frontier effects and as four crate
			// dust effects.
			Contains("tileDustHorizA TilemapCorner (0.00, 4.00, 1.00) False Default 0", fx);
			Equal(6, fx.Count(f => f.StartsWith("tileDustVertA TilemapFrontier")));
			Equal(4, fx.Count(f => f.StartsWith("buildingDustFront crate ")));
			// There is one small puff for each registered character, vehicle and boss.
			Equal(new[] { "boss", "tank", "unit" }, Puffs(fx));
		}

		[Fact]
		public void RevealWithWaterFx()
		{
			using var r = new R();
			List<string> fx;
			// UseWaterFx is static, so finally restores it even if the run fails.
			Reveals.UseWaterFx = true;
			try { fx = R.Run(r.room.Reveal(EDirection.Right, true, false), out _); }
			finally { Reveals.UseWaterFx = false; }
			// From the other side, on LateCharacters for a rightward reveal.
			Contains("tileWaterVertA TilemapCorner (0.00, 0.00, 0.00) True LateCharacters 20", fx);
			// The frontier effects stay unflipped, on the same layer and order.
			Equal(6, fx.Count(f => f.StartsWith("tileWaterVertA TilemapFrontier") && f.EndsWith("False LateCharacters 20")));
		}

		[Fact]
		public void InstantRevealStillNotifiesListenReveal()
		{
			using var r = new R();
			int calls = 0;
			Action onReveal = () => calls++;
			Reveals.ListenReveal(onReveal, true);
			// The last argument true makes the reveal instant: the callback still runs once and
			// the room becomes visible, but the ground is never lifted and no effect appears.
			List<string> fx = R.Run(r.room.Reveal(EDirection.Right, true, true), out int[] lifted, r.ground.transform);
			Reveals.ListenReveal(onReveal, false);
			Equal((1, true, -1), (calls, r.room.Visible, lifted[0]));
			Empty(fx);
		}

		[Fact]
		public void RevealCharactersVehiclesVehicleAndPowReward()
		{
			using var r = new R();
			RoomReveal reveal = r.room.RoomReveal;
			Transform[] units = Array.ConvertAll(new[] { "unit", "tank", "jeep", "pow" }, r.Child);
			reveal.AddCharacter(units[0].gameObject);
			reveal.AddVehicle(units[1].gameObject);
			string calls = "";
			Action onUnits = () => calls += "units ";
			Reveals.ListenRevealUnits(onUnits, true);
			// RevealVehicle runs the routine it is given, which appends touched after the units
			// callback.
			List<string> fx = R.Run(Sequence(reveal.RevealCharacters(), reveal.RevealVehicles(), reveal.RevealVehicle(units[2].gameObject, R.Then(null, () => calls += "touched ")),
				reveal.RevealPowReward(units[3].gameObject)), out int[] lifted, units);
			Reveals.ListenRevealUnits(onUnits, false);
			Equal("units touched ", calls);
			// One after the other, each lowered over 15 frames.
			True(lifted[0] > 12 && lifted.Zip(lifted.Skip(1)).All(f => f.Second - f.First > 13));
			// All four objects get a puff, including jeep and pow, which were never added to the
			// reveal.
			Equal(new[] { "jeep", "pow", "tank", "unit" }, Puffs(fx));
		}

		[Fact]
		public void RevealCharactersSkipsADespawnedCharacter()
		{
			using var r = new R();
			Transform eri = r.Child("Eri"), fio = r.Child("Fio");
			r.room.RoomReveal.AddCharacter(eri.gameObject);
			r.room.RoomReveal.AddCharacter(fio.gameObject);
			// Eri is destroyed while still registered, so RevealCharacters has to step past it.
			UnityEngine.Object.Destroy(eri.gameObject);
			// Ends, with Fio lowered back to its own position.
			R.Run(r.room.RoomReveal.RevealCharacters(), out int[] lifted, fio);
			True(lifted[0] > 0);
		}

		static void Listen(Action onReveal, Action onUnits, Action onDrop, bool on)
		{
			Reveals.ListenReveal(onReveal, on);
			Reveals.ListenRevealUnits(onUnits, on);
			Reveals.ListenTilemapDrop(onDrop, on);
		}

		/// <summary>
		/// The second field of an effect's text is the renderer's object name, which for these
		/// puffs matches the unit's name.
		/// </summary>
		static IEnumerable<string> Puffs(List<string> fx) => fx.Where(f => f.StartsWith("propDustSmallA")).Select(f => f.Split(' ')[1]).OrderBy(n => n);

		/// <summary>
		/// Yields each routine in turn, so they run back to back.
		/// </summary>
		static IEnumerator Sequence(params IEnumerator[] routines)
		{
			foreach (IEnumerator routine in routines)
				yield return routine;
		}
	}

	public class RoomTurnTimersTests
	{
		[Fact]
		public void RoomTurnTimers()
		{
			// Timers: 3 with no direction, then 5 and 7, both Right.
			ExitZoneTimer[] timers = { new() { timer = 3, direction = EDirection.None }, new() { timer = 5, direction = EDirection.Right }, new() { timer = 7, direction = EDirection.Right } };
			using var r = new R(s => R.Set(s.room, "_timedExitZones", timers, "_durationSettings", new DurationSettings { hasFixedDuration = true, durationInTurns = 4 }));
			// Right yields 5, the first and smallest Right entry. Up has no entry. None fails with
			// -1 even though an entry with EDirection.None exists.
			Equal((true, 5), (r.room.TryGetTurnsCountBeforeAutomaticReveal(EDirection.Right, out int turns), turns));
			False(r.room.TryGetTurnsCountBeforeAutomaticReveal(EDirection.Up, out turns));
			Equal((false, -1), (r.room.TryGetTurnsCountBeforeAutomaticReveal(EDirection.None, out turns), turns));
			// A fixed duration of 4 turns is reported. At 0 turns it is not, though
			// hasFixedDuration stays true.
			Equal((true, 4), (r.room.TryGetDurationInTurns(out turns), turns));
			Host.SetField(r.room, "_durationSettings.durationInTurns", 0);
			False(r.room.TryGetDurationInTurns(out turns));
		}
	}
}
