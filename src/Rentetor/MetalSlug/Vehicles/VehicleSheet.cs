/*
 * Asset naming a vehicle. The example prints DisplayName for each vehicle spawn, and Prefix holds
 * the start of the vehicle's animation ids; both are read-only properties over serialized fields.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.Vehicles
{
	[CreateAssetMenu(fileName = "VehicleSheet", menuName = "MetalSlug/Vehicles/VehicleSheet")]
	public class VehicleSheet : RentetorScriptableObject
	{
		#region Serialized Fields

		[SerializeField]
		private string _displayName = default;

		/// <summary>
		/// Prefix of the vehicle's animation ids.
		/// </summary>
		[SerializeField]
		private string _prefix = default;

		#endregion Serialized Fields


		#region Properties

		public string DisplayName => _displayName;

		public string Prefix => _prefix;

		#endregion Properties
	}
}
