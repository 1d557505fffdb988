namespace Torbelio.Baselib.Model.Optics;

// One camera's optics settings, and the mean grey level that an optics routine measured.
public class ImageMetrics
{
    public int CameraId { get; set; }
    public long ExposureTime { get; set; }
    public double Distance { get; set; }
    public double TargetMean { get; set; }
    public double Mean { get; set; }
}
