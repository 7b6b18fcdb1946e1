/*
 * Vehicle marker that also runs in edit mode, so enabling it or calling Set renames the GameObject
 * to the vehicle's DisplayName, or "None" when unset. Convert copies its state into a new
 * VehicleSpawn.
 */
using Rentetor.MetalSlug.Vehicles;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
    [AddComponentMenu("MetalSlug/LevelBuilding/VehicleSpawnPoint")]
    [RequireComponent(typeof(Snappable))]
    [ExecuteInEditMode]
    public class VehicleSpawnPoint : MonoBehaviour
    {
        [SerializeField] VehicleSheet _vehicle;
        /// <summary>
        /// Percentage: Convert divides by 100, so 75 becomes 0.75 and the default 100 becomes 1.
        /// </summary>
        public int armorRatio = 100;

        public VehicleSheet Vehicle => _vehicle;

        void OnEnable()
        {
            OnTypeChanged();
        }

        public void Set(VehicleSheet vehicle)
        {
            _vehicle = vehicle;
            OnTypeChanged();
        }

        public bool Contains(VehicleSheet vehicle) => _vehicle == vehicle;

        public VehicleSpawn Convert() => new VehicleSpawn
        {
            position = transform.position,
            vehicle = _vehicle,
            isOdd = GetComponent<Snappable>().oddElevation,
            armorRatio = armorRatio / 100f,
        };

        void OnTypeChanged()
        {
            gameObject.name = _vehicle != null ? _vehicle.DisplayName : "None";
        }
    }
}
