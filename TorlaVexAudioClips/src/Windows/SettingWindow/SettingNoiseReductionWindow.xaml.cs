/*
 * Dialog for choosing one of four noise reduction levels. The level last confirmed is kept in a
 * static property, so each new dialog preselects it in the combo box. Confirming stores the chosen
 * item's value in both SelectedLevel and that static memory and returns DialogResult true; the
 * other button just closes.
 */
using TorlaVex.AudioClips.Core.Editor;
using Torlavex.UI.Utils;
using TorlaVex.AudioClips.Core;
using Torlavex.AppBase.Analysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TorlaVex.AudioClips.Windows.SettingWindow
{
    /// <summary>
    /// SettingNoiseReductionWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingNoiseReductionWindow : Window
    {
        /// <summary>
        /// This value is shared by every instance for the life of the process. It starts at
        /// High, the third entry in NoiseLevelItems.
        /// </summary>
        public static NoiseLevel LastSelectedLevel { get; set; } = NoiseLevel.High;

        public NoiseLevel SelectedLevel { get; private set; }

        /// <summary>
        /// The descriptions are looked up once, when the static array is first initialised, and are
        /// not refreshed afterwards.
        /// </summary>
        public static NoiseLevelItem[] NoiseLevelItems { get; } = new NoiseLevelItem[]
        {
            new NoiseLevelItem(NoiseLevel.Low, GetXamlResources.GetXamlString("Key215")),
            new NoiseLevelItem(NoiseLevel.Medium, GetXamlResources.GetXamlString("Key216")),
            new NoiseLevelItem(NoiseLevel.High, GetXamlResources.GetXamlString("Key217")),
            new NoiseLevelItem(NoiseLevel.VeryHigh, GetXamlResources.GetXamlString("Key218")),
        };

        public SettingNoiseReductionWindow()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current.MainWindow;

            SelectedLevel = LastSelectedLevel;

            // If no entry matches the remembered level, FirstOrDefault returns null and the combo
            // box starts with nothing selected.
            comboBox.SelectedItem = NoiseLevelItems.FirstOrDefault(p => p.Value == LastSelectedLevel);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            LastSelectedLevel = SelectedLevel = ((NoiseLevelItem)comboBox.SelectedItem).Value;
            DialogResult = true;
            Close();
        }

    }

    /// <summary>
    /// Pairs a level with its display text for the combo box.
    /// </summary>
    public class NoiseLevelItem
    {
        public NoiseLevel Value { get; }
        public string Desc { get; }

        public NoiseLevelItem(NoiseLevel value, string desc)
        {
            Value = value;
            Desc = desc;
        }
    }
}
