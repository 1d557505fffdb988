/*
 * Builds one camera viewer view model per camera when the factory is constructed, numbering them
 * from 1 up to the given count. All of them share the same inspection translate strings, and
 * lookups by camera id search that fixed list.
 */
using System.Collections.Generic;
using System.Linq;
using Torbelio.Controls.Base.ViewModels;

namespace Torbelio.Controls.Common.Factories;

public class CameraViewerViewModelFactory
{
    public IReadOnlyList<CameraViewerViewModel> Cameras { get; }

    public CameraViewerViewModelFactory(int cameraCount, string inspectionTranslateX, string inspectionTranslateY)
    {
        // Ids start at 1, so a count of 3 yields ids 1, 2 and 3. A count of 0 gives an empty list,
        // and a negative count makes Enumerable.Range throw.
        Cameras = Enumerable.Range(1, cameraCount)
            .Select(cameraId => CreateCameraViewerViewModel(cameraId, inspectionTranslateX, inspectionTranslateY))
            .ToList();
    }

    private CameraViewerViewModel CreateCameraViewerViewModel(int cameraId, string inspectionTranslateX,
        string inspectionTranslateY)
    {
        return new CameraViewerViewModel(cameraId, inspectionTranslateX, inspectionTranslateY);
    }

    public CameraViewerViewModel GetByCameraId(int cameraId)
    {
        // An unknown id falls back to the first camera: with three cameras, asking for id 7
        // returns camera 1. This fallback needs at least one camera in the list.
        return Cameras.FirstOrDefault(c => c.CameraId == cameraId) ?? Cameras[0];
    }
}
