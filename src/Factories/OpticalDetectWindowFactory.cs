/*
 * Shows the optical detection dialog modally. The shared view model is first loaded with the
 * camera id, exposure time, distance and target mean. A new window is then created through the
 * injected delegate and bound to that view model. The awaited result is whatever image metrics the
 * window closes with, or null.
 */
using System;
using System.Threading.Tasks;
using Avalonia.Controls;
using Torbelio.Baselib.Model.Optics;
using Torbelio.Baselib.Windows;
using Torbelio.Controls.Common.ViewModels.Optics;
using Torbelio.Controls.Common.Views;

namespace Torbelio.Controls.Common.Factories;

public class OpticalDetectWindowFactory : IOpticalDetectWindowFactory
{
    /// <summary>
    /// The one view model instance received here is bound to every window this factory creates.
    /// </summary>
    private OpticalDetectViewModel _viewModel;
    private Func<OpticalDetectWindow> _windowFactory;

    public OpticalDetectWindowFactory(
        OpticalDetectViewModel viewModel,
        Func<OpticalDetectWindow> windowFactory)
    {
        _viewModel = viewModel;
        _windowFactory = windowFactory;
    }

    public async Task<ImageMetrics?> ShowOpticsAsync(int cameraId, long exposureTime, double distance,
        double targetMean, Window? owner = null)
    {
        // The metrics are set before the window is created and bound, so the view model already
        // holds them when the window first binds.
        _viewModel.SetImageMetrics(cameraId, exposureTime, distance, targetMean);
        var w = _windowFactory();
        w.DataContext = _viewModel;
        // The explicit owner is used first, then the application's main window. If neither exists,
        // the call throws before any dialog is shown.
        var actualOwner = owner
                          ?? WindowHelper.GetMainWindow()
                          ?? throw new InvalidOperationException("主窗口未初始化");
        return await w.ShowDialog<ImageMetrics?>(actualOwner);
    }
}
