using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using ReactiveUI;
using Torbelio.Baselib.Model.RecipeInfo;
using Torbelio.Controls.Common.Factories;

namespace Torbelio.Controls.Common.ViewModels.Recipes;

public class CameraRecipeViewModel : ReactiveObject
{
    public CameraRecipeViewModel(List<CameraRecipe> cameraRecipes, IOpticalDetectWindowFactory opticalDetectWindowFactory)
    {
        CameraRecipes = new ObservableCollection<CameraRecipe>(cameraRecipes);
        OpticalDetectCommand = ReactiveCommand.CreateFromTask<CameraRecipe>(async cameraRecipe =>
        {
            // Null means the dialog was cancelled, and the camera recipe stays as it was.
            var metrics = await opticalDetectWindowFactory.ShowOpticsAsync(cameraRecipe.CameraId,
                cameraRecipe.ExposureTime, cameraRecipe.Distance, cameraRecipe.TargetMean);
            if (metrics is null) return;

            cameraRecipe.ExposureTime = metrics.ExposureTime;
            cameraRecipe.Distance = metrics.Distance;
            cameraRecipe.TargetMean = metrics.TargetMean;
            // CameraRecipe raises no change itself, so the item is put back for the list to show the new values.
            var index = CameraRecipes.IndexOf(cameraRecipe);
            if (index >= 0) CameraRecipes[index] = cameraRecipe;
        });
    }

    public ObservableCollection<CameraRecipe> CameraRecipes { get; }

    public ReactiveCommand<CameraRecipe, Unit> OpticalDetectCommand { get; }

    public List<CameraRecipe> GetCameraRecipes() => [.. CameraRecipes];
}
