/*
 * Creates recipe view models and passes each one the same three collaborators that this factory
 * received in its constructor: the tray template editor factory, the tray template factory and the
 * optical detect window factory. Callers supply only the recipe and the available tray templates
 * on each call. The dependencies are therefore wired once, and every recipe view model produced
 * here shares them.
 */
using System.Collections.Generic;
using Torbelio.Baselib.Model.Optics;
using Torbelio.Baselib.Model.RecipeInfo;
using Torbelio.Baselib.Model.TrayInfo;
using Torbelio.Controls.Common.ViewModels.Recipes;

namespace Torbelio.Controls.Common.Factories;

public class RecipeViewModelFactory
{
    private readonly IOpticalDetectWindowFactory _opticalDetectWindowFactory;
    private readonly TrayTemplateEditorViewModelFactory _trayTemplateEditorViewModelFactory;
    private readonly TrayTemplateViewModelFactory _trayTemplateViewModelFactory;

    public RecipeViewModelFactory(TrayTemplateEditorViewModelFactory trayTemplateEditorViewModelFactory,
        TrayTemplateViewModelFactory trayTemplateViewModelFactory,
        IOpticalDetectWindowFactory opticalDetectWindowFactory)
    {
        _trayTemplateEditorViewModelFactory = trayTemplateEditorViewModelFactory;
        _trayTemplateViewModelFactory = trayTemplateViewModelFactory;
        _opticalDetectWindowFactory = opticalDetectWindowFactory;
    }

    /// <summary>
    /// A new view model is built on every call and nothing is cached, so two calls with the same
    /// recipe return separate instances.
    /// </summary>
    public RecipeViewModel Create(Recipe recipe, IReadOnlyList<TrayTemplate> trayTemplates)
    {
        return new RecipeViewModel(recipe, trayTemplates, _trayTemplateEditorViewModelFactory,
            _trayTemplateViewModelFactory, _opticalDetectWindowFactory);
    }
}
