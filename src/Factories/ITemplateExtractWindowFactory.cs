/*
 * Contract for showing the template extract dialog over a tray image; the result is the extracted
 * TemplateInfo or null.
 */
using System.Threading.Tasks;
using Avalonia.Controls;
using Torbelio.Baselib.Model.TrayInfo;

namespace Torbelio.Controls.Common.Factories;

public interface ITemplateExtractWindowFactory
{
    Task<TemplateInfo?> ShowDialogAsync(TemplateInfo templateInfo, Window? owner = null);
}
