/*
 * DisplayName raises a change notification on every set, even when the value is unchanged, while
 * DesignMode and IsBusy are plain properties that notify nothing.
 */
namespace Groundwork.MVVM
{
    public class ViewModelBase : PropertyChangedBase, IViewModelBase
    {
        public bool DesignMode { get; set; }
        public bool IsBusy { get; set; }

        private string displayNameProperty;
        
        public string DisplayName
        {
            get { return displayNameProperty; }
            set 
            { 
                displayNameProperty = value;
                NotifyChange("DisplayName");
            }
        }

    }
}
