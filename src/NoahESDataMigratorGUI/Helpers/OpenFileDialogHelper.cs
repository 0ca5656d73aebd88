namespace NoahESDataMigratorGUI.Helpers
{
    public static class OpenFileDialogHelper
    {
        public static void Clear()
        {
        }
    }
}
