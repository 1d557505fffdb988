/*
 * Holds the system settings. Images are saved for defects only by default, and Clone gives a
 * shallow copy that can be edited on its own.
 */
using Torbelio.Baselib.Enums.Common;

namespace Torbelio.Baselib.Config.Common;

public class SystemInfo
{
    public SaveImageType SaveImageType { get; set; } = SaveImageType.Defects;
    public string ImageRoot { get; set; } = string.Empty;
    public int WorkstationCount { get; set; }
    public double MinDefectSize { get; set; }

    public SystemInfo Clone() => (SystemInfo)MemberwiseClone();
}
