using Avalonia.Controls;
using Avalonia.Interactivity;
using Torbelio.Controls.Common.ViewModels.TrayTemplates;

namespace Torbelio.Controls.Common.Views;

public partial class TemplateExtractWindow : Window
{
    public TemplateExtractWindow() => InitializeComponent();

    // With nothing extracted the dialog stays open, so the ROI can be corrected.
    private void OnExtract(object? sender, RoutedEventArgs e)
    {
        if ((DataContext as TemplateExtractViewModel)?.Extract() is { } templateInfo)
            Close(templateInfo);
    }

    private void OnCancel(object? sender, RoutedEventArgs e) => Close();
}
