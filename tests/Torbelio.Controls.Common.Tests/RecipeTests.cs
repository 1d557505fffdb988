/*
 * Tests the recipe view model built by RecipeViewModelFactory. It covers template lookup and
 * naming, edits kept apart from the given recipe, save and abandon, and optics write-back to a
 * camera recipe. Create builds the view model over two templates and _given, sets the operation,
 * then runs queued UI-thread jobs so the test reads a settled view model. xUnit makes a new
 * instance for each test, so _given and _optics start fresh each time.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Avalonia.Threading;
using Torbelio.Baselib.Enums.System;
using Torbelio.Baselib.Model.Optics;
using Torbelio.Baselib.Model.RecipeInfo;
using Torbelio.Baselib.Model.TrayInfo;
using Torbelio.Controls.Common.Factories;
using Torbelio.Controls.Common.ViewModels.Optics;
using Torbelio.Controls.Common.ViewModels.Recipes;
using Torbelio.Controls.Common.Views;
using Torbelio.Stubs;

namespace Torbelio.Controls.Common.Tests;

public class RecipeTests
{
    private readonly OpticalDetectViewModel _optics = new(new SyntheticCamera());

    /// <summary>
    /// The starting recipe uses template 2, one camera and one light; the tests compare against
    /// these values.
    /// </summary>
    private readonly Recipe _given = new()
    {
        Name = "R", TrayTemplateId = 2,
        CameraRecipes = [new CameraRecipe { CameraId = 1, ExposureTime = 100, Distance = 10, TargetMean = 128 }],
        LightRecipes = [new LightRecipe { Channel = 1, Brightness = 50 }]
    };

    private RecipeViewModel Create(DocumentOperation operation)
    {
        var factory = new RecipeViewModelFactory(new TrayTemplateEditorViewModelFactory(),
            new TrayTemplateViewModelFactory(), new OpticalDetectWindowFactory(_optics, () => new OpticalDetectWindow()));
        var vm = factory.Create(_given, new List<TrayTemplate>
        {
            new() { Id = 1, Name = "T1", Model = "M1" }, new() { Id = 2, Name = "T2", Model = "M2" }
        });
        vm.RecipeOperation = operation;
        Dispatcher.UIThread.RunJobs();
        return vm;
    }

    [AvaloniaFact]
    public void Loads_the_named_template_and_names_a_new_recipe_after_the_chosen_one()
    {
        var vm = Create(DocumentOperation.Create);
        // TrayTemplateId 2 is expected to select the second template, T2 with model M2. The Create
        // operation puts the template editor into editing.
        Assert.Equal(2, vm.SelectedTemplateViewModel!.Id);
        Assert.Equal(("T2", "M2"), (vm.TrayTemplateName, vm.TrayTemplateModel));
        Assert.True(vm.TrayTemplateEditorViewModel.IsEditing);

        vm.SelectedTemplateViewModel = vm.TrayTemplateViewModels[0];
        Dispatcher.UIThread.RunJobs();
        // Choosing T1 in a new recipe names it from the recipe and template names: R and T1 give
        // R-T1. The editor follows the chosen template.
        Assert.Equal("R-T1", vm.InfoViewModel.Name);
        Assert.Equal("T1", vm.TrayTemplateEditorViewModel.TrayTemplateViewModel!.Name);
    }

    [AvaloniaFact]
    public async Task Edits_come_back_are_saved_and_abandoned()
    {
        var vm = Create(DocumentOperation.Modify);
        vm.InfoViewModel.Name = "R2";
        vm.SelectedTemplateViewModel = vm.TrayTemplateViewModels[0];
        vm.CameraRecipeViewModel.CameraRecipes[0].ExposureTime = 200;
        var edited = vm.Recipe;
        // Recipe is expected to reflect the edited name, template and exposure.
        Assert.Equal(("R2", 1, 200L), (edited.Name, edited.TrayTemplateId, edited.CameraRecipes[0].ExposureTime));
        // _given keeps R, 2 and 100, so the edits land on copies, down to the CameraRecipe items.
        Assert.Equal(("R", 2, 100L), (_given.Name, _given.TrayTemplateId, _given.CameraRecipes[0].ExposureTime));

        await vm.SaveRecipeCommand.Execute();
        // Saving ends editing in the recipe and in its template editor, and leaves nothing to
        // abandon.
        Assert.False(vm.IsEditing);
        Assert.False(vm.TrayTemplateEditorViewModel.IsEditing);
        Assert.False(await vm.AbandonRecipeCommand.CanExecute.FirstAsync());

        vm.RecipeOperation = DocumentOperation.Modify;
        vm.InfoViewModel.Name = "R3";
        vm.SelectedTemplateViewModel = vm.TrayTemplateViewModels[1];
        vm.CameraRecipeViewModel.CameraRecipes[0].ExposureTime = 300;
        vm.LightRecipeViewModel.LightRecipes[0].Brightness = 9;
        var changed = new List<string?>();
        vm.PropertyChanged += (_, e) => changed.Add(e.PropertyName);
        await vm.AbandonRecipeCommand.Execute();
        // Abandoning is expected to raise a change for CameraRecipeViewModel.
        Assert.Contains(nameof(vm.CameraRecipeViewModel), changed);
        var restored = vm.Recipe;
        // Abandon restores the last saved state, not the original recipe: R2 with template T1 and
        // exposure 200. The brightness edit back to 9 is undone to 50.
        Assert.Equal(("R2", 1, "T1", 200L, 50),
            (restored.Name, restored.TrayTemplateId, vm.TrayTemplateName, restored.CameraRecipes[0].ExposureTime,
                restored.LightRecipes[0].Brightness));
        // The operation is expected to return to None.
        Assert.Equal(DocumentOperation.None, vm.RecipeOperation);

        vm.LoadFromRecipe(new Recipe { Name = "Other", TrayTemplateId = 2 }, [], new TrayTemplateViewModelFactory(),
            new OpticalDetectWindowFactory(_optics, () => new OpticalDetectWindow()));
        // With an empty list passed, TrayTemplateId 2 is still expected to show as T2.
        Assert.Equal(("Other", "T2"), (vm.InfoViewModel.Name, vm.TrayTemplateName));
    }

    [AvaloniaFact]
    public Task Optical_detect_writes_back_only_when_confirmed() => Ui.WithMainWindow(async main =>
    {
        var vm = Create(DocumentOperation.Modify);
        var camera = vm.CameraRecipeViewModel.CameraRecipes[0];

        var run = vm.CameraRecipeViewModel.OpticalDetectCommand.Execute(camera).ToTask();
        var dialog = Ui.Dialog(main);
        // Opening the dialog is expected to seed the optics view model from this camera recipe:
        // camera 1, exposure 100.
        Assert.Equal((1, 100L), (_optics.ImageMetrics.CameraId, _optics.ImageMetrics.ExposureTime));
        _optics.FreshOpticalMetrics(new ImageMetrics { CameraId = 1, ExposureTime = 900, Distance = 5, TargetMean = 120 });
        Ui.Click(dialog, "确定");
        await run;
        // OK is expected to copy exposure, distance and target mean into the same CameraRecipe
        // object.
        Assert.Equal((900L, 5.0, 120.0), (camera.ExposureTime, camera.Distance, camera.TargetMean));

        run = vm.CameraRecipeViewModel.OpticalDetectCommand.Execute(camera).ToTask();
        dialog = Ui.Dialog(main);
        _optics.FreshOpticalMetrics(new ImageMetrics { ExposureTime = 1 });
        Ui.Click(dialog, "取消");
        await run;
        // After cancel the exposure of 1 is dropped and 900 stays, read here through Recipe.
        Assert.Equal(900L, vm.Recipe.CameraRecipes[0].ExposureTime);
    });
}
