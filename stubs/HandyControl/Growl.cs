// Stands in for HandyControl (HandyControl.Controls.Growl, HandyControl.Data.GrowlInfo), which no registry serves:
// a notice is shown in a plain WPF MessageBox.
using System.Windows;

namespace HandyControl.Data
{
    public class GrowlInfo
    {
        public string Message { get; set; }
        public bool ShowDateTime { get; set; }
        public bool ShowCloseButton { get; set; }
        public int WaitTime { get; set; }
        public FlowDirection FlowDirection { get; set; }
        public string Token { get; set; }
    }
}

namespace HandyControl.Controls
{
    public static class Growl
    {
        /// <summary>
        /// Shows a modal MessageBox here, unlike HandyControl's non-blocking notice; only Message
        /// and ShowDateTime are used.
        /// </summary>
        public static void Success(HandyControl.Data.GrowlInfo info)
        {
            MessageBox.Show(info.ShowDateTime ? $"{info.Message}\n{System.DateTime.Now}" : info.Message);
        }

        public static void Error(HandyControl.Data.GrowlInfo info)
        {
            MessageBox.Show(info.ShowDateTime ? $"{info.Message}\n{System.DateTime.Now}" : info.Message, "", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
