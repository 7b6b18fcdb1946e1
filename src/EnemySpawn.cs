/*
 * Poolable data for one enemy placement, filled by EnemySpawnPoint.PoolConvert.
 */
using System.Collections.Generic;
using Rentetor.MetalSlug.Pathfinding;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class EnemySpawn : IPoolable
    {
        public Vector3 position;
        public List<EEnemySpawnPointTag> tags = new List<EEnemySpawnPointTag>(10);
        public EnemySheet enemySheet;
        public bool isOdd;
        public EDirection overridenDirection = EDirection.NONE;

        public override string ToString()
        {
            return $"{enemySheet?.name} at {position} ({tags.ConcatToString("+")}";
        }

        public void Prepare() { }

        /// <summary>
        /// Returns every field to its initial value so a reused instance starts clean; Clear keeps
        /// the list's storage instead of allocating a new one.
        /// </summary>
        public void ResetElement()
        {
            position = default;
            tags.Clear();
            enemySheet = null;
            isOdd = false;
            overridenDirection = EDirection.NONE;
        }
    }
}
