/*
 * Prisoner marker holding a PrisonerSheet; Convert copies the sheet, world position and Snappable
 * flag into a new PrisonerSpawn.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/PrisonerSpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    public class PrisonerSpawnPoint : MonoBehaviour
    {
        [SerializeField] PrisonerSheet _sheet;

        public PrisonerSpawn Convert() => new PrisonerSpawn
        {
            position = transform.position,
            isOdd = GetComponent<Snappable>().oddElevation,
            sheet = _sheet
        };

        public bool Is(PrisonerSheet sheet) => sheet == _sheet;

        /// <summary>
        /// Besides storing the sheet, renames the GameObject to the sheet's string form.
        /// </summary>
        public void Set(PrisonerSheet sheet)
        {
            _sheet = sheet;
            name = sheet.ToString();
        }
    }
}
