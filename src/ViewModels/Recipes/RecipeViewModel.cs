/*
 * Edits a private copy of a Recipe through child view models for info fields, camera settings,
 * light settings and a selectable list of tray templates, whose selection also drives a shared
 * template editor. The constructor loads the children from the copy, builds Save and Abandon
 * commands that run only while the operation is Create or Modify, then wires reactive
 * subscriptions. Changes flow back into the copy through SyncToRecipe, which runs on each read of
 * Recipe, on Save, and 50 ms after the info fields or the selection settle. Save takes a snapshot
 * of the synced copy, and Abandon restores that snapshot and reloads the children from it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Avalonia.Media;
using Torbelio.Baselib.Enums.System;
using Torbelio.Baselib.Model.RecipeInfo;
using Torbelio.Baselib.Model.TrayInfo;
using Torbelio.Controls.Common.Factories;
using Torbelio.Controls.Common.ViewModels.TrayTemplates;
using ReactiveUI;
using ReactiveUI.SourceGenerators;

namespace Torbelio.Controls.Common.ViewModels.Recipes;

public partial class RecipeViewModel : ReactiveObject
{
    /// <summary>
    /// Working copy owned by this class. SyncToRecipe may replace it with the instance returned by
    /// the info view model, and Abandon replaces it with a clone of the saved snapshot.
    /// </summary>
    private Recipe _recipe;

    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    [Reactive]
    private RecipeInfoViewModel _infoViewModel = new();

    /// <summary>
    /// Starts at None, so IsEditing is false and both commands stay disabled until a caller sets
    /// Create or Modify.
    /// </summary>
    private DocumentOperation _recipeOperation = DocumentOperation.None;
    
    // ReSharper disable once FieldCanBeMadeReadOnly.Local
    [Reactive]
    private TrayTemplateEditorViewModel _trayTemplateEditorViewModel;

    private TrayTemplateViewModel? _selectedTemplateViewModel;

    /// <summary>
    /// Filled by LoadFromRecipe, which matches entries by Id and only adds, so the same view model
    /// instances survive an Abandon reload.
    /// </summary>
    public ObservableCollection<TrayTemplateViewModel> TrayTemplateViewModels { get; set; } = [];
    
    public RecipeViewModel(
        Recipe recipe,
        IReadOnlyList<TrayTemplate> trayTemplates,
        TrayTemplateEditorViewModelFactory trayTemplateEditorViewModelFactory,
        TrayTemplateViewModelFactory trayTemplateViewModelFactory,
        IOpticalDetectWindowFactory opticalDetectWindowFactory)
    {
        // Cloned so edits never reach the caller's Recipe object.
        _recipe = recipe.Clone() ?? throw new ArgumentNullException(nameof(recipe));
        _trayTemplateEditorViewModel = trayTemplateEditorViewModelFactory.Create();
        
        // InitializeSubscriptions must run in the constructor because TrayTemplateName and
        // TrayTemplateModel read the helpers it assigns.
        LoadFromRecipe(_recipe, trayTemplates, trayTemplateViewModelFactory, opticalDetectWindowFactory);

        InitializeCommands(trayTemplates, trayTemplateViewModelFactory, opticalDetectWindowFactory);
        InitializeSubscriptions();
    }
    
    [Reactive] public partial CameraRecipeViewModel CameraRecipeViewModel { get; set; }
    [Reactive] public partial LightRecipeViewModel LightRecipeViewModel { get; set; }

    private ObservableAsPropertyHelper<string> TrayTemplateNameHelper { get; set; }

    public string TrayTemplateName => TrayTemplateNameHelper.Value;

    private ObservableAsPropertyHelper<string> TrayTemplateModelHelper { get; set; }

    public string TrayTemplateModel => TrayTemplateModelHelper.Value;

    public DocumentOperation RecipeOperation
    {
        get => _recipeOperation;
        set
        {
            this.RaiseAndSetIfChanged(ref _recipeOperation, value);
            
            // IsEditing is computed, so its change has to be raised here for the command guards
            // and the editor subscription to see it.
            this.RaisePropertyChanged(nameof(IsEditing));
        }
    }

    public bool IsEditing => RecipeOperation == DocumentOperation.Create || RecipeOperation == DocumentOperation.Modify;
    
    public TrayTemplateViewModel? SelectedTemplateViewModel
    {
        get => _selectedTemplateViewModel;
        set
        {
            // Reselecting the same item returns early without raising name or model changes. A
            // null value is stored but not pushed to the editor, so the editor keeps the previous
            // template.
            if (Equals(_selectedTemplateViewModel, value)) return;

            this.RaiseAndSetIfChanged(ref _selectedTemplateViewModel, value);

            // 同步到底下的編輯區
            if (value is not null)
                TrayTemplateEditorViewModel.TrayTemplateViewModel = value;
            
            this.RaisePropertyChanged(nameof(TrayTemplateName));
            this.RaisePropertyChanged(nameof(TrayTemplateModel));
        }
    }

    public ReactiveCommand<Unit, Unit> AbandonRecipeCommand { get; set; }
    public ReactiveCommand<Unit, Unit> SaveRecipeCommand { get; set; }

    public Recipe Recipe
    {
        get
        {
            // Syncs first so callers see the current UI values. The object returned is the working
            // copy itself, so later edits also change it.
            SyncToRecipe();
            return _recipe;
        }
    }

    private void InitializeCommands(IReadOnlyList<TrayTemplate> trayTemplates,
        TrayTemplateViewModelFactory trayTemplateViewModelFactory, IOpticalDetectWindowFactory opticalDetectWindowFactory)
    {
        // Abandon goes back to this copy: the recipe as given to the constructor, then as last saved.
        var saved = _recipe.Clone();
        var canRun = this.WhenAnyValue(x => x.IsEditing);
        SaveRecipeCommand = ReactiveCommand.Create(() =>
        {
            SyncToRecipe();
            // The snapshot is a clone, so later edits to _recipe don't alter what Abandon
            // restores.
            saved = _recipe.Clone();
            RecipeOperation = DocumentOperation.None;
        }, canRun);
        AbandonRecipeCommand = ReactiveCommand.Create(() =>
        {
            // Set to None before reloading, so the selection change inside LoadFromRecipe cannot
            // rename the recipe through the Create branch.
            RecipeOperation = DocumentOperation.None;
            // Cloned again so the snapshot stays intact across repeated abandons.
            _recipe = saved.Clone();
            LoadFromRecipe(_recipe, trayTemplates, trayTemplateViewModelFactory, opticalDetectWindowFactory);
        }, canRun);
    }
    
    private void InitializeSubscriptions()
    {
        this.WhenAnyValue(x => x.SelectedTemplateViewModel)
            .WhereNotNull()
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(vm =>
            {
                // 若為新 recipe，可把 Name 帶進去
                if (RecipeOperation == DocumentOperation.Create)
                    InfoViewModel.Name = $"R-{vm.Name}";
                
                _trayTemplateEditorViewModel.TrayTemplateViewModel = vm;
            });
        
        // The throttle merges bursts: three keystrokes within 50 ms give one sync. Emissions made
        // while no template is selected are dropped.
        this.WhenAnyValue(x => x._infoViewModel.Name,
                x => x._infoViewModel.Description,
                x => x._infoViewModel.ProductName,
                x => x.SelectedTemplateViewModel,
                x => x._infoViewModel.Status)
            .Where(tuple => tuple.Item4 is not null)
            .Throttle(TimeSpan.FromMilliseconds(50))
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(_ =>
            {
                SyncToRecipe();
            });
        
        // Nulls are filtered out, so clearing the selection keeps the last template's name and
        // model instead of blanking them.
        TrayTemplateNameHelper = this.WhenAnyValue(x => x.SelectedTemplateViewModel)
            .WhereNotNull()
            .Select(vm => vm.Name ?? string.Empty)
            .ToProperty(this, x => x.TrayTemplateName);
        
        TrayTemplateModelHelper = 
            this.WhenAnyValue(x => x.SelectedTemplateViewModel)
                .WhereNotNull()
                .Select(vm => vm.Model ?? string.Empty)
                .ToProperty(this, x => x.TrayTemplateModel);
        
        // Switch keeps only the IsEditing stream for the latest editor value and pushes each flag
        // into the editor.
        this.WhenAnyValue(x => x._trayTemplateEditorViewModel)
            .WhereNotNull()
            .Select(_ => this.WhenAnyValue(x => x.IsEditing))
            .Switch()
            .ObserveOn(RxApp.MainThreadScheduler)
            .Subscribe(editing =>
            {
                _trayTemplateEditorViewModel.IsEditing = editing;
            });
    }

    /// <summary>
    /// Can be called again with another recipe. Camera and light view models are rebuilt each time,
    /// while tray template view models are matched by Id.
    /// </summary>
    public void LoadFromRecipe(
        Recipe recipe,
        IReadOnlyList<TrayTemplate> trayTemplates,
        TrayTemplateViewModelFactory trayTemplateViewModelFactory,
        IOpticalDetectWindowFactory opticalDetectWindowFactory)
    {
        // 1. 基本欄位
        _infoViewModel.LoadFromRecipe(recipe);

        // 2. 建立所有 TrayTemplateViewModel
        foreach (var template in trayTemplates)
        {
            // An existing view model with the same Id is reused, so only templates not yet in the
            // list are created and added.
            var vm = TrayTemplateViewModels.FirstOrDefault(x => x.Id == template.Id) 
                     ?? trayTemplateViewModelFactory.Create(template);
        
            if (!TrayTemplateViewModels.Contains(vm))
                TrayTemplateViewModels.Add(vm);
        }
        
        // If no template matches recipe.TrayTemplateId, the selection that follows becomes null.
        CameraRecipeViewModel = new CameraRecipeViewModel(recipe.CameraRecipes, opticalDetectWindowFactory);
        LightRecipeViewModel = new LightRecipeViewModel(recipe.LightRecipes);

        // 3. 綁定目前選中的 Tray
        SelectedTemplateViewModel = TrayTemplateViewModels.FirstOrDefault(p => p.Id == recipe.TrayTemplateId);
    }

    private void SyncToRecipe()
    {
        // The info view model may return a different instance, so _recipe is reassigned before the
        // other fields are written onto it.
        _recipe = _infoViewModel.SyncToRecipe(_recipe);
        
        if (SelectedTemplateViewModel is not null)
        {
            // The id and the template object are written together so they stay consistent. With no
            // selection, the recipe keeps its previous template.
            _recipe.TrayTemplateId = SelectedTemplateViewModel.TrayTemplate.Id;
            _recipe.TrayTemplate = SelectedTemplateViewModel.TrayTemplate;
        }        
        
        if (CameraRecipeViewModel is not null)
        {
            _recipe.CameraRecipes = CameraRecipeViewModel.GetCameraRecipes();
        }
        
        if (LightRecipeViewModel is not null)
        {
            _recipe.LightRecipes = LightRecipeViewModel.GetLightRecipes();
        }
    }


}
