/*
 * Serializable matrix of tile patron entries, plus the helpers for drawing it as a grid of cells.
 * DrawMatrixCell passes MatrixUtility.DrawCell three static callbacks: Switch gives the next entry
 * in the cycle, GetColor gives the cell tint, and GetLabel gives the cell letter.
 */
using System;
using Rentetor.MetalSlug.Weapons;
using Rentetor.Tools;
using Rentetor.Tools.Serialization;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [Serializable]
    public class TilePatronEntryMatrix : SerializedMatrix<ETilePatronEntry>
    {
        public TilePatronEntryMatrix(ETilePatronEntry[,] matrix) : base(matrix)
        {
        }

        /// <summary>
        /// Cycles Empty → Tile → Covered → Pivot → Empty; any other value also goes back to Empty.
        /// </summary>
        private static ETilePatronEntry Switch(ETilePatronEntry entry)
        {
            switch (entry)
            {
                case ETilePatronEntry.Empty: return ETilePatronEntry.Tile;
                case ETilePatronEntry.Tile: return ETilePatronEntry.Covered;
                case ETilePatronEntry.Covered: return ETilePatronEntry.Pivot;
                default: return ETilePatronEntry.Empty;
            }
        }

        private static Color GetColor(ETilePatronEntry entry)
        {
            switch (entry)
            {
                case ETilePatronEntry.Empty: return Color.white;
                case ETilePatronEntry.Tile: return Color.yellow;
                // Covered cells are drawn half transparent, so whatever lies behind them still
                // shows.
                case ETilePatronEntry.Covered: return Color.blue.SetAlpha(0.5f);
                case ETilePatronEntry.Pivot: return Color.red;
                default: return default;
            }
        }

        /// <summary>
        /// Empty cells get no label and show only their white tint.
        /// </summary>
        private static string GetLabel(ETilePatronEntry entry)
        {
            switch (entry)
            {
                case ETilePatronEntry.Tile: return "T";
                case ETilePatronEntry.Covered: return "C";
                case ETilePatronEntry.Pivot: return "P";
                default: return null;
            }
        }

        /// <summary>
        /// Returns whatever DrawCell gives back, which becomes the cell's new value.
        /// </summary>
        private static ETilePatronEntry DrawMatrixCell(Rect rect, ETilePatronEntry entry)
        {
            entry = MatrixUtility.DrawCell(rect, entry, Switch, GetColor, GetLabel);
            return entry;
        }
    }
}
