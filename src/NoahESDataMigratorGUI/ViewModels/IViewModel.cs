/*
 * Empty marker interface; ViewModelBase implements it and MainWindowViewModel stores one.
 */
using System.Windows;

namespace NoahESDataMigratorGUI.ViewModels
{
    public interface IViewModel
    {
    }
}
