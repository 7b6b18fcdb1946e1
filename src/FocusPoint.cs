/*
 * Reads its Snappable on each access; when none is found, SnapActive and OddElevation both fall
 * back to false.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/FocusPoint")]
    [RequireComponent(typeof(Snappable))]
    public class FocusPoint : MonoBehaviour
    {
        public bool SnapActive => GetComponent<Snappable>()?.enabled ?? false;

        public bool OddElevation => GetComponent<Snappable>()?.oddElevation ?? false;
    }
}
