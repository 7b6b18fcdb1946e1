/*
 * Plain data for one miner placement, filled by MinerSpawnPoint.Convert.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class MinerSpawn
    {
        public Vector3 position;
        public bool isOdd;
    }
}
