/*
 * Names the three ways the editor dialog is opened: create, change or copy.
 */
namespace SinusGenerator.UI.ViewModels.Utils
{
    public enum EditorMode
    {
        New,
        Edit,
        Copy
    }
}
