/*
 * Lets a dialog edit the ROI on a tray image and cut the template from it. SetTemplateInfo must
 * come first: it keeps the input and copies its ROI into the editable properties, and until it is
 * called Extract returns null.
 */
using System;
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Torbelio.Baselib.Model.TrayInfo;

namespace Torbelio.Controls.Common.ViewModels.TrayTemplates;

public partial class TemplateExtractViewModel : ReactiveObject
{
    private TemplateInfo? _templateInfo;

    [Reactive] private int _roiX;
    [Reactive] private int _roiY;
    [Reactive] private int _roiWidth;
    [Reactive] private int _roiHeight;

    public void SetTemplateInfo(TemplateInfo templateInfo)
    {
        _templateInfo = templateInfo;
        RoiX = templateInfo.RoiX;
        RoiY = templateInfo.RoiY;
        RoiWidth = templateInfo.RoiWidth;
        RoiHeight = templateInfo.RoiHeight;
    }

    /// <summary>
    /// Cuts the edited ROI from the image, row by row. An empty ROI, or one not inside the image, gives null.
    /// </summary>
    public TemplateInfo? Extract()
    {
        var info = _templateInfo;
        if (info is null || RoiWidth <= 0 || RoiHeight <= 0 || RoiX < 0 || RoiY < 0
            || RoiX + RoiWidth > info.Width || RoiY + RoiHeight > info.Height)
            return null;

        // With a 6 x 4 image and ROI (2, 1, 3, 2), rows start at offsets 8 and 14 and fill
        // template positions 0 and 3.
        var template = new byte[RoiWidth * RoiHeight];
        for (var row = 0; row < RoiHeight; row++)
            Array.Copy(info.Image, (RoiY + row) * info.Width + RoiX, template, row * RoiWidth, RoiWidth);

        // The input object is left unchanged, but both objects share the same Image array.
        return new TemplateInfo
        {
            Image = info.Image, Width = info.Width, Height = info.Height,
            RoiX = RoiX, RoiY = RoiY, RoiWidth = RoiWidth, RoiHeight = RoiHeight, Template = template
        };
    }
}
