/*
 * Data for one vehicle placement; armorRatio is a fraction, defaulting to 1, that
 * VehicleSpawnPoint.Convert derives from a percentage.
 */
using Rentetor.MetalSlug.Vehicles;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class VehicleSpawn
    {
        public Vector3 position;
        public VehicleSheet vehicle;
        public float armorRatio = 1f;
        public bool isOdd;

        public override string ToString()
        {
            return $"{vehicle?.name} at {position}";
        }
    }
}
