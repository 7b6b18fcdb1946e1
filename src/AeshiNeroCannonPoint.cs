/*
 * Cannon marker: in the editor it draws a magenta line one grid cell long in its direction,
 * skipped when that is NONE. Convert copies its world position, Snappable flag and direction into
 * a new CannonSpawn.
 */
using UnityEngine;
using Sirenix.Utilities;
using Rentetor.MetalSlug.Pathfinding;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/AeshiNeroCannonPoint")]
    [RequireComponent(typeof(Snappable))]
    public class AeshiNeroCannonPoint : MonoBehaviour
    {
        [SerializeField] EDirection _direction = EDirection.NONE;

        Grid _grid;

        /// <summary>
        /// Finds the scene's Grid on first use, and again whenever the cached one has been
        /// destroyed.
        /// </summary>
        Grid Grid { get { if (_grid.SafeIsUnityNull()) _grid = FindObjectOfType<Grid>(); return _grid; } }

        public EDirection Direction { get => _direction; set => _direction = value; }

        void OnDrawGizmos()
        {
            if (_direction == EDirection.NONE)
                return;

            var offset = TilemapGraphComputer.GetCoordinatesOffset(_direction);
            var arrow = Grid.CellToWorld(offset) - Grid.CellToWorld(default);
            Gizmos.color = Color.magenta;
            Gizmos.DrawLine(transform.position, transform.position + arrow);
        }

        public CannonSpawn Convert() => new CannonSpawn { position = transform.position, isOdd = GetComponent<Snappable>().oddElevation, direction = _direction };
    }
}
