/*
 * Keeps the metrics of the camera an optics dialog works on, and captures frames through
 * ICameraService with that camera's id and exposure time. SetImageMetrics seeds the metrics from
 * the given settings, and FreshOpticalMetrics swaps in measured ones. Every capture reads the
 * metrics current at the moment of the call.
 */
using System;
using System.Threading.Tasks;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Torbelio.Baselib.Model.Optics;
using Torbelio.Controls.Common.Service;

namespace Torbelio.Controls.Common.ViewModels.Optics;

public partial class OpticalDetectViewModel(ICameraService cameraService) : ReactiveObject
{
    /// <summary>
    /// The generated ImageMetrics property notifies only when the whole object is replaced, not
    /// when its fields change.
    /// </summary>
    [Reactive] private ImageMetrics _imageMetrics = new();

    public void SetImageMetrics(int cameraId, long exposureTime, double distance, double targetMean) =>
        ImageMetrics = new ImageMetrics
        {
            CameraId = cameraId, ExposureTime = exposureTime, Distance = distance, TargetMean = targetMean
        };

    /// <summary>
    /// Keeps the passed instance itself, so a dialog returning ImageMetrics hands back this same
    /// object.
    /// </summary>
    public void FreshOpticalMetrics(ImageMetrics imageMetrics) => ImageMetrics = imageMetrics;

    public Task<(byte[] image, int width, int height)?> CaptureWholeAsync() =>
        cameraService.CaptureAsync(ImageMetrics.CameraId, ImageMetrics.ExposureTime);

    /// <summary>
    /// The centred roiSize x roiSize square of a frame, row by row; null with no frame or when it does not fit.
    /// </summary>
    public async Task<byte[]?> CaptureRoiPhoto(int roiSize)
    {
        if (await CaptureWholeAsync() is not var (image, width, height)
            || roiSize <= 0 || roiSize > width || roiSize > height)
            return null;

        var roi = new byte[roiSize * roiSize];
        // For a 640 x 480 frame and roiSize 100, left is 270 and top is 190. The first row copy
        // then starts at 190 * 640 + 270 = 121870, and odd margins round down.
        int left = (width - roiSize) / 2, top = (height - roiSize) / 2;
        for (var row = 0; row < roiSize; row++)
            Array.Copy(image, (top + row) * width + left, roi, row * roiSize, roiSize);
        return roi;
    }
}
