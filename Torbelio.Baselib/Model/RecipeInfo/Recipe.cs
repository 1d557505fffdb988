using System.Collections.Generic;
using System.Linq;
using Torbelio.Baselib.Enums.System;
using Torbelio.Baselib.Model.TrayInfo;

namespace Torbelio.Baselib.Model.RecipeInfo;

public class Recipe
{
    public string Name { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public string ProductName { get; set; } = string.Empty;
    public RecipeStatus Status { get; set; }
    public int TrayTemplateId { get; set; }
    public TrayTemplate? TrayTemplate { get; set; }
    public List<CameraRecipe> CameraRecipes { get; set; } = [];
    public List<LightRecipe> LightRecipes { get; set; } = [];

    /// <summary>
    /// A deep copy: both lists and their items are copied, so edits to the copy never reach this recipe.
    /// </summary>
    public Recipe Clone()
    {
        var copy = (Recipe)MemberwiseClone();
        copy.CameraRecipes = CameraRecipes.Select(c => c.Clone()).ToList();
        copy.LightRecipes = LightRecipes.Select(l => l.Clone()).ToList();
        return copy;
    }
}
