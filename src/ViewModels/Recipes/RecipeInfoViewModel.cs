/*
 * Holds the four editable header fields of a recipe. LoadFromRecipe copies them in from a recipe.
 */
using ReactiveUI;
using ReactiveUI.SourceGenerators;
using Torbelio.Baselib.Enums.System;
using Torbelio.Baselib.Model.RecipeInfo;

namespace Torbelio.Controls.Common.ViewModels.Recipes;

public partial class RecipeInfoViewModel : ReactiveObject
{
    [Reactive] private string _name = string.Empty;
    [Reactive] private string _description = string.Empty;
    [Reactive] private string _productName = string.Empty;
    [Reactive] private RecipeStatus _status;

    public void LoadFromRecipe(Recipe recipe)
    {
        Name = recipe.Name;
        Description = recipe.Description;
        ProductName = recipe.ProductName;
        Status = recipe.Status;
    }

    /// <summary>
    /// Writes the fields into the given recipe itself and returns that same object; its lists and
    /// template stay untouched.
    /// </summary>
    public Recipe SyncToRecipe(Recipe recipe)
    {
        recipe.Name = Name;
        recipe.Description = Description;
        recipe.ProductName = ProductName;
        recipe.Status = Status;
        return recipe;
    }
}
