namespace Torbelio.Baselib.Model.TrayInfo;

// A tray image (8-bit grey, row by row) and the template cut from its ROI.
public class TemplateInfo
{
    public byte[] Image { get; set; } = [];
    public int Width { get; set; }
    public int Height { get; set; }
    public int RoiX { get; set; }
    public int RoiY { get; set; }
    public int RoiWidth { get; set; }
    public int RoiHeight { get; set; }
    public byte[]? Template { get; set; }
}
