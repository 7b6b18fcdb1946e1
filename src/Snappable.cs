/*
 * Holds only the oddElevation flag that the spawn markers copy as isOdd.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/Snappable")]
    public class Snappable : MonoBehaviour
    {
        public bool oddElevation;
    }
}
