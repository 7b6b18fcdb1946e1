/*
 * Looks up prisoner sheets by id, tests whether a sheet is in the list, and tells whether a sheet
 * is the single one marked as POW, compared by reference.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [CreateAssetMenu(fileName = "PrisonerSheetsTable", menuName = "MetalSlug/LevelBuilding/PrisonerSheetsTable")]
    public class PrisonerSheetsTable : RentetorScriptableObject
    {
        [SerializeField]
        private PrisonerSheet _pow;

        [SerializeField]
        private List<PrisonerSheet> _sheets;

        /// <summary>
        /// Linear scan that returns the first non-null sheet whose asset name equals id, or null
        /// when no sheet matches.
        /// </summary>
        public PrisonerSheet GetSheet(string id)
        {
            foreach (var sheet in _sheets)
            {
                if (sheet != null && sheet.UniqueId == id)
                {
                    return sheet;
                }
            }

            return null;
        }

        public bool Contains(PrisonerSheet sheet) => _sheets.Contains(sheet);

        public bool IsPOW(PrisonerSheet sheet) => sheet == _pow;
    } 
}
