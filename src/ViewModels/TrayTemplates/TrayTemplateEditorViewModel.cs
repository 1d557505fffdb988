using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Torbelio.Controls.Common.ViewModels.TrayTemplates;

// The edit area under a recipe: the template chosen there, editable while the recipe is.
public partial class TrayTemplateEditorViewModel : ReactiveObject
{
    [Reactive] private TrayTemplateViewModel? _trayTemplateViewModel;
    [Reactive] private bool _isEditing;
}
