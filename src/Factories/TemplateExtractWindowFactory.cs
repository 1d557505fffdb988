/*
 * Opens the template extraction dialog modally for a given template. It returns the template info
 * the window closes with, or null. Each call creates a new window, while a single view model,
 * loaded with the incoming template, is bound to all of them.
 */
using System;
using System.Threading.Tasks;
using Torbelio.Baselib.Model.TrayInfo;
using Torbelio.Baselib.Windows;
using Torbelio.Controls.Common.ViewModels.TrayTemplates;
using Torbelio.Controls.Common.Views;

namespace Torbelio.Controls.Common.Factories;

public class TemplateExtractWindowFactory : ITemplateExtractWindowFactory
{
    private readonly Func<TemplateExtractWindow> _windowFactory;
    private readonly TemplateExtractViewModel _viewModel;

    public TemplateExtractWindowFactory(
        TemplateExtractViewModel viewModel,
        Func<TemplateExtractWindow> windowFactory)
    {
        _viewModel = viewModel;
        _windowFactory = windowFactory;
    }

    public async Task<TemplateInfo?> ShowDialogAsync(TemplateInfo templateInfo, Avalonia.Controls.Window? owner = null)
    {
        var window = _windowFactory();
        // The template is loaded before the view model is assigned as DataContext, so the window
        // binds to an already filled view model.
        _viewModel.SetTemplateInfo(templateInfo);
        window.DataContext = _viewModel;

        // The caller's owner is preferred, then the main window; the call throws when neither is
        // available.
        var actualOwner = owner
            ?? WindowHelper.GetMainWindow()
            ?? throw new InvalidOperationException("主窗口尚未初始化");

        return await window.ShowDialog<TemplateInfo?>(actualOwner);
    }
}
