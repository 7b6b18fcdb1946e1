/*
 * Maps the current number of living enemies to a reinforcement count through range tables. The
 * fixed table is used unless random mode is on and random entries exist. In either table the first
 * entry whose enemiesAlive range contains the count wins, and no match gives zero.
 */
using System;
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class EnemyReinforcementsConfigNumbers : RentetorScriptableObject
    {
        [SerializeField]
        private bool _randomSpawnCount;
        [SerializeField]
        private List<Entry> _entries;
        [SerializeField]
        private List<RandomEntry> _randomEntries;

        public int GetReinforcementsSpawnCount(int enemiesAlive)
        {
            // Random mode with an empty random list falls back to the fixed table. For example,
            // with entries [0,2]→5 and [3,6]→2, four living enemies give 2.
            if (!_randomSpawnCount || _randomEntries.IsNullOrEmpty())
            {
                foreach (Entry entry in _entries)
                {
                    bool validRange = entry.enemiesAlive.IsInRange(enemiesAlive);
                    if (validRange)
                    {
                        return entry.spawnCount;
                    }
                }
            }

            else if (_randomSpawnCount)
            {
                foreach (RandomEntry entry in _randomEntries)
                {
                    bool validRange = entry.enemiesAlive.IsInRange(enemiesAlive);
                    if (validRange)
                    {
                        return RandomHelper.RandomRange(entry.randomSpawnCount, true);
                    }
                }
            }

            return 0;
        }

        #pragma warning disable CS0414
        #pragma warning disable 649

        [Serializable]
        private class Entry
        {
            /// <summary>
            /// x and y are the range bounds that IsInRange checks against the number of living
            /// enemies.
            /// </summary>
            public Vector2Int enemiesAlive;
            public int spawnCount = 5;
        }

        [Serializable]
        private class RandomEntry
        {
            public Vector2Int enemiesAlive;
            public Vector2Int randomSpawnCount;
        }
    } 
}
