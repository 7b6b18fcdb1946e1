using System;

namespace Rentetor.MetalSlug.Pathfinding
{
	/// <summary>
	/// Set of directions, e.g. the sides an anchor opens to.
	/// </summary>
	[Flags]
	public enum EFlagDirection
	{
		Up = 1 << 0,
		Right = 1 << 1,
		Down = 1 << 2,
		Left = 1 << 3
	}

	public static class EFlagDirectionExtensions
	{
		/// <summary>
		/// Center and None are in no set.
		/// </summary>
		public static bool HasDirection(this EFlagDirection flags, EDirection direction)
		{
			switch (direction)
			{
				case EDirection.UP: return (flags & EFlagDirection.Up) != 0;
				case EDirection.RIGHT: return (flags & EFlagDirection.Right) != 0;
				case EDirection.DOWN: return (flags & EFlagDirection.Down) != 0;
				case EDirection.LEFT: return (flags & EFlagDirection.Left) != 0;
				default: return false;
			}
		}
	}
}
