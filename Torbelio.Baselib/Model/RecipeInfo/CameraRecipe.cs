/*
 * Holds one camera's recipe settings. All fields are values, so a Clone can change without
 * touching this recipe.
 */
namespace Torbelio.Baselib.Model.RecipeInfo;

public class CameraRecipe
{
    public int CameraId { get; set; }
    public long ExposureTime { get; set; }
    public double Distance { get; set; }
    public double TargetMean { get; set; }

    public CameraRecipe Clone() => (CameraRecipe)MemberwiseClone();
}
