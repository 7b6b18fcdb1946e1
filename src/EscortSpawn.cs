/*
 * Plain data for one escort placement, filled by EscortSpawnPoint.Convert.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class EscortSpawn
    {
        public Vector3 position;
        public bool isOdd;
    }
}
