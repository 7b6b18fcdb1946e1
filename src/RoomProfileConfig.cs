/*
 * Bundles a room's completion range, an optional extra condition, a difficulty and a
 * reinforcements config, and decides whether the room fits a completion count.
 */
using Rentetor.MetalSlug.Difficulty;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class RoomProfileConfig : RentetorScriptableObject
    {
        [SerializeField]
        private RoomProfile _profile;

        [Header("Extra Condition")]
        [SerializeField] 
        private RoomProfileCondition _condition;

        [Header("Difficulty")]
        [SerializeField] 
        private RoomProfileDifficulty _difficulty;

        [Header("Reinforcements")]
        [SerializeField]
        private EnemyReinforcementsConfig _reinforcements;

        public bool HasCondition => _condition.IsNotNull();

        public EnemyReinforcementsConfig ReinforcementsConfig => _reinforcements;

        public RoomProfileDifficulty Difficulty => _difficulty;

        /// <summary>
        /// When an extra condition is assigned it replaces the completion range entirely:
        /// completionCount is ignored and only the condition's result counts.
        /// </summary>
        public bool MatchCompletionCount(int completionCount)
        {
            if (HasCondition)
            {
                return _condition.IsValid();
            }

            return _profile.MatchCompletionCount(completionCount);
        }
    }
}
