/*
 * Each call returns a new editor with no template chosen and editing off.
 */
using Torbelio.Controls.Common.ViewModels.TrayTemplates;

namespace Torbelio.Controls.Common.Factories;

public class TrayTemplateEditorViewModelFactory
{
    public TrayTemplateEditorViewModel Create() => new();
}
