/*
 * Empty Unity component with no behaviour, listed in the add-component menu.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
	using Rentetor.Tools;
	using UnityEngine;
	using UnityEngine.Tilemaps;

	[AddComponentMenu("MetalSlug/LevelBuilding/RoomEditor")]
	public class RoomEditor : MonoBehaviour
	{
	}
}
