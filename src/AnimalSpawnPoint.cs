/*
 * Tags a scene object, which must also carry a Snappable component, with the AnimalSheet that
 * configures it.
 */
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding
{
	[AddComponentMenu("MetalSlug/LevelBuilding/AnimalSpawnPoint"), RequireComponent(typeof(Snappable))]
	public class AnimalSpawnPoint : MonoBehaviour
	{
		#region Public Fields

		public AnimalSheet sheet = default;

		#endregion Public Fields
	}
}
