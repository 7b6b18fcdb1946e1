/*
 * Exit-zone marker exposing a direction, NONE by default, and isOdd, which rereads its Snappable
 * on every access.
 */
using UnityEngine;
using Rentetor.MetalSlug.Pathfinding;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/ExitZoneNode")]
    [RequireComponent(typeof(Snappable))]
    public class ExitZoneNode : MonoBehaviour
    {
        public bool isOdd => GetComponent<Snappable>().oddElevation;

        public EDirection direction = EDirection.NONE;
    }
}
