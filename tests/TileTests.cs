/*
 * Exercises MsTile and MsTileBase from the level-building code: typed module-parameter lookups,
 * size and heightmap metrics, per-cell sprite and animation overrides, and BiomeAnimPlayer
 * playback from an animation table registered with Addressables. Assets are assembled with helpers
 * that take private field paths as strings, so those strings have to match the fields the code
 * reads. Some state is shared across tests: the static override store behind
 * MsTileBase.ClearAnimOverrides, the Addressables registry and the clock advanced by Host.Step.
 * Tests therefore clear overrides and unregister their tables before they finish, so later tests
 * start clean.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Rentetor.MetalSlug.Characters;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.MetalSlug.Weapons;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Tilemaps;
using Xunit;
using Object = UnityEngine.Object;
using P = Rentetor.MetalSlug.LevelBuilding.EModuleParameterType;
using T = Rentetor.MetalSlug.LevelBuilding.ETilePatronEntry;
using static Rentetor.MetalSlug.LevelBuilding.Tests.SheetAssets;
using static Rentetor.MetalSlug.Weapons.EPatronEntry;

namespace Rentetor.MetalSlug.LevelBuilding.Tests
{
	public class TileParametersTests
	{
		/// <summary>
		/// The parameter's name is its type's enum name. The patron type defaults to Cover, and
		/// ConvertedPatron uses it to choose how tile entries map.
		/// </summary>
		static ModuleParameter Param(P type, EPatronType patron = EPatronType.Cover) => With<ModuleParameter>(type.ToString(), ("_type", type), ("_patronType", patron));

		static ModuleParameterValue Value(ModuleParameter parameter, params (string, object)[] fields) => Set(With<ModuleParameterValue>("value", ("_parameter", parameter)), fields);

		/// <summary>
		/// This is the expected Cover conversion of the matrix in Patron: Tile becomes Empty, while
		/// Empty, Covered and Pivot stay as they are.
		/// </summary>
		static readonly EPatronEntry[,] Cover = { { Empty, Empty }, { Covered, Pivot } };
		static readonly (string, object) Patron = ("_patron", new TilePatronEntryMatrix(new[,] { { T.Empty, T.Tile }, { T.Covered, T.Pivot } }));

		[Fact]
		public void TileParameters()
		{
			ModuleParameter count = Param(P.Int), cover = Param(P.Patron), label = Param(P.String), facing = Param(P.Direction), guard = Param(P.EnemySheet);
			EnemySheet enemy = With<EnemySheet>("guard.enemy");
			PropModuleConfig crate = With<PropModuleConfig>("Big Crate.prop"), barrel = With<PropModuleConfig>("barrel.prop");
			MsTile tile = With<MsTile>("tile", ("_props", new[] { crate }), ("_parameters", new[] { Value(count, ("_intValue._constant", 4)),
				Value(cover, Patron, ("_excludePivot", true)), Value(label, ("_stringValue._constant", "door")), Value(facing, ("_direction", EDirection.Left)), Value(guard, ("_enemySheet", enemy)) }));
			// Each getter finds the value whose parameter matches. The int comes from the constant
			// inside _intValue, and the string from the constant inside _stringValue.
			Assert.Equal((4, true, "door", EDirection.Left, enemy), (tile.GetIntValue(count), tile.GetExcludePivotValue(cover), tile.GetStringValue(label), tile.GetDirection(facing), tile.GetEnemySheetValue(guard)));
			Assert.Equal(Cover, tile.GetPatronValue(cover));
			var props = new List<PropModuleConfig> { barrel };
			// FillProps appends the tile's props after the list's existing entries instead of
			// replacing them, so barrel stays first.
			tile.FillProps(props);
			Assert.Equal(new[] { barrel, crate }, props);
			Assert.True(tile.HasProp(crate) && !tile.HasProp(barrel));
			using (tile.PoolProps(out List<PropModuleConfig> pooled))
				Assert.Equal(new[] { crate }, pooled);
			// PoolProps on a null tile still hands out a list, which is empty, rather than
			// throwing.
			using (((MsTile)null).PoolProps(out List<PropModuleConfig> none))
				Assert.Empty(none);
			// The label drops the ".prop" extension and the space, so "Big Crate.prop" becomes
			// "BigCrate".
			Assert.Equal("BigCrate", crate.EditorLabel);
		}

		[Fact]
		public void WrongTypeThrowsAndAbsentGivesDefault()
		{
			MsTile tile = With<MsTile>("tile");
			// Each entry gives a parameter type, the getter for that type, and the default
			// expected when the tile has no value for the parameter.
			foreach (var (type, get, absent) in new (P, Func<ModuleParameter, object>, object)[] {
				(P.Int, p => tile.GetIntValue(p), 0), (P.Patron, tile.GetPatronValue, null), (P.Patron, p => tile.GetExcludePivotValue(p), false),
				(P.Tile, tile.GetTileRef, null), (P.String, tile.GetStringValue, null), (P.Animation, tile.GetAnimationValue, null),
				(P.EnemySheet, tile.GetEnemySheetValue, null), (P.TilesList, tile.GetTilesList, null),
				(P.WeaponSheet, tile.GetWeapon, null), (P.Direction, p => tile.GetDirection(p), EDirection.Center) })
			{
				// A parameter of the wrong type throws. Int is swapped for String, so the
				// mismatched type always differs from the one the getter expects.
				Assert.Throws<ArgumentException>(() => get(Param(type == P.Int ? P.String : P.Int)));
				Assert.Equal(absent, get(Param(type)));
			}
		}

		[Fact]
		public void ConvertedPatronAndHasValue()
		{
			Assert.Equal(Cover, Value(Param(P.Patron), Patron).ConvertedPatron);
			// Under AoE the same matrix maps Tile to Covered instead of Empty.
			Assert.Equal(new[,] { { Empty, Covered }, { Covered, Pivot } }, Value(Param(P.Patron, EPatronType.AoE), Patron).ConvertedPatron);
			// For each of these types, HasValue is false until its own backing field is set.
			foreach (var (type, field) in new (P, (string, object))[] { (P.Patron, Patron), (P.Tile, ("_tileRef", new AssetReferenceT<MsTile>("guid"))),
				(P.Animation, ("_animationRef", new[] { new AssetReferenceAtlasedSprite("frame") })), (P.EnemySheet, ("_enemySheet", With<EnemySheet>("e"))),
				(P.String, ("_stringValue._constant", "s")), (P.Direction, ("_direction", EDirection.Up)) })
			{
				Assert.False(Value(Param(type)).HasValue);
				Assert.True(Value(Param(type), field).HasValue);
			}
			// An Int value reports HasValue even with nothing set, while a value with a null
			// parameter reports false.
			Assert.True(Value(Param(P.Int)).HasValue);
			Assert.False(Value(null).HasValue);
		}
	}

	public class TileElevationAndMetricsTests
	{
		/// <summary>
		/// The crate is a 2x2 footprint with elevation 3. The additional layer differs from the
		/// main heightmap at (0,1), where it is 3 against 1, and at (1,0), where it is -1 against
		/// 1.
		/// </summary>
		static MsTile Crate(out MsTileHeightMap heightmap) => With<MsTile>("crate.tile", ("_sizeX", 2), ("_sizeY", 2), ("_elevation", 3),
			("_heightmap", heightmap = HeightMap(new[,] { { 0, 1 }, { 1, 2 } })), ("_additionalLayerHeightmap", HeightMap(new[,] { { 0, 3 }, { -1, 2 } })));

		[Fact]
		public void TileElevationAndMetrics()
		{
			MsTile tile = Crate(out _);
			// Size packs sizeX, sizeY and elevation into one vector, and Area is 2 * 2 = 4.
			Assert.Equal((new Vector3Int(2, 2, 3), 4), (tile.Size, tile.Area));
			// Cells outside the 2x2 footprint, (2,0) and (0,-1), read 0.
			Assert.Equal(new[] { 0, 1, 1, 2, 0, 0 }, Array.ConvertAll(new[] { (0, 0), (0, 1), (1, 0), (1, 1), (2, 0), (0, -1) }, c => tile.GetRelativeElevation(c.Item1, c.Item2)));
			// At (0,1) the layer value 3 lies above the main height 1, and the call succeeds.
			Assert.True(tile.TryGetAdditionalRelativeElevation(0, 1, out int extra));
			Assert.Equal(3, extra);
			// At (1,1) the layer equals the main height 2, and at (1,0) it is -1; both calls fail.
			// The out value is still written, which leaves -1.
			Assert.False(tile.TryGetAdditionalRelativeElevation(1, 1, out extra) || tile.TryGetAdditionalRelativeElevation(1, 0, out extra));
			Assert.Equal(-1, extra);
			// A 136-wide texture over 2 tiles gives 68. The 100x100 texture also gives 68.
			Assert.Equal((68, 68), (tile.GetPPU(new Texture2D(136, 100)), tile.GetPPU(new Texture2D(100, 100))));
			tile.SetDimensions(1, 2);
			Assert.Equal(new Vector2(136f / 204, 34f / 150), tile.GetPivot(new Texture2D(204, 150)));
		}

		[Fact]
		public void HeightmapOfWrongAreaReadsFlat()
		{
			MsTile tile = Crate(out MsTileHeightMap heightmap);
			// A 2x3 size means 6 cells, but the heightmap still holds 4, so every read falls back
			// to flat 0.
			tile.SetDimensions(2, 3);
			Assert.Equal(0, tile.GetRelativeElevation(1, 1));
			Assert.False(tile.TryGetAdditionalRelativeElevation(0, 1, out _));
			// Once the heightmap is resized to match, (1,1) reads 2 again and the new row at (1,2)
			// reads 0.
			heightmap.SetDimensions(2, 3);
			Assert.Equal((2, 0), (tile.GetRelativeElevation(1, 1), tile.GetRelativeElevation(1, 2)));
			// A one-entry heightmap on a tile with no size fields set still reads 0.
			Assert.Equal(0, With<MsTile>("single.tile", ("_heightmap", HeightMap(new[,] { { 5 } }))).GetRelativeElevation(0, 0));
		}
	}

	public class TileAnimationOverridesTests
	{
		/// <summary>
		/// Asks the tile for animation data at a cell through a fresh ITilemap, asserts whether it
		/// reports an animation, and returns the filled data.
		/// </summary>
		static TileAnimationData Anim(MsTileBase tile, Vector3Int cell, bool animated)
		{
			var data = new TileAnimationData();
			Assert.Equal(animated, tile.GetTileAnimationData(cell, new ITilemap(), ref data));
			return data;
		}

		[Fact]
		public void TileAnimationOverrides()
		{
			Sprite still = new Sprite(), over = new Sprite();
			Sprite[] frames = { new Sprite(), new Sprite() }, other = { new Sprite() };
			MsTile tile = With<MsTile>("water.tile", ("_sprite", still), ("_animatedSprites", frames), ("_animSpeed", 2f));
			Tilemap map = new GameObject("map").AddComponent<Tilemap>();
			Vector3Int cell = new Vector3Int(1, 0, 0), next = new Vector3Int(2, 0, 0);
			// Overrides are per cell. The override is set before placing, so cell shows it while
			// next keeps the tile's own sprite.
			tile.SetSprite(cell, over);
			map.SetTile(cell, tile);
			map.SetTile(next, tile);
			Assert.Equal((over, still), (map.GetSprite(cell), map.GetSprite(next)));
			tile.ClearOverride(cell);
			// The refresh makes the tilemap query the sprite again; without it, cell would keep
			// showing the cleared override.
			map.RefreshAllTiles();
			Assert.Same(still, map.GetSprite(cell));

			Host.Step();
			float start = Time.time;
			TileAnimationData data = Anim(tile, cell, true);
			Assert.Equal(frames, data.animatedSprites);
			// The tile's own animation starts at 0 with its serialized speed.
			Assert.Equal((2f, 0f), (data.animationSpeed, data.animationStartTime));
			Host.Step();
			tile.SetAnimation(next, other);
			data = Anim(tile, next, true);
			Assert.Equal(other, data.animatedSprites);
			// The override reports start, the time read before the second Host.Step, not 0.
			Assert.Equal(start, data.animationStartTime);
			tile.ClearAnimation(next);
			Assert.Equal(frames, Anim(tile, next, true).animatedSprites);
			tile.SetSprite(cell, over);
			tile.SetAnimation(next, other);
			// The static clear drops the sprite override at cell as well, since cell animates
			// again below even though a sprite override stops animation.
			MsTileBase.ClearAnimOverrides();
			Assert.Equal(frames, Anim(tile, next, true).animatedSprites);
			Anim(tile, cell, true);
			Object.Destroy(map.gameObject);
		}

		[Fact]
		public void AnimationOverridePrecedence()
		{
			Sprite[] frames = { new Sprite() }, handled = { new Sprite(), new Sprite() };
			// The lamp's handle id "glow" resolves in the table registered under "prop". While
			// loaded, those frames take precedence over the serialized ones.
			Addressables.Register("prop", AnimTable("glow", handled));
			MsTile lamp = With<MsTile>("lamp.tile", ("_animatedSprites", frames), ("_animHandle._id", "glow"));
			Assert.Equal(frames, lamp.AnimatedSprites);
			lamp.LoadAddressables();
			Assert.Equal(handled, lamp.AnimatedSprites);
			lamp.ReleaseAddressables();
			Assert.Equal(frames, lamp.AnimatedSprites);
			// Unregistering keeps this table out of later tests.
			Addressables.Register("prop", null);
			// A sprite override stops the animation; an override animation needs own frames.
			var cell = Vector3Int.zero;
			lamp.SetAnimation(cell, handled);
			lamp.SetSprite(cell, new Sprite());
			Anim(lamp, cell, false);
			MsTile bare = With<MsTile>("bare.tile");
			bare.SetAnimation(cell, handled);
			// The bare tile has no frames of its own, so the override alone yields no animation.
			Anim(bare, cell, false);
			MsTileBase.ClearAnimOverrides();
		}
	}

	public class BiomeAnimationTests
	{
		/// <summary>
		/// Builds an active object with a CharacterAnimPlayer running at 2 frames per second. The
		/// BiomeAnimPlayer on it names the biome sheet and animation id and sets flipX.
		/// </summary>
		static (GameObject, BiomeAnimPlayer, SpriteRenderer) Player(string biome, string id)
		{
			GameObject root = Root("biome anim", Vector3.zero);
			SpriteRenderer renderer = root.AddComponent<SpriteRenderer>();
			CharacterAnimPlayer anim = Set(root.AddComponent<CharacterAnimPlayer>(), ("_renderer", renderer), ("_framesPerSecond", 2f));
			BiomeAnimPlayer player = Set(root.AddComponent<BiomeAnimPlayer>(), ("_anim._biome", With<BiomeSheet>(biome)), ("_anim._id", id), ("_flipX", true), ("_player", anim));
			root.SetActive(true);
			return (root, player, renderer);
		}

		/// <summary>
		/// Reads a private instance field by reflection, to reach the table load handle.
		/// </summary>
		static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

		[Fact]
		public void BiomeAnimation()
		{
			Sprite[] frames = { new Sprite(), new Sprite(), new Sprite() };
			Assert.Equal("Jungle", With<BiomeSheet>("Jungle.biome").ToString());
			// The table is registered under the sheet name without its extension, which matches
			// the sheet's ToString.
			Addressables.Register("Jungle", AnimTable("palm", frames));
			(GameObject root, BiomeAnimPlayer player, SpriteRenderer renderer) = Player("Jungle.biome", "palm");
			Sprite Frame()
			{
				Host.Step(0.5f);
				return renderer.sprite;
			}
			// At 2 frames per second, each 0.5 s step advances one frame, wrapping to the first
			// frame after the third.
			Assert.Equal(new[] { frames[0], frames[1], frames[2], frames[0] }, new[] { Frame(), Frame(), Frame(), Frame() });
			Assert.True(renderer.flipX);
			Object.Destroy(player);
			// With the BiomeAnimPlayer destroyed, playback stops on the frame last shown, and the
			// table load handle is released.
			Assert.Same(frames[0], Frame());
			Assert.False(((AsyncOperationHandle<CharacterAnimationsTable>)Field(Field(player, "_anim"), "_tableLoadOperation")).IsValid());
			Object.Destroy(root);
			Addressables.Register("Jungle", null);
		}

		[Fact]
		public void NoneIdPlaysNothing()
		{
			// The id "None" plays nothing, even though the table has an entry of that name.
			Addressables.Register("Desert", AnimTable("None", new Sprite()));
			(GameObject root, _, SpriteRenderer renderer) = Player("Desert.biome", "None");
			Host.Step(0.5f);
			Assert.Null(renderer.sprite);
			Object.Destroy(root);
			Addressables.Register("Desert", null);
		}
	}
}
