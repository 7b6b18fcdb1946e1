/*
 * Resolves a requested enemy to one that is unlocked. If the request itself is unlocked, it is
 * returned as is. Otherwise the table builds a chain of substitutes for the given biome by looking
 * up each link's own fallback in turn, and it returns the first unlocked sheet in that chain.
 * GetFallbackChain hands back a pooled list together with a disposable handle that the caller must
 * dispose. When no link is unlocked the result is null.
 */
using System.Collections.Generic;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [CreateAssetMenu(fileName = "EnemyFallbackTable", menuName = "MetalSlug/LevelBuilding/EnemyFallbackTable")]
    public class EnemyFallbackTable : RentetorScriptableObject
    {
        [SerializeField]
        private UnlockedEnemiesContext _unlockContext;
        [SerializeField]
        private List<Fallback> _entries;

        /// <summary>
        /// Returns false with a null enemy when neither the request nor any sheet in its chain is
        /// unlocked.
        /// </summary>
        public bool TryGetEnemy(EnemySheet request, EBiome biome, out EnemySheet enemy)
        {
            enemy = GetEnemy(request, biome);
            return enemy.IsNotNull();
        }

        public EnemySheet GetEnemy(EnemySheet request, EBiome biome)
        {
            if (_unlockContext.IsUnlocked(request))
            {
                return request;
            }

            // The handle is disposed when the block exits, including on the early return inside
            // the loop, so the fallbacks list must not be used after it.
            using (GetFallbackChain(request, biome, out var fallbacks))
            {
                foreach (EnemySheet fb in fallbacks)
                {
                    if (_unlockContext.IsUnlocked(fb))
                    {
                        return fb;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The chain follows the fallbacks one after another but leaves out the request itself. For
        /// example, if A falls back to B in this biome and B falls back to C, the list is [B, C].
        /// </summary>
        public PoolableList<EnemySheet> GetFallbackChain(EnemySheet enemy, EBiome biome, out List<EnemySheet> fallbacks)
        {
            var poolable = PoolableList<EnemySheet>.Pool(out fallbacks);

            EnemySheet request = enemy;
            while (TryGetFallback(request, biome, out var fb))
            {
                fallbacks.Add(fb);
                request = fb;
            }

            return poolable;
        }

        /// <summary>
        /// Only the first entry whose enemy matches is examined. A biome that is not handled in the
        /// switch leaves fallback null, so the chain ends there.
        /// </summary>
        private bool TryGetFallback(EnemySheet request, EBiome biome, out EnemySheet fallback)
        {
            fallback = null;

            foreach (Fallback entry in _entries)
            {
                if (entry.enemy != request)
                {
                    continue;
                }

                switch (biome)
                {
                    case EBiome.DesertTown:
                        fallback = entry.desertTown;
                        break;
                    case EBiome.DesertRuins:
                        fallback = entry.desertRuins;
                        break;
                    case EBiome.Jungle:
                        fallback = entry.jungle;
                        break;
                    case EBiome.City:
                        fallback = entry.city;
                        break;
                }

                // The loop stops at the first matching entry even when that entry's substitute for
                // this biome is null, so later entries for the same enemy are ignored.
                break;
            }

            return fallback.IsNotNull();
        }

        /// <summary>
        /// One row of the table: the requested enemy and its substitute for each biome. A null
        /// substitute ends the chain in that biome.
        /// </summary>
        [System.Serializable]
        public class Fallback
        {
            public EnemySheet enemy;
            public EnemySheet desertTown;
            public EnemySheet desertRuins;
            public EnemySheet jungle;
            public EnemySheet city;

            private IEnumerable<EnemySheet> AllSheets() => null;
        }
    }
}
