namespace Rentetor.MetalSlug.Pathfinding
{
	/// <summary>
	/// Direction on the grid. Center (0, the default) means "no value"; both spellings of each
	/// direction are in use and share their values.
	/// </summary>
	public enum EDirection
	{
		Center = 0,
		UP,
		RIGHT,
		DOWN,
		LEFT,
		NONE,

		Up = UP,
		Right = RIGHT,
		Down = DOWN,
		Left = LEFT,
		None = NONE
	}

	public static class EDirectionExtensions
	{
		/// <summary>
		/// Swaps Up/Down and Left/Right; Center and None stay as they are.
		/// </summary>
		public static EDirection Reverse(this EDirection direction)
		{
			switch (direction)
			{
				case EDirection.UP: return EDirection.DOWN;
				case EDirection.DOWN: return EDirection.UP;
				case EDirection.LEFT: return EDirection.RIGHT;
				case EDirection.RIGHT: return EDirection.LEFT;
				default: return direction;
			}
		}
	}
}
