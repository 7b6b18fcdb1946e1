// Stand-in for Unity's renderers, grids, sprites, textures, LazyLoadReference and UnityEngine.UI.Image (the engine is not rebuilt here).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[field: SerializeField] public int sortingOrder { get; set; }
		[field: SerializeField] public string sortingLayerName { get; set; } = "Default";
	}

	public class SpriteRenderer : Renderer
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public Color color { get; set; } = Color.white;
		[field: SerializeField] public bool flipX { get; set; }
	}

	/// <summary>Rectangular grid placed at its transform's position: cell (x, y, z) starts at position + cell * cellSize.</summary>
	public class GridLayout : Behaviour
	{
		public Vector3 cellSize => CellSize();

		internal virtual Vector3 CellSize() => Vector3.one;

		public Vector3 CellToWorld(Vector3Int cell)
		{
			Vector3 size = cellSize;
			return transform.position + new Vector3(cell.x * size.x, cell.y * size.y, cell.z * size.z);
		}

		public Vector3Int WorldToCell(Vector3 world)
		{
			Vector3 local = world - transform.position, size = cellSize;
			return new Vector3Int(Mathf.FloorToInt(local.x / size.x), Mathf.FloorToInt(local.y / size.y), Mathf.FloorToInt(local.z / size.z));
		}

		/// <summary>Cell corner plus half a cell in x and y.</summary>
		public Vector3 GetCellCenterWorld(Vector3Int cell)
		{
			Vector3 size = cellSize;
			return CellToWorld(cell) + new Vector3(size.x / 2, size.y / 2, 0);
		}
	}

	public class Grid : GridLayout
	{
		[SerializeField] private Vector3 _cellSize = Vector3.one;

		public new Vector3 cellSize { get => _cellSize; set => _cellSize = value; }

		internal override Vector3 CellSize() => _cellSize;
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; }
		public int height { get; }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		/// <summary>The part of the texture and the pivot are not kept: nothing is drawn here.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	/// <summary>Reference to an asset loaded on first use; here it simply holds the asset.</summary>
	[Serializable]
	public struct LazyLoadReference<T> where T : Object
	{
		[SerializeField] private T _asset;

		public T asset { get => _asset; set => _asset = value; }

		public static implicit operator LazyLoadReference<T>(T asset) => new LazyLoadReference<T> { _asset = asset };
	}
}

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		[field: SerializeField] public Sprite sprite { get; set; }
		[field: SerializeField] public Color color { get; set; } = Color.white;
	}
}
