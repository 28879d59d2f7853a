/*
 * Declares the design-mode flag, busy flag and display name that view models expose.
 */
namespace Groundwork.MVVM
{
    public interface IViewModelBase
    {
        bool DesignMode { get; set; }
        bool IsBusy { get; set; }
        string DisplayName { get; set; }
    }
}
