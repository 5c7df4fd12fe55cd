/*
 * One entry of the tool lists on the home page: icon, name, description and the tool it opens.
 */
using System.Windows.Media;
using TorlaVex.AudioClips.Enums;

namespace TorlaVex.AudioClips.Model
{
    public class AudioToolClassifyModel
    {
        public ImageSource ToolIcon { get; set; }
        public string ToolName { get; set; }
        public string ToolDesc { get; set; }
        public AudioToolType TooType { get; set; }
    }
}
