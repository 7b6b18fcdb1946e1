/*
 * Marker carrying only a string id, unchecked for emptiness or uniqueness.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/InteractionPoint")]
    [RequireComponent(typeof(Snappable))]
    public class InteractionPoint : MonoBehaviour
    {
        public string id;
    }
}
