/*
 * Abstract boss sheet element that the icon and name views extend.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.MetalSlug.LevelBuilding.UI
{
    public abstract class BossSheetUiElement : SelectableUiElement<BossSheet>
    {
    }
}
