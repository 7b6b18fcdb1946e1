using Rentetor.Tools.Serialization;
using UnityEngine;

namespace Rentetor.MetalSlug.Weapons
{
	/// <summary>
	/// Shape of cells covered around a pivot cell.
	/// </summary>
	[CreateAssetMenu(fileName = "AoEPatron", menuName = "MetalSlug/Weapons/AoEPatron")]
	public class AoEPatron : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private SerializedMatrix<EPatronEntry> _patron = default;

		#endregion Serialized Fields


		#region Properties

		public Vector2Int Size => _patron.Size;

		#endregion Properties


		#region Public

		/// <summary>
		/// Cell holding the Pivot entry (the first one found, column by column); zero when there
		/// is none.
		/// </summary>
		public Vector2Int GetPivotCoordinates()
		{
			Vector2Int size = Size;
			for (int x = 0; x < size.x; x++)
			{
				for (int y = 0; y < size.y; y++)
				{
					if (_patron[x, y] == EPatronEntry.Pivot)
					{
						return new Vector2Int(x, y);
					}
				}
			}

			return default;
		}

		#endregion
	}
}
