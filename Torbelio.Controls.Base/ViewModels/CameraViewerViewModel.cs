/*
 * Holds one camera viewer's camera id and its two inspection translate strings, all fixed by the
 * constructor.
 */
using ReactiveUI;

namespace Torbelio.Controls.Base.ViewModels;

public class CameraViewerViewModel(int cameraId, string inspectionTranslateX, string inspectionTranslateY)
    : ReactiveObject
{
    public int CameraId { get; } = cameraId;
    public string InspectionTranslateX { get; } = inspectionTranslateX;
    public string InspectionTranslateY { get; } = inspectionTranslateY;
}
