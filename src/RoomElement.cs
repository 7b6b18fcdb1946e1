/*
 * Empty Unity component with no fields or behaviour of its own.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
	using Rentetor.Tools;
	using UnityEngine;

	public class RoomElement : MonoBehaviour
	{

	}
}
