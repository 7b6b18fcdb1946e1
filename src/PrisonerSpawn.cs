/*
 * Plain data for one prisoner placement, filled by PrisonerSpawnPoint.Convert.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class PrisonerSpawn
    {
        public Vector3 position;
        public bool isOdd;
        public PrisonerSheet sheet;
    }
}
