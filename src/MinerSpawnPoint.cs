/*
 * Miner marker whose Convert returns a new MinerSpawn holding its current world position and its
 * Snappable's oddElevation flag.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/MinerSpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    public class MinerSpawnPoint : MonoBehaviour
    {
        public MinerSpawn Convert() => new MinerSpawn { position = transform.position, isOdd = GetComponent<Snappable>().oddElevation };
    }
}
