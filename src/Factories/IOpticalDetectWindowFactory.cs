/*
 * Contract for showing the optics dialog for one camera's settings; the result is the metrics, or
 * null when cancelled.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using Torbelio.Baselib.Model.Optics;

namespace Torbelio.Controls.Common.Factories;

public interface IOpticalDetectWindowFactory
{
    Task<ImageMetrics?> ShowOpticsAsync(int cameraId, long exposureTime, double distance, double targetMean,
        Window? owner = null);
}
