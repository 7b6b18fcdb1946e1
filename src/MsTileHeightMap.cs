/*
 * Stores a per-cell integer elevation grid as a scriptable object wrapping a serialized int
 * matrix. MsTile reads heights through GetHeight and compares Area with its own footprint before
 * using the grid.
 */
using Rentetor.Tools.Serialization;
using System;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    internal class MsTileHeightMap : RentetorScriptableObject
    {
        [Serializable]
        internal class ElevationMatrix : SerializedMatrix<int>
        {
            public ElevationMatrix(int[,] matrix)
                : base(matrix)
            {
            }

            /// <summary>
            /// Re-exposes the base Matrix with new, with get and set both passing straight through.
            /// </summary>
            public new int[,] Matrix
            {
                get => base.Matrix;
                set => base.Matrix = value;
            }
        }

        [SerializeField]
        [UnityEngine.Serialization.FormerlySerializedAs("_elevationMatrix")]
        ElevationMatrix _elevation;

        internal int Area => _elevation.GetArea();

        internal void SetDimensions(int x, int y) => _elevation.Size = new Vector2Int(x, y);
        internal int GetHeight(int x, int y) => _elevation[x, y];
    }
}
