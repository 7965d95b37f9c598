/*
 * Base for view models: PropertyChanged is raised with the calling member's name, so setters
 * notify without naming themselves, and Validate succeeds by default unless overridden.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Selnomex.Tara.OfficeService.ViewModel
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual ActionResult Validate()
        {
            return new ActionResult(true, null);
        }

        protected void NotifyPropertyChanges([CallerMemberName] string memberName = "")
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(memberName));
            }
        }
    }
}
