/*
 * Anchor marker that can point several ways at once. The gizmo pass tries all four directions and
 * draws a magenta one-cell line for each one the direction field reports.
 */
using UnityEngine;
using Sirenix.Utilities;
using Rentetor.MetalSlug.Pathfinding;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/AnchorPoint")]
    [RequireComponent(typeof(Snappable))]
    public class AnchorPoint : MonoBehaviour
    {
        public bool isOdd => GetComponent<Snappable>().oddElevation;

        public EFlagDirection direction;

        Grid _grid;

        Grid Grid { get { if (_grid.SafeIsUnityNull()) _grid = FindObjectOfType<Grid>(); return _grid; } }

        void OnDrawGizmos()
        {
            TryDrawArrow(EDirection.UP);
            TryDrawArrow(EDirection.RIGHT);
            TryDrawArrow(EDirection.DOWN);
            TryDrawArrow(EDirection.LEFT);
        }

        void TryDrawArrow(EDirection dir)
        {
            if (!HasDirection(dir))
                return;

            var offset = TilemapGraphComputer.GetCoordinatesOffset(dir);
            // Subtracting the world point of cell (0,0,0) leaves only the one-step vector. On a
            // rectangular grid at (5,0,0) with unit cells, offset (1,0,0) maps to (6,0,0), and 6
            // minus 5 gives (1,0,0).
            var arrow = Grid.CellToWorld(offset) - Grid.CellToWorld(default);
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(transform.position, transform.position + arrow);
        }

        public bool HasDirection(EDirection dir) => direction.HasDirection(dir);
    }
}
