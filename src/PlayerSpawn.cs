/*
 * Plain data for the player placement; overridenDirection stays NONE unless PlayerSpawnPoint sets
 * one.
 */
using Rentetor.MetalSlug.Pathfinding;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    public class PlayerSpawn
    {
        public Vector3 position;
        public bool isOdd;
        public EDirection overridenDirection = EDirection.NONE;
    }
}
