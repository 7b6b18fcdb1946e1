/*
 * Empty marker component; beyond forcing a Snappable onto its object, it holds no data.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/EnemyReinforcementSpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    public class EnemyReinforcementSpawnPoint : MonoBehaviour
    {

    }
}
