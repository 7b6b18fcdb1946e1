/*
 * Serializable prefab handle for Room whose text form is its Id.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
	using System;
	using Rentetor.Tools.ResourceHandling;

	[Serializable]
	public class RoomHandle : PrefabHandle<Room>
	{
		public override string ToString() => base.Id;
	}
}
