/*
 * Extension helpers on Room: one gathers the animation prefixes a room can need, the other checks
 * whether any gameplay tile holds a given prop.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
	using Rentetor.MetalSlug.Characters;
	using Rentetor.Tools.Tilemaps;
	using System.Collections.Generic;

	public static class RoomExtensions
	{
		/// <summary>
		/// Collects enemy sheet prefixes for sheets 1 to 3, then vehicle and boss prefixes,
		/// skipping nulls and duplicates. The escort id is added only when escorts exist, and
		/// "prisoner" is always added, both without the duplicate check.
		/// </summary>
		public static void FillAnimIds(this Room room, string escortId, List<string> animIds)
		{
			using (room.PoolAllPossibleEnemies(out List<EnemySheet> enemies))
				foreach (EnemySheet enemy in enemies)
					for (int r = 1; r <= 3; r++)
					{
						CharacterSheet characterSheet = enemy.GetSheet(r);
						animIds.AddNotNullNoDuplicate(characterSheet?.Prefix);
					}
			using (room.GetAllVehicleAnimPrefixes(out List<string> vehicles))
				animIds.AddRangeNotNullNoDuplicate(vehicles);

			BossSpawn boss = room.GetBossSpawnPoint();
			animIds.AddNotNullNoDuplicate(boss?.boss?.AnimationPrefix);

			List<EscortSpawn> escorts = room.GetEscortSpawnPoints();
			if (escorts?.IsNullOrEmpty() == false)
				animIds.Add(escortId);

			animIds.Add("prisoner");
		}

		/// <summary>
		/// Tilemaps flagged ExcludeFromGameplay are ignored, and the search returns at the first
		/// matching tile.
		/// </summary>
		public static bool HasProp(this Room room, PropModuleConfig prop)
		{
			foreach (RoomTilemap tilemap in room.AllTilemaps)
				if (!tilemap.ExcludeFromGameplay)
					foreach (var tile in tilemap.Tilemap.EnumerateTiles<MsTile>())
						if (tile.HasProp(prop))
							return true;
			return false;
		}
	}
}
