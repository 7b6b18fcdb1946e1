/*
 * Decides how many reinforcement enemies to spawn and which sheets they use. GetSpawnCount picks
 * the easy numbers when the run's difficulty is the configured easy setting, and the normal
 * numbers otherwise. FillSpawns then draws that many sheets from the sheet table. Both calls yield
 * nothing when spawning is prevented or the sheet table is missing.
 */
using System;
using System.Collections.Generic;
using Rentetor.MetalSlug.Difficulty;
using Rentetor.Tools;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [Serializable]
    public class EnemyReinforcementsConfig
    {
        public bool HasCloseReinfrocements => _closeReinforcements;

        [SerializeField]
        private DifficultySettingReference _runDifficulty;
        [SerializeField]
        private DifficultySetting _easyDifficulty;
        [SerializeField]
        private bool _preventSpawn;
        [SerializeField]
        private EnemyReinforcementsConfigNumbers _easyNumbers;
        [SerializeField]
        private EnemyReinforcementsConfigNumbers _numbers;
        [SerializeField]
        private EnemyReinforcementsConfigSheets _sheets;
        [SerializeField]
        private bool _closeReinforcements;

        [SerializeField]
        [Header("Close reinforcements config")]
        private CloseReinforcementNumbers _closeReinforcementsConfig;

        /// <summary>
        /// Also returns zero when the normal numbers are missing, even if easy numbers are set. The
        /// easy numbers apply only when all three easy-related references are assigned and the run
        /// difficulty object is the same object as the easy one.
        /// </summary>
        public int GetSpawnCount(int enemiesAlive)
        {
            if (_preventSpawn || _numbers.IsNull() || _sheets.IsNull())
            {
                return 0;
            }

            if (_easyNumbers.IsNotNull() && _runDifficulty.IsNotNull() && _easyDifficulty.IsNotNull()
                && _runDifficulty.Object == _easyDifficulty)
            {
                return _easyNumbers.GetReinforcementsSpawnCount(enemiesAlive);
            }

            return _numbers.GetReinforcementsSpawnCount(enemiesAlive);
        }

        /// <summary>
        /// Appends to toFill without clearing it. A zero count returns early, and a negative count
        /// adds nothing because the sheet loop never runs.
        /// </summary>
        public void FillSpawns(int spawnCount, List<EnemySheet> toFill)
        {
            if (_preventSpawn || spawnCount == 0 || _sheets.IsNull())
            {
                return;
            }

            _sheets.FillSpawns(spawnCount, toFill);
        }

        public int GetCloseReinforcementsMinDistance() => _closeReinforcementsConfig.minDistance;
        public int GetCloseReinforcementsMaxDistance() => _closeReinforcementsConfig.maxDistance;
        public int GetCloseReinforcementsAmount() => _closeReinforcementsConfig.closeReinforcementsAmount;

        [Serializable]
        private class CloseReinforcementNumbers
        {
            public int minDistance = 1;
            public int maxDistance = 5;
            public int closeReinforcementsAmount = 2;
        }
    }
}
