/*
 * Names a tray template by its id, with an optional name and model.
 */
namespace Torbelio.Baselib.Model.TrayInfo;

public class TrayTemplate
{
    public int Id { get; set; }
    public string? Name { get; set; }
    public string? Model { get; set; }
}
