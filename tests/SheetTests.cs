/*
 * Checks the sheet and table assets around enemies, prisoners and bosses: reinforcement counts and
 * spawns, fallback chains over unlocks, per-level characters, abilities, modifiers and weapons,
 * keyword-expanded texts, and boss heightmaps read through AoE patrons. SheetAssets builds every
 * asset in place and sets its fields by name, with dotted names reaching nested fields. It creates
 * private nested serialized classes where a field holds them. It also makes inactive roots, so
 * spawn-point components start only when their root is activated.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Rentetor.MetalSlug.Abilities;
using Rentetor.MetalSlug.Characteristics;
using Rentetor.MetalSlug.Characters;
using Rentetor.MetalSlug.Difficulty;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.MetalSlug.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.Serialization;
using UnityEngine;
using UnityEngine.AddressableAssets;
using Xunit;
using Object = UnityEngine.Object;
using static Rentetor.MetalSlug.LevelBuilding.Tests.SheetAssets;

namespace Rentetor.MetalSlug.LevelBuilding.Tests
{
	// Builders for the sheet and tile tests: fields set as a load sets them.
	internal static class SheetAssets
	{
		public static T Set<T>(T target, params (string field, object value)[] fields)
		{
			foreach (var (field, value) in fields)
				Host.SetField(target, field, value);
			return target;
		}

		public static T With<T>(string name, params (string, object)[] fields) where T : ScriptableObject => Set(Scene.Asset<T>(name), fields);

		// An element of a private serialized class.
		public static object Nested(Type owner, string type, params (string, object)[] fields) =>
			Set(Activator.CreateInstance(owner.GetNestedType(type, BindingFlags.NonPublic), true), fields);

		/// <summary>
		/// One animation whose id is also the table's name, holding one oriented animation over the
		/// given sprites.
		/// </summary>
		public static CharacterAnimationsTable AnimTable(string id, params Sprite[] sprites) => With<CharacterAnimationsTable>(id,
			("_anims", new[] { Set(new MsAnimation(), ("_id", id), ("_orientedAnims", new[] { Set(new OrientedMsAnimation(), ("_sprites", sprites)) })) }));

		public static CharacteristicValue[] Stat(Characteristic characteristic, int value) => new[] { new CharacteristicValue { characteristic = characteristic, value = value } };

		// Built inactive, activated later as a scene load does.
		public static GameObject Root(string name, Vector3 position)
		{
			// A new GameObject starts active; it is deactivated here, before components are added.
			var root = new GameObject(name);
			root.SetActive(false);
			root.transform.position = position;
			return root;
		}

		internal static MsTileHeightMap HeightMap(int[,] heights) => With<MsTileHeightMap>("heightmap", ("_elevation", new MsTileHeightMap.ElevationMatrix(heights)));
	}

	public class EnemyReinforcementsTests
	{
		// Held by a RoomProfileConfig: 0-2 alive give 3, 3-10 give 1; a weighs 1, b 0.
		static EnemyReinforcementsConfig Config(out EnemySheet a, params (string field, object value)[] fields)
		{
			a = With<EnemySheet>("a.enemy");
			Type type = typeof(EnemyReinforcementsConfigSheets);
			// The entries are instances of the private nested Entry type, so Nested builds them.
			var sheets = With<EnemyReinforcementsConfigSheets>("sheets", ("_entries", new[] {
				Nested(type, "Entry", ("enemy", a), ("weight", 1f)), Nested(type, "Entry", ("enemy", With<EnemySheet>("b.enemy")), ("weight", 0f)) }));
			// The fields go on the profile, and the returned ReinforcementsConfig then receives
			// the caller's extra fields.
			return Set(With<RoomProfileConfig>("profile", ("_reinforcements._numbers", Numbers((0, 2, 3), (3, 10, 1))), ("_reinforcements._sheets", sheets)).ReinforcementsConfig, fields);
		}

		static EnemyReinforcementsConfigNumbers Numbers(params (int min, int max, int count)[] entries) => With<EnemyReinforcementsConfigNumbers>("numbers",
			("_entries", Array.ConvertAll(entries, e => Nested(typeof(EnemyReinforcementsConfigNumbers), "Entry", ("enemiesAlive", new Vector2Int(e.min, e.max)), ("spawnCount", e.count)))));

		[Fact]
		public void EnemyReinforcements()
		{
			EnemyReinforcementsConfig config = Config(out EnemySheet a, ("_closeReinforcementsConfig.maxDistance", 7));
			// Alive-enemy ranges include both ends: 2 and 10 still count, while 11 matches no
			// entry and gives 0.
			Assert.Equal(new[] { 3, 3, 1, 1, 0 }, Array.ConvertAll(new[] { 0, 2, 3, 10, 11 }, config.GetSpawnCount));
			var spawns = new List<EnemySheet> { a };
			// Four spawns are appended after the existing a, all of them a since b weighs 0. A
			// count of 0 appends none, leaving five in all.
			using (new RandomScope(3))
				config.FillSpawns(4, spawns);
			config.FillSpawns(0, spawns);
			Assert.Equal(new[] { a, a, a, a, a }, spawns);
			// Only the maximum distance is set here; the minimum of 1 and the amount of 2 come
			// with the asset as created.
			Assert.Equal((1, 7, 2), (config.GetCloseReinforcementsMinDistance(), config.GetCloseReinforcementsMaxDistance(), config.GetCloseReinforcementsAmount()));
		}

		[Fact]
		public void EasyTableOnlyOnEasyRunAndPreventSpawn()
		{
			var easy = With<DifficultySetting>("easy");
			var run = With<DifficultySettingReference>("run", ("_object", easy));
			// The easy table applies when the run difficulty is the configured easy one: 9 on
			// easy, and 3 from the main table on normal.
			EnemyReinforcementsConfig config = Config(out _, ("_runDifficulty", run), ("_easyDifficulty", easy), ("_easyNumbers", Numbers((0, 10, 9))));
			Assert.Equal(9, config.GetSpawnCount(1));
			run.Object = With<DifficultySetting>("normal");
			Assert.Equal(3, config.GetSpawnCount(1));
			// No difficulty set: null == null, but the easy table needs both.
			run.Object = null;
			Assert.Equal(3, Set(config, ("_easyDifficulty", null)).GetSpawnCount(1));
			var spawns = new List<EnemySheet>();
			// _preventSpawn zeroes the count and stops FillSpawns from adding anything. With no
			// sheets, the count is 0 as well.
			Set(config, ("_preventSpawn", true)).FillSpawns(2, spawns);
			Assert.Equal((0, 0), (config.GetSpawnCount(1), spawns.Count));
			Assert.Equal(0, Set(config, ("_preventSpawn", false), ("_sheets", null)).GetSpawnCount(1));
		}

		[Fact]
		public void RandomRangesIncludeBothEnds()
		{
			EnemyReinforcementsConfigNumbers numbers = Numbers((0, 10, 3));
			// Random counts are switched on but there are no random entries yet, so the fixed
			// entry still gives 3.
			EnemyReinforcementsConfig config = Config(out _, ("_numbers", Set(numbers, ("_randomSpawnCount", true))));
			Assert.Equal(3, config.GetSpawnCount(1));
			// With a random entry for 0-5 alive, 100 draws at 5 alive see 2, 3 and 4, so the upper
			// end is reachable. At 6 alive, outside that range, the count is 0 rather than the
			// fixed entry's 3.
			Set(numbers, ("_randomEntries", new[] { Nested(numbers.GetType(), "RandomEntry", ("enemiesAlive", new Vector2Int(0, 5)), ("randomSpawnCount", new Vector2Int(2, 4))) }));
			var seen = new SortedSet<int>();
			using (new RandomScope(5))
				for (int i = 0; i < 100; i++)
					seen.Add(config.GetSpawnCount(5));
			Assert.Equal(new[] { 2, 3, 4 }, seen);
			Assert.Equal(0, config.GetSpawnCount(6));
		}
	}

	public class EnemyFallbackAndUnlocksTests
	{
		sealed class Condition : EnemyUnlockCondition
		{
			public bool valid;
			public override bool IsValid() => valid;
		}

		/// <summary>
		/// An enemy sheet with one unlock condition, whose result is valid.
		/// </summary>
		static EnemySheet Locked(string name, bool valid = false) => With<EnemySheet>(name, ("_unlockConditions", new[] { With<Condition>(name, ("valid", valid)) }));

		static EnemyFallbackTable Table(UnlockedEnemiesContext context, params EnemyFallbackTable.Fallback[] entries) =>
			With<EnemyFallbackTable>("fallbacks", ("_unlockContext", context), ("_entries", entries));

		[Fact]
		public void EnemyFallbackAndUnlocks()
		{
			var context = With<UnlockedEnemiesContext>("unlocked");
			EnemySheet elite = Locked("elite", true), veteran = Locked("veteran"), grunt = With<EnemySheet>("grunt");
			// elite falls back to veteran in the jungle and to grunt in the city; veteran falls
			// back to grunt in the jungle.
			EnemyFallbackTable table = Table(context, new() { enemy = elite, jungle = veteran, city = grunt }, new() { enemy = veteran, jungle = grunt });
			// IsUnlocked reads the sheet's own conditions. GetEnemy goes by the context, where
			// elite is not yet unlocked.
			Assert.True(elite.HasUnlockConditions && elite.IsUnlocked());
			Assert.False(veteran.IsUnlocked() || grunt.HasUnlockConditions);
			using (table.GetFallbackChain(elite, EBiome.Jungle, out List<EnemySheet> chain))
				Assert.Equal(new[] { veteran, grunt }, chain);
			// Neither elite nor veteran is unlocked in the context, so the chain ends at grunt,
			// which has no unlock conditions.
			Assert.Same(grunt, table.GetEnemy(elite, EBiome.Jungle));
			context.Unlock(veteran);
			// Unlocking null does not throw.
			context.Unlock(null);
			Assert.Same(veteran, table.GetEnemy(elite, EBiome.Jungle));
			// The city entry gives grunt. DesertTown has no entry for elite, so nothing is found.
			Assert.Equal((true, grunt, false, null), (table.TryGetEnemy(elite, EBiome.City, out EnemySheet city), city, table.TryGetEnemy(elite, EBiome.DesertTown, out EnemySheet none), none));
			context.Unlock(elite);
			// Once elite is unlocked in the context it resolves to itself, even in a biome with no
			// entry.
			Assert.Same(elite, table.GetEnemy(elite, EBiome.DesertTown));
			context.Clear();
			// Clear removes elite, while grunt, having no conditions, stays unlocked.
			Assert.True(!context.IsUnlocked(elite) && context.IsUnlocked(grunt));
		}

		[Fact]
		public void FallbackChainEnds()
		{
			EnemySheet elite = Locked("elite"), veteran = Locked("veteran"), rookie = Locked("rookie");
			EnemyFallbackTable table = Table(With<UnlockedEnemiesContext>("unlocked"), new() { enemy = elite, jungle = veteran },
				new() { enemy = elite, jungle = With<EnemySheet>("grunt") }, new() { enemy = veteran, jungle = rookie });
			// The first entry of an enemy counts; the chain ends at one with no entry.
			using (table.GetFallbackChain(elite, EBiome.Jungle, out List<EnemySheet> chain))
				Assert.Equal(new[] { veteran, rookie }, chain);
			// All three are locked and the context is empty, so no enemy resolves.
			Assert.Null(table.GetEnemy(elite, EBiome.Jungle));
			// A biome without a case ends the chain.
			using (table.GetFallbackChain(elite, (EBiome)9, out List<EnemySheet> chain))
				Assert.Empty(chain);
		}
	}

	public class EnemySheetLevelsTests
	{
		[Fact]
		public void EnemySheetLevels()
		{
			var portrait = new Sprite();
			CharacterSheet level1 = With<CharacterSheet>("c1", ("_sprite", portrait)), level2 = With<CharacterSheet>("c2");
			Ability a1 = With<Ability>("a1"), a3 = With<Ability>("a3");
			Characteristic hp = With<Characteristic>("hp");
			EnemySheet sheet = With<EnemySheet>("rifleman.enemy", ("_character", level1), ("_characterLevel2", level2),
				("_abilities", With<AbilitiesSheet>("ab1", ("_abilities._abilities", new[] { a1 }))), ("_abilitiesLevel3", With<AbilitiesSheet>("ab3", ("_abilities._abilities", new[] { a3 }))),
				("_modifiersLevel2", Mods(hp, 2)), ("_modifiersLevel3", Mods(hp, 3)));
			// There is no level-3 character, so level 3 falls back to level 2.
			Assert.Equal(new[] { level1, level2, level2 }, Array.ConvertAll(new[] { 1, 2, 3 }, sheet.GetSheet));
			// The portrait is the level-1 sprite. ToString drops everything from the first dot, so
			// rifleman.enemy gives rifleman.
			Assert.Equal((portrait, "rifleman"), (sheet.Portrait, sheet.ToString()));
			var abilities = new List<Ability>();
			// Without a level, only the base ability a1 is added. At level 3, a1 plus a3 are
			// collected through Abilities.Fill.
			sheet.FillAbilities(abilities);
			var gathered = new Abilities.Abilities();
			sheet.FillAbilities(gathered, 3);
			gathered.Fill(abilities);
			Assert.Equal(new[] { a1, a1, a3 }, abilities);
			// Modifiers add up across levels: 0 at level 1, 2 at level 2, and 2 + 3 = 5 at level
			// 3.
			Assert.Equal(new[] { 0, 2, 5 }, Array.ConvertAll(new[] { 1, 2, 3 }, level =>
			{
				var modifiers = new Modifiers();
				sheet.FillModifiers(modifiers, level);
				return modifiers.Get(hp);
			}));

			EnemySheet other = With<EnemySheet>("other.enemy");
			var table = With<EnemySheetsTable>("enemies", ("_sheets", new[] { sheet, null, other, sheet }));
			// Lookup uses the asset's full name.
			Assert.Equal((other, null), (table.GetSheet("other.enemy"), table.GetSheet("other")));
			using (table.PoolSheets(out List<EnemySheet> pooled))
				Assert.Equal(new[] { sheet, other }, pooled);
			var filled = new List<EnemySheet> { other };
			table.Fill(filled);
			Assert.Equal(new[] { other, sheet }, filled);
		}

		static ModifiersSheet Mods(Characteristic characteristic, int value) => With<ModifiersSheet>("mods", ("_modifiers._values", Stat(characteristic, value)));

		[Fact]
		public void WeaponsFallBackToLowerLevels()
		{
			WeaponSheet w1 = With<WeaponSheet>("w1"), w2 = With<WeaponSheet>("w2");
			EnemySheet sheet = With<EnemySheet>("e", ("_weaponsLevel1", new[] { w1 }), ("_weaponsLevel2", new[] { w2 }));
			// Level 3 has no weapons. With fallback, the nearest lower level's (w2) are used;
			// without it, none.
			Assert.Equal(new[] { w2 }, Weapons(sheet, 3, true));
			Assert.Empty(Weapons(sheet, 3, false));
			// An empty level-2 array counts as none, so the fallback goes on to level 1.
			Set(sheet, ("_weaponsLevel2", new WeaponSheet[0]));
			Assert.Equal(new[] { w1 }, Weapons(sheet, 3, true));
			Assert.Empty(Weapons(sheet, 2, false));
		}

		static List<WeaponSheet> Weapons(EnemySheet sheet, int level, bool fallback)
		{
			var weapons = new List<WeaponSheet>();
			sheet.FillWeapons(level, fallback, weapons);
			return weapons;
		}
	}

	public class EnemyTextsTests
	{
		[Fact]
		public void EnemyTexts()
		{
			EnemySheet known = With<EnemySheet>("known"), unknown = With<EnemySheet>("unknown");
			var formatter = With<Formatter>("formatter", ("_keywords", new Formatter.Keyword[] { new() { keyword = "{hp}", expansion = "10 HP" }, new() { keyword = "{atk}", expansion = "3" } }));
			var text = new EnemiesTextTable.Text { text = "{hp}, {atk} {hp}" };
			var table = With<EnemiesTextTable>("texts", ("_formatter", formatter), ("_entries._pairs", new[] { Nested(typeof(EnemiesTextTable), "EnemyTextPair", ("key", known), ("value", text)) }));
			// Each keyword is replaced at every occurrence, {hp} twice.
			Assert.Equal((true, "10 HP, 3 10 HP", "10 HP, 3 10 HP"), (table.TryGetText(known, out string expanded), expanded, table.GetText(known)));
			// For an unknown enemy, TryGetText gives false with an empty string, and GetText gives
			// null.
			Assert.Equal((false, "", null), (table.TryGetText(unknown, out string missing), missing, table.GetText(unknown)));
			// The inspector calls the attribute's SaveAction on a save.
			text.Table = table;
			((Action)typeof(EnemiesTextTable.Text).GetProperty("SaveAction", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(text))();
		}
	}

	public class PrisonersTests
	{
		[Fact]
		public void Prisoners()
		{
			PrisonerSheet pow = With<PrisonerSheet>("pow.prisoner", ("_tile", new AssetReferenceT<MsTile>("pow-tile"))), civil = With<PrisonerSheet>("civil.old.prisoner");
			var table = With<PrisonerSheetsTable>("prisoners", ("_pow", pow), ("_sheets", new[] { null, civil, pow }));
			// Lookup is by full name only, and ToString keeps the part before the first dot.
			Assert.Equal((civil, null), (table.GetSheet("civil.old.prisoner"), table.GetSheet("civil")));
			Assert.True(table.Contains(pow) && !table.Contains(With<PrisonerSheet>("other")));
			Assert.True(table.IsPOW(pow) && !table.IsPOW(civil));
			// TileKey is the key of the tile asset reference.
			Assert.Equal(("pow-tile", "pow", "civil"), (pow.TileKey, pow.ToString(), civil.ToString()));

			GameObject root = Root("prisoner", new Vector3(2f, 1f, 0f));
			PrisonerSpawnPoint point = root.AddComponent<PrisonerSpawnPoint>();
			// The spawn point comes with a Snappable, whose odd-elevation flag becomes the spawn's
			// isOdd.
			root.GetComponent<Snappable>().oddElevation = true;
			root.SetActive(true);
			// Set renames the root after the sheet.
			point.Set(civil);
			Assert.Equal("civil", root.name);
			Assert.True(point.Is(civil) && !point.Is(pow));
			PrisonerSpawn spawn = point.Convert();
			Assert.Equal((new Vector3(2f, 1f, 0f), true, civil), (spawn.position, spawn.isOdd, spawn.sheet));
			Object.Destroy(root);
		}
	}

	public class BossDataTests
	{
		// A 3x2 patron pivoted at cell (1, 0); heights by cell (x, y).
		static BossSheet Boss(out AoEPatron patron, params (string, object)[] fields)
		{
			var cells = new EPatronEntry[3, 2];
			cells[1, 0] = EPatronEntry.Pivot;
			patron = With<AoEPatron>("patron", ("_patron", new SerializedMatrix<EPatronEntry>(cells)));
			// _fixedHeight 2 is what the alternative lookup returns below, where alt has no patron
			// matrix.
			return Set(With<BossSheet>("crab.boss", ("_patron", patron), ("_fixedHeight", 2), ("_heightmap", HeightMap(new[,] { { 1, 2 }, { 3, 4 }, { 5, 6 } }))), fields);
		}

		// The boss pivoted at node (10, 20).
		static int Elevation(BossSheet boss, bool alt, int x, int y) => boss.GetRelativeElevation(alt, new Vector3Int(10, 20, 0), new Vector3Int(x, y, 0));

		[Fact]
		public void BossData()
		{
			AoEPatron alt = With<AoEPatron>("alt");
			Characteristic hp = With<Characteristic>("hp");
			var claw = With<BossModuleSheet>("claw", ("_destructible", true), ("_hp", 30), ("_alternativeTargettablePatron", alt));
			BossSheet boss = Boss(out AoEPatron patron, ("_alternativePatron", alt), ("_stats", With<Stats>("stats", ("_values", Stat(hp, 10)))), ("_modules", new[] { claw }));
			// Node (10, 20) is the pivot cell (1, 0), height 3. Node (11, 20) is cell (2, 0),
			// height 5. Node (10, 19) is cell (1, 1), height 4, so a lower node y means a higher
			// cell y. Through alt, the fixed height 2 comes back.
			Assert.Equal((3, 5, 4, 2), (Elevation(boss, false, 10, 20), Elevation(boss, false, 11, 20), Elevation(boss, false, 10, 19), Elevation(boss, true, 11, 20)));
			// The alternative heightmap is read through the alternative 1x3 patron pivoted at (0, 0).
			var column = new EPatronEntry[1, 3];
			column[0, 0] = EPatronEntry.Pivot;
			BossSheet tall = Boss(out _, ("_alternativePatron", With<AoEPatron>("column", ("_patron", new SerializedMatrix<EPatronEntry>(column)))), ("_alternativeHeightmap", HeightMap(new[,] { { 7, 8, 9 } })));
			// Node (10, 19) is column cell (0, 1), height 8.
			Assert.Equal(8, Elevation(tall, true, 10, 19));
			// The stat's 10 plus the modifier's 5.
			Assert.Equal(15, boss.GetValue(hp, Set(new Modifiers(), ("_values", Stat(hp, 5)))));
			Assert.Equal((patron, alt), (boss.GetPatron(false), boss.GetPatron(true)));
			// Clearing the returned list leaves the sheet's modules as they were.
			boss.Modules.Clear();
			Assert.Equal(new[] { claw }, boss.Modules);
			Assert.Equal((null, alt, true, 30), (claw.GetPatron(false), claw.GetPatron(true), claw.Destructible, claw.HP));

			GameObject root = Root("boss", new Vector3(1f, 2f, 0f));
			SpriteRenderer preview = root.AddComponent<SpriteRenderer>();
			preview.sprite = new Sprite();
			BossSpawnPoint point = Set(root.AddComponent<BossSpawnPoint>(), ("_preview", preview), ("_boss", boss), ("_direction", EDirection.Left), ("_elevated", true));
			root.SetActive(true);
			// Activation clears the preview sprite. Is matches the boss and does not match null.
			Assert.True(preview.sprite == null && point.Is(boss) && !point.Is(null));
			BossSpawn spawn = point.Convert();
			Assert.Equal((new Vector3(1f, 2f, 0f), EDirection.Left, boss, true), (spawn.position, spawn.direction, spawn.boss, spawn.elevated));
			// After Set(null), Is(null) holds.
			point.Set(null);
			Assert.True(point.Is(null));
			Object.Destroy(root);
		}

		[Fact]
		public void NodeLeftOrAboveTheHeightmapIsFlat()
		{
			BossSheet boss = Boss(out _);
			// Node x 8 is cell x -1, and node y 21 is cell y -1; both lie outside the heightmap
			// and give 0.
			Assert.Equal((0, 0), (Elevation(boss, false, 8, 20), Elevation(boss, false, 10, 21)));
		}
	}
}
