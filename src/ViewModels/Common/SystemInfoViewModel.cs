/*
 * Exposes system settings as reactive properties for editing in the UI. The object either starts
 * from field defaults or loads from a cloned SystemInfo. GetSystemInfo turns the current property
 * values back into a new SystemInfo.
 */
using System.Collections.Generic;
using Torbelio.Baselib.Config.Common;
using Torbelio.Baselib.Enums.Common;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Torbelio.Controls.Common.ViewModels.Common;

public partial class SystemInfoViewModel : ReactiveObject
{
    [Reactive] private string? _imageRoot;
    /// <summary>
    /// The parameterless constructor keeps these defaults: Defects, 4 workstations and a minimum
    /// defect size of 30.0. The SystemInfo constructor replaces them through LoadFromSystemInfo.
    /// </summary>
    [Reactive] private SaveImageType _saveImageType = SaveImageType.Defects;
    [Reactive] private int _workstationCount = 4;
    [Reactive] private double _minDefectSize = 30.0;

    public SystemInfoViewModel()
    {
    }


    public SystemInfoViewModel(SystemInfo systemInfo) : this()
    {
        LoadFromSystemInfo(systemInfo.Clone());
    }

    public static IEnumerable<SaveImageType> SaveImageTypes => SaveImageType.All<SaveImageType>();


    public SystemInfo GetSystemInfo()
    {
        // Missing values are filled in when the result is built: a null save image type becomes
        // Defects and a null image root becomes an empty string. Workstation count and minimum
        // defect size are copied as they stand.
        return new SystemInfo
        {
            SaveImageType = SaveImageType ?? Torbelio.Baselib.Enums.Common.SaveImageType.Defects,
            ImageRoot = ImageRoot ?? string.Empty,
            WorkstationCount = WorkstationCount,
            MinDefectSize = MinDefectSize
        };
    }

    private void LoadFromSystemInfo(SystemInfo systemInfo)
    {
        SaveImageType = systemInfo.SaveImageType;
        ImageRoot = systemInfo.ImageRoot;
        WorkstationCount = systemInfo.WorkstationCount;
        MinDefectSize = systemInfo.MinDefectSize;
    }
}
