/*
 * Player marker whose Convert returns a new PlayerSpawn with its world position, its Snappable's
 * oddElevation flag and its direction. The direction stays NONE unless it is set in the inspector
 * or by code.
 */
using Rentetor.MetalSlug.Pathfinding;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/PlayerSpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    public class PlayerSpawnPoint : MonoBehaviour
    {
        public EDirection direction = EDirection.NONE;

        public PlayerSpawn Convert() => new PlayerSpawn
        {
            position = transform.position,
            isOdd = GetComponent<Snappable>().oddElevation,
            overridenDirection = direction
        };
    }
}
