/*
 * Value type that bundles an elevation, a height and a navigation-exclusion flag; ToString prints
 * all three on one line for debugging.
 */
namespace Rentetor.MetalSlug.LevelBuilding
{
    public struct ElevInfo
    {
        public int elevation;
        public bool excludeNav;
        public int height;

        /// <summary>
        /// The arguments come in the order elevation, exclusion flag, height.
        /// </summary>
        public ElevInfo(int elev, bool excl, int hght)
        {
            elevation = elev;
            excludeNav = excl;
            height = hght;
        }

        public override string ToString()
        {
            return $"Elevation: {elevation} | Height: {height} | Excluded from navigation: {excludeNav}";
        }
    } 
}
