using System.Threading.Tasks;

namespace Torbelio.Controls.Common.Service;

// The camera boundary: one 8-bit grey frame, row by row, or null when none could be taken.
public interface ICameraService
{
    Task<(byte[] image, int width, int height)?> CaptureAsync(int cameraId, long exposureTime);
}
