// Stand-in for TorlaVexUI.CUI (the maker's UI library message boxes): shows plain WPF MessageBoxes.
using System.Linq;
using System.Windows;

namespace TorlaVexUI
{
    public enum CUIMessageBoxResult
    {
        None,
        Yes,
        No
    }

    public static class CUI
    {
        public static Window GetAcitveWindow()
        {
            var app = Application.Current;
            if (app == null) return null;
            return app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app.MainWindow;
        }

        public static void ShowMessageBox(string message) => Show(message, "", MessageBoxImage.None);

        public static void ShowNoticeMessageBox(string message) => Show(message, "", MessageBoxImage.Information);

        public static void ShowNoticeMessageBox(string title, string message) => Show(message, title, MessageBoxImage.Information);

        public static void ShowWarningMessageBox(string message) => Show(message, "", MessageBoxImage.Warning);

        public static void ShowErrorMessageBox(string message) => Show(message, "", MessageBoxImage.Error);

        public static CUIMessageBoxResult ShowConfirmationMessageBox(string title, string message)
        {
            var owner = GetAcitveWindow();
            var result = owner == null
                ? MessageBox.Show(message, title, MessageBoxButton.YesNo, MessageBoxImage.Question)
                : MessageBox.Show(owner, message, title, MessageBoxButton.YesNo, MessageBoxImage.Question);
            return result == MessageBoxResult.Yes ? CUIMessageBoxResult.Yes : CUIMessageBoxResult.No;
        }

        private static void Show(string message, string title, MessageBoxImage image)
        {
            var owner = GetAcitveWindow();
            if (owner == null) MessageBox.Show(message, title, MessageBoxButton.OK, image);
            else MessageBox.Show(owner, message, title, MessageBoxButton.OK, image);
        }
    }
}
