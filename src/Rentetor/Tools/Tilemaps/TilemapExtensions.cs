using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

namespace Rentetor.Tools.Tilemaps
{
	public static class TilemapExtensions
	{
		#region Class Declarations

		/// <summary>
		/// A tile and the cell it is placed at.
		/// </summary>
		public struct TilePosition<T> where T : TileBase
		{
			public T tile;
			public Vector3Int cell;
		}

		#endregion Class Declarations


		#region Public

		/// <summary>
		/// Every cell within the tilemap's bounds holding a tile of type T, with that tile.
		/// </summary>
		public static IEnumerable<TilePosition<T>> EnumerateTilePositions<T>(this Tilemap tilemap) where T : TileBase
		{
			foreach (Vector3Int cell in tilemap.cellBounds.allPositionsWithin)
			{
				T tile = tilemap.GetTile<T>(cell);
				if (tile != null)
				{
					yield return new TilePosition<T> { tile = tile, cell = cell };
				}
			}
		}

		/// <summary>
		/// The tile of type T of every such cell, so a tile placed several times comes several
		/// times.
		/// </summary>
		public static IEnumerable<T> EnumerateTiles<T>(this Tilemap tilemap) where T : TileBase
		{
			foreach (TilePosition<T> tilePosition in tilemap.EnumerateTilePositions<T>())
			{
				yield return tilePosition.tile;
			}
		}

		/// <summary>
		/// The world position drawn for a tilemap at that elevation: 0.25 world units up per level.
		/// </summary>
		public static Vector3 GetElevatedPosition(this Tilemap tilemap, Vector3 position, int elevation)
		{
			return position + 0.25f * elevation * Vector3.up;
		}

		#endregion
	}
}
