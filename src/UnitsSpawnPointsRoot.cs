/*
 * Empty marker component with no data and no required components.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/UnitsSpawnPointsRoot")]
    public class UnitsSpawnPointsRoot : MonoBehaviour
    {

    }
}
