/*
 * Lets a view model ask its host to close: Close raises OnClose for any subscribers and does
 * nothing without one. The generic form also carries a shared data object.
 */
using System;

namespace NoahESDataMigratorGUI.ViewModels
{
    public class ViewModelContext
    {
        public event Action OnClose;

        public void Close()
        {
            OnClose?.Invoke();
        }
    }

    public class ViewModelContext<T>
    {
        public ViewModelContext()
        {
        }

        public ViewModelContext(T dataTransferObject)
        {
            DataTransferObject = dataTransferObject;
        }

        public T DataTransferObject { get; set; }

        public event Action OnClose;

        public void Close()
        {
            OnClose?.Invoke();
        }
    }
}
