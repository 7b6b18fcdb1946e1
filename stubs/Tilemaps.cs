// Stand-in for Unity's UnityEngine.Tilemaps module (the engine is not rebuilt here).
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
	/// <summary>The tilemap a tile is asked about (Unity passes it to GetTileData).</summary>
	public class ITilemap
	{
		internal Tilemap tilemap;
	}

	public struct TileData
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; }
	}

	public struct TileAnimationData
	{
		public Sprite[] animatedSprites { get; set; }
		public float animationSpeed { get; set; }
		public float animationStartTime { get; set; }
	}

	public abstract class TileBase : ScriptableObject
	{
		public virtual void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData) { }

		public virtual bool GetTileAnimationData(Vector3Int position, ITilemap tilemap, ref TileAnimationData tileAnimationData) => false;
	}

	public class Tile : TileBase
	{
		[SerializeField] private Sprite _sprite;
		[SerializeField] private Color _color = Color.white;

		public Sprite sprite { get => _sprite; set => _sprite = value; }
		public Color color { get => _color; set => _color = value; }

		public override void GetTileData(Vector3Int position, ITilemap tilemap, ref TileData tileData)
		{
			tileData.sprite = _sprite;
			tileData.color = _color;
		}
	}

	public class TilemapRenderer : Renderer { }

	/// <summary>Tiles by cell on a rectangular grid (cell size from a parent Grid, or 1), placed at this transform.</summary>
	public class Tilemap : GridLayout
	{
		public readonly struct SyncTile
		{
			internal SyncTile(Vector3Int position, TileBase tile)
			{
				this.position = position;
				this.tile = tile;
			}

			public Vector3Int position { get; }
			public TileBase tile { get; }
		}

		/// <summary>Raised by SetTile for every tilemap.</summary>
		public static event Action<Tilemap, SyncTile[]> tilemapTileChanged;

		private readonly Dictionary<Vector3Int, TileBase> _tiles = new Dictionary<Vector3Int, TileBase>();
		/// <summary>The sprite each tile gave for its cell when last refreshed.</summary>
		private readonly Dictionary<Vector3Int, Sprite> _sprites = new Dictionary<Vector3Int, Sprite>();
		[SerializeField] private BoundsInt _bounds;
		[SerializeField] private Color _color = Color.white;

		public Color color { get => _color; set => _color = value; }

		/// <summary>Grows with SetTile (from the origin on), never shrinks except through CompressBounds.</summary>
		public BoundsInt cellBounds => _bounds;

		internal override Vector3 CellSize()
		{
			Grid grid = GetComponentInParent<Grid>();
			return grid != null ? grid.cellSize : Vector3.one;
		}

		public TileBase GetTile(Vector3Int position) => _tiles.TryGetValue(position, out TileBase tile) ? tile : null;

		public T GetTile<T>(Vector3Int position) where T : TileBase => GetTile(position) as T;

		public Sprite GetSprite(Vector3Int position) => _sprites.TryGetValue(position, out Sprite sprite) ? sprite : null;

		/// <summary>A null tile clears the cell.</summary>
		public void SetTile(Vector3Int position, TileBase tile)
		{
			if (tile == null)
			{
				_tiles.Remove(position);
				_sprites.Remove(position);
			}
			else
			{
				_tiles[position] = tile;
				_bounds.SetMinMax(Vector3Int.Min(_bounds.min, position), Vector3Int.Max(_bounds.max, position + Vector3Int.one));
				RefreshTile(position);
			}
			tilemapTileChanged?.Invoke(this, new[] { new SyncTile(position, tile) });
		}

		/// <summary>Distinct tiles in use, written into the array up to its length; returns how many were written.</summary>
		public int GetUsedTilesNonAlloc(TileBase[] usedTiles)
		{
			var seen = new HashSet<TileBase>();
			int count = 0;
			foreach (TileBase tile in _tiles.Values)
				if (count < usedTiles.Length && seen.Add(tile))
					usedTiles[count++] = tile;
			return count;
		}

		/// <summary>Shrinks the bounds to the cells in use (empty: size 0 at the origin).</summary>
		public void CompressBounds()
		{
			if (_tiles.Count == 0)
			{
				_bounds = new BoundsInt(Vector3Int.zero, Vector3Int.zero);
				return;
			}
			Vector3Int min = Vector3Int.one * int.MaxValue, max = Vector3Int.one * int.MinValue;
			foreach (Vector3Int cell in _tiles.Keys)
			{
				min = Vector3Int.Min(min, cell);
				max = Vector3Int.Max(max, cell + Vector3Int.one);
			}
			_bounds.SetMinMax(min, max);
		}

		/// <summary>Unity applies a new origin and size here; this stand-in has no separate origin/size, its bounds already hold every tile.</summary>
		public void ResizeBounds() { }

		public void RefreshAllTiles()
		{
			foreach (Vector3Int cell in new List<Vector3Int>(_tiles.Keys))
				RefreshTile(cell);
		}

		private void RefreshTile(Vector3Int cell)
		{
			var data = new TileData { color = Color.white };
			_tiles[cell].GetTileData(cell, new ITilemap { tilemap = this }, ref data);
			_sprites[cell] = data.sprite;
		}

		internal override void CopyExtra(Component source)
		{
			var tilemap = (Tilemap)source;
			foreach (KeyValuePair<Vector3Int, TileBase> pair in tilemap._tiles)
				_tiles[pair.Key] = pair.Value;
			foreach (KeyValuePair<Vector3Int, Sprite> pair in tilemap._sprites)
				_sprites[pair.Key] = pair.Value;
		}
	}
}
