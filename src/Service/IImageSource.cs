using System.Threading.Tasks;
using Torbelio.Baselib.Model.Optics;

namespace Torbelio.Controls.Common.Service;

// What an optics routine captures through and reports its metrics to.
public interface IImageSource
{
    Task<(byte[] image, int width, int height)?> CaptureWholeAsync();
    Task<byte[]?> CaptureRoiAsync(int roiSize);
    Task FreshImageMetricsAsync(ImageMetrics imageMetrics);
}
