/*
 * Fills a list with enemy sheets chosen by a weighted random draw over the configured entries.
 * Each requested spawn is an independent draw, so the same sheet can appear more than once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class EnemyReinforcementsConfigSheets : RentetorScriptableObject
    {
        [SerializeField]
        private List<Entry> _entries;

        private static Func<Entry, float> _getWeightFunc;
        /// <summary>
        /// Caches the method-group delegate in a static field so that each draw does not allocate a
        /// new Func.
        /// </summary>
        private static Func<Entry, float> GetWeightFunc => _getWeightFunc ??= GetWeight;

        public void FillSpawns(int spawnCount, List<EnemySheet> toFill)
        {
            for (int i = 0; i < spawnCount; i++)
            {
                Entry entry = _entries.Random(GetWeightFunc);
                toFill.Add(entry.enemy);
            }
        }

        private static float GetWeight(Entry entry) => entry.weight;

        #pragma warning disable CS0414
        #pragma warning disable 649

        [Serializable]
        private class Entry
        {
            public EnemySheet enemy;
            public float weight = 5;
        }
    } 
}
