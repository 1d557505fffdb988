/*
 * Holds one light channel's brightness. Clone copies both values.
 */
namespace Torbelio.Baselib.Model.RecipeInfo;

public class LightRecipe
{
    public int Channel { get; set; }
    public int Brightness { get; set; }

    public LightRecipe Clone() => (LightRecipe)MemberwiseClone();
}
