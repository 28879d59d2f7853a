/*
 * Stores a UI element's accessibility and keyboard settings as plain auto-properties that
 * implement IElementPropertyBase, with no validation and no change notification.
 */
namespace Groundwork.MVVM
{
    public class ElementPropertyBase : IElementPropertyBase
    {
        public string AutomationId { get; set; }
        public string AutomationName { get; set; }
        public bool isDefault { get; set; }
        public bool isCancel { get; set; }
        public bool isTabStop { get; set; }
        public bool isEnabled { get; set; }
        /// <summary>
        /// No range is enforced, so any int, including a negative one, is stored as given.
        /// </summary>
        public int TabIndex { get; set; }
        public string HelpText { get; set; }
        public string AcceleratorKey { get; set; }
        public string AccessKey { get; set; }
    }
}
