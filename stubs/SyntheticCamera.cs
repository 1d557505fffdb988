// Stand-in for the inspection machine's camera, a device whose driver is not here. It computes an 8-bit grey
// frame from its inputs: the brightness rises with the exposure time, under a centred vignette and stripes.
using System;
using System.Threading.Tasks;
using Torbelio.Controls.Common.Service;

namespace Torbelio.Stubs;

public sealed class SyntheticCamera : ICameraService
{
    public const int Width = 640, Height = 480;

    public Task<(byte[] image, int width, int height)?> CaptureAsync(int cameraId, long exposureTime)
    {
        var image = new byte[Width * Height];
        var level = Math.Min(exposureTime / 50.0, 220);
        for (var y = 0; y < Height; y++)
        for (var x = 0; x < Width; x++)
        {
            var vignette = 1 - Math.Sqrt(Math.Pow(x - Width / 2.0, 2) + Math.Pow(y - Height / 2.0, 2)) / 500;
            var stripe = (x + cameraId * 8) / 16 % 2 * 20;
            image[y * Width + x] = (byte)Math.Clamp(level * vignette + stripe, 0, 255);
        }
        return Task.FromResult<(byte[] image, int width, int height)?>((image, Width, Height));
    }
}
