/*
 * Tracks which enemy sheets are unlocked. A sheet without unlock conditions always counts as
 * unlocked; any other sheet counts only after it has been passed to Unlock, which skips nulls and
 * duplicates. Clear empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using SafeInitializeOnLoadAttribute = Rentetor.Tools.SafeInitializeOnLoadAttribute;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [SafeInitializeOnLoad]
    [CreateAssetMenu(fileName = "UnlockedEnemiesContext", menuName = "MetalSlug/LevelBuilding/UnlockedEnemiesContext")]
    public class UnlockedEnemiesContext : RentetorScriptableObject
    {
        /// <summary>
        /// List of all the enemies the player has encountered.
        /// </summary>
        [SerializeField]
        private List<EnemySheet> _unlocked;

        public void Clear()
        {
            _unlocked.Clear();
        }

        public void Unlock(EnemySheet sheet)
        {
            _unlocked.AddNotNullNoDuplicate(sheet);
        }

        /// <summary>
        /// The condition flag is checked first, so a sheet without conditions passes even if it was
        /// never added; otherwise the list is scanned linearly.
        /// </summary>
        public bool IsUnlocked(EnemySheet enemy)
        {
            if (!enemy.HasUnlockConditions)
            {
                return true;
            }

            return _unlocked.Contains(enemy);
        }

        private bool EnemiesWithConditions(EnemySheet enemy) => enemy.HasUnlockConditions;
    } 
}
