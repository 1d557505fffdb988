/*
 * Each call wraps the given TrayTemplate in a new TrayTemplateViewModel; nothing is cached or
 * shared.
 */
using Torbelio.Baselib.Model.TrayInfo;
using Torbelio.Controls.Common.ViewModels.TrayTemplates;

namespace Torbelio.Controls.Common.Factories;

public class TrayTemplateViewModelFactory
{
    public TrayTemplateViewModel Create(TrayTemplate trayTemplate) => new(trayTemplate);
}
