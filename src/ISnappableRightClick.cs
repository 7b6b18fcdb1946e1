/*
 * Contract with a single parameterless RightClick method for implementers.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public interface ISnappableRightClick
    {
        void RightClick();
    }
}
