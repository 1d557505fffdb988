/*
 * Implements the image source by passing each whole-image capture, ROI capture and metrics update
 * to the optical detect view model it wraps.
 */
using System.Threading.Tasks;
using Avalonia.Threading;
using Torbelio.Baselib.Model.Optics;
using Torbelio.Controls.Common.ViewModels.Optics;

namespace Torbelio.Controls.Common.Service;

/// <summary>
/// 统一由 OpticalDetectViewModel 提供采图与指标更新的实现，避免重复托管。
/// 只负责委派，不自己创建 Window。
/// </summary>
public sealed class OpticalDetectImageSource : IImageSource
{
    private readonly OpticalDetectViewModel _vm;

    public OpticalDetectImageSource(OpticalDetectViewModel vm) => _vm = vm;

    public async Task<(byte[] image, int width, int height)?> CaptureWholeAsync()
        => await _vm.CaptureWholeAsync();

    public async Task<byte[]?> CaptureRoiAsync(int roiSize)
        => await _vm.CaptureRoiPhoto(roiSize);

    /// <summary>
    /// The metrics update is marshalled onto the Avalonia UI thread because it changes view model
    /// state that bindings read. The two capture calls run on the caller's context.
    /// </summary>
    public async Task FreshImageMetricsAsync(ImageMetrics imageMetrics)
        => await Dispatcher.UIThread.InvokeAsync(() => _vm.FreshOpticalMetrics(imageMetrics));
}
