/*
 * Holds a room's enemy list and its completion rules. The rules come from a shared
 * RoomProfileConfig asset when one is assigned, and from the inline RoomProfile otherwise. Callers
 * test MatchCompletionCount, collect enemies into their own lists and ask for reinforcements,
 * which only the shared asset supplies.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/RoomProfileRoot")]
    public class RoomProfileRoot : MonoBehaviour
    {
        [SerializeField] List<EnemySheet> _enemies;
        [SerializeField] RoomProfileConfig _sharedProfile;
        [SerializeField] RoomProfile _profile;

        public int EnemiesCount => _enemies.SafeCount();
        public RoomProfileConfig Profile => _sharedProfile;

        public bool MatchCompletionCount(int completionCount)
        {
            if (HasSharedProfile)
                return _sharedProfile.MatchCompletionCount(completionCount);

            return _profile.MatchCompletionCount(completionCount);
        }

        bool HasSharedProfile => _sharedProfile.IsNotNull();

        public bool HasExtraCondition => HasSharedProfile && _sharedProfile.HasCondition;

        /// <summary>
        /// Both fill methods append to the caller's list without clearing it; this one keeps nulls
        /// and repeats, unlike FillEnemiesDistinct.
        /// </summary>
        public void FillEnemies(List<EnemySheet> enemies)
        {
            enemies.AddRange(_enemies);
        }

        public void FillEnemiesDistinct(List<EnemySheet> enemies)
        {
            enemies.AddRangeNotNullNoDuplicate(_enemies);
        }

        /// <summary>
        /// Fails with a null config when no shared profile is set or it rejects
        /// seeds.completionCount; the inline profile is never consulted here.
        /// </summary>
        public bool TryGetReinforcementsConfig(RoomSeedsConfig seeds, out EnemyReinforcementsConfig config)
        {
            if (_sharedProfile.IsNotNull() && _sharedProfile.MatchCompletionCount(seeds.completionCount))
            {
                config = _sharedProfile.ReinforcementsConfig;
                return true;
            }
            
            config = null;
            return false;
        }

        static IEnumerable<EnemySheet> GetEnemySheets()
        {
            return null;
        }
    }
}
