/*
 * Code-behind of the optics dialog. OK closes it with the view model's current ImageMetrics (null
 * if the DataContext is another type), and Cancel closes it with no result.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Torbelio.Controls.Common.ViewModels.Optics;

namespace Torbelio.Controls.Common.Views;

public partial class OpticalDetectWindow : Window
{
    public OpticalDetectWindow() => InitializeComponent();

    private void OnOk(object? sender, RoutedEventArgs e) => Close((DataContext as OpticalDetectViewModel)?.ImageMetrics);

    private void OnCancel(object? sender, RoutedEventArgs e) => Close();
}
