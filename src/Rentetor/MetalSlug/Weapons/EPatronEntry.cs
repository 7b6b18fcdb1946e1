/*
 * Cell kinds in an AoEPatron matrix; GetPivotCoordinates searches for Pivot.
 */
namespace Rentetor.MetalSlug.Weapons
{
	public enum EPatronEntry
	{
		Empty,
		Covered,
		Pivot
	}
}
