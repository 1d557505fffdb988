/*
 * Exposes a TrayTemplate's id, name and model, read from the wrapped object on every get rather
 * than copied.
 */
using ReactiveUI;
using Torbelio.Baselib.Model.TrayInfo;

namespace Torbelio.Controls.Common.ViewModels.TrayTemplates;

public class TrayTemplateViewModel(TrayTemplate trayTemplate) : ReactiveObject
{
    public TrayTemplate TrayTemplate { get; } = trayTemplate;
    public int Id => TrayTemplate.Id;
    public string? Name => TrayTemplate.Name;
    public string? Model => TrayTemplate.Model;
}
