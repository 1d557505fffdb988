/*
 * Drives the optics and template extract dialogs through their factories against real windows.
 * Buttons are clicked by their labels, and the tests check what the returned tasks yield: results
 * after OK or extract, null after cancel. xUnit builds a new class instance for each test, so each
 * test gets its own view model over a new SyntheticCamera.
 */
using Avalonia.Controls;
using Torbelio.Baselib.Model.Optics;
using Torbelio.Baselib.Model.TrayInfo;
using Torbelio.Controls.Common.Factories;
using Torbelio.Controls.Common.Service;
using Torbelio.Controls.Common.ViewModels.Optics;
using Torbelio.Controls.Common.ViewModels.TrayTemplates;
using Torbelio.Controls.Common.Views;
using Torbelio.Stubs;

namespace Torbelio.Controls.Common.Tests;

public class DialogTests
{
    private readonly OpticalDetectViewModel _optics = new(new SyntheticCamera());

    [AvaloniaFact]
    public async Task Optical_detect_dialog_returns_fresh_metrics_on_ok_and_null_on_cancel()
    {
        var factory = new OpticalDetectWindowFactory(_optics, () => new OpticalDetectWindow());
        var owner = new Window();
        owner.Show();

        var run = factory.ShowOpticsAsync(2, 3000, 50, 128, owner);
        var dialog = Ui.Dialog(owner);
        // The dialog is expected to show the passed exposure of 3000 in its box.
        Assert.Equal("3000", dialog.FindControl<TextBox>("ExposureTimeBox")!.Text);
        var measured = new ImageMetrics { CameraId = 2, ExposureTime = 4000, Distance = 50, TargetMean = 128, Mean = 127 };
        // Metrics reported through the image source before OK are expected back as that very
        // instance, not as a copy.
        await new OpticalDetectImageSource(_optics).FreshImageMetricsAsync(measured);
        Ui.Click(dialog, "确定");
        Assert.Same(measured, await run);

        run = factory.ShowOpticsAsync(2, 3000, 50, 128, owner);
        Ui.Click(Ui.Dialog(owner), "取消");
        // Cancel is expected to yield null.
        Assert.Null(await run);
        owner.Close();

        // With no owner passed and the owner window closed, the call is expected to throw
        // InvalidOperationException.
        await Assert.ThrowsAsync<InvalidOperationException>(() => factory.ShowOpticsAsync(1, 1, 1, 1));
    }

    [AvaloniaFact]
    public async Task Roi_capture_cuts_the_centre_of_the_frame()
    {
        // An exposure of 6000 gives the synthetic camera a level of 6000 / 50 = 120, below its cap
        // of 220.
        _optics.SetImageMetrics(1, 6000, 0, 0);
        var source = new OpticalDetectImageSource(_optics);
        var (image, width, height) = (await source.CaptureWholeAsync())!.Value;

        var roi = await source.CaptureRoiAsync(100);
        // For 640 x 480 and size 100, left is 270 and top is 190. The expected ROI takes 100 bytes
        // from each of rows 190 to 289, starting at column 270.
        int left = (width - 100) / 2, top = (height - 100) / 2;
        Assert.Equal(Enumerable.Range(top, 100).SelectMany(y => image.Skip(y * width + left).Take(100)), roi!);
        // 481 rows cannot fit in a 480-row frame, so null is expected.
        Assert.Null(await source.CaptureRoiAsync(height + 1));
    }

    [AvaloniaFact]
    public async Task Template_extract_cuts_the_edited_roi()
    {
        var factory = new TemplateExtractWindowFactory(new TemplateExtractViewModel(), () => new TemplateExtractWindow());
        var owner = new Window();
        owner.Show();
        // 6 x 4 pixels, each the value of its index.
        var tray = new TemplateInfo
            { Image = Enumerable.Range(0, 24).Select(i => (byte)i).ToArray(), Width = 6, Height = 4, RoiWidth = 1, RoiHeight = 1 };

        var run = factory.ShowDialogAsync(tray, owner);
        var dialog = Ui.Dialog(owner);
        void Roi(int x, int y, int w, int h)
        {
            dialog.FindControl<TextBox>("RoiXBox")!.Text = $"{x}";
            dialog.FindControl<TextBox>("RoiYBox")!.Text = $"{y}";
            dialog.FindControl<TextBox>("RoiWidthBox")!.Text = $"{w}";
            dialog.FindControl<TextBox>("RoiHeightBox")!.Text = $"{h}";
        }

        // 4 + 3 goes past the width of 6, so nothing is extracted and the dialog must stay open.
        Roi(4, 2, 3, 2);
        Ui.Click(dialog, "提取");
        Assert.False(run.IsCompleted);
        Roi(2, 1, 3, 2);
        Ui.Click(dialog, "提取");
        var extracted = await run;
        Assert.Equal((2, 1, 3, 2), (extracted!.RoiX, extracted.RoiY, extracted.RoiWidth, extracted.RoiHeight));
        // These are rows 1 and 2 from column 2: offsets 1 * 6 + 2 = 8 and 2 * 6 + 2 = 14, three
        // bytes each.
        Assert.Equal([8, 9, 10, 14, 15, 16], extracted.Template!);

        run = factory.ShowDialogAsync(tray, owner);
        Ui.Click(Ui.Dialog(owner), "取消");
        // Cancel is expected to yield null.
        Assert.Null(await run);
        owner.Close();
    }
}
