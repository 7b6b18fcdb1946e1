/*
 * Plain data for one cannon placement, filled by AeshiNeroCannonPoint.Convert.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class CannonSpawn
    {
        public Vector3 position;
        public bool isOdd;
        public Pathfinding.EDirection direction;
    }
}
