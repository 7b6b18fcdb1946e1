/*
 * Shows a boss sheet's localized name: SetUp looks the sheet up in a text table and passes the
 * found string to a value target, or clears the target.
 */
using Rentetor.Tools.Localization;
using Rentetor.Tools.ValueTarget;
using UnityEngine;

namespace Rentetor.MetalSlug.LevelBuilding.UI
{
    internal class BossSheetNameView : BossSheetUiElement
    {
        [SerializeField]
        BossTextTable _table;
        [SerializeField]
        LocalizeStringValueTarget _text;

        protected override void SetUp(BossSheet instance)
        {
            // A null instance and a sheet missing from the table both fall through to clearing the
            // text.
            if (instance.IsNotNull() && _table.TryGetValue(instance, out LocalizedStringHandler localizedString))
            {
                _text.SafeSetValue(localizedString);
                return;
            }
            _text.SafeSetValue(null);
        }
    }
}
