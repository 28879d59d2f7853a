/*
 * Declares the settable accessibility and keyboard settings of a UI element: automation identity,
 * default and cancel roles, tab order, help text and keys.
 */
namespace Groundwork.MVVM
{
    public interface IElementPropertyBase
    {
        string AutomationId { get; set; }
        string AutomationName { get; set; }
        bool isDefault { get; set; }
        bool isCancel { get; set; }
        bool isTabStop { get; set; }
        bool isEnabled { get; set; }
        int TabIndex { get; set; }
        string HelpText { get; set; }
        string AcceleratorKey { get; set; }
        string AccessKey { get; set; }
    }
}
