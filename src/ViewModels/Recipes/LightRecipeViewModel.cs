/*
 * Presents light recipes as an observable list. GetLightRecipes builds a new list over the same
 * item objects, so edits to items are shared.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ReactiveUI;
using Torbelio.Baselib.Model.RecipeInfo;

namespace Torbelio.Controls.Common.ViewModels.Recipes;

public class LightRecipeViewModel(List<LightRecipe> lightRecipes) : ReactiveObject
{
    public ObservableCollection<LightRecipe> LightRecipes { get; } = new(lightRecipes);

    public List<LightRecipe> GetLightRecipes() => [.. LightRecipes];
}
