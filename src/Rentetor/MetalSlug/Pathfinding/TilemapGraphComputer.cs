using UnityEngine;

namespace Rentetor.MetalSlug.Pathfinding
{
	public static class TilemapGraphComputer
	{
		/// <summary>
		/// Offset of the neighbouring cell in that direction; zero for Center and None.
		/// </summary>
		public static Vector3Int GetCoordinatesOffset(EDirection direction)
		{
			switch (direction)
			{
				case EDirection.UP: return new Vector3Int(0, 1, 0);
				case EDirection.RIGHT: return new Vector3Int(1, 0, 0);
				case EDirection.DOWN: return new Vector3Int(0, -1, 0);
				case EDirection.LEFT: return new Vector3Int(-1, 0, 0);
				default: return Vector3Int.zero;
			}
		}
	}
}
