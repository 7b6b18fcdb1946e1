/*
 * Closes SelectableUI over boss sheet types without adding any members.
 */
using Rentetor.Tools.GUI;

namespace Rentetor.MetalSlug.LevelBuilding.UI
{
    public class BossSheetUi : SelectableUI<BossSheet, BossSheetReference, BossSheetUiElement>
    {
    }
}
