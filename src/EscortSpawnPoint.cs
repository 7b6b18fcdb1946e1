/*
 * Escort marker whose Convert returns a new EscortSpawn holding its current world position and its
 * Snappable's oddElevation flag.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/EscortSpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    public class EscortSpawnPoint : MonoBehaviour
    {
        public EscortSpawn Convert() => new EscortSpawn { position = transform.position, isOdd = GetComponent<Snappable>().oddElevation };
    }
}
