/*
 * Holds an audio file's cover picture and five text tags, as AudioAddCoverHepler reads them with
 * ffmpeg and writes them back. Title, artist, album, date and genre match the ffmetadata keys.
 * AuidoCoverPath is the picture file given to ffmpeg when writing, and AuidoCover is the loaded
 * image for display.
 */
using System.Windows.Media;

namespace TorlaVex.AudioClips.Core.Model
{
    public class AudioCoverModel
    {
        /// <summary>
        /// 专辑封面
        /// </summary>
        public ImageSource AuidoCover { get; set; }

        /// <summary>
        /// 专辑封面文件路径
        /// </summary>
        public string AuidoCoverPath { get; set; }

        /// <summary>
        /// 艺术家
        /// </summary>
        public string Artist { get; set; }

        /// <summary>
        /// 曲名
        /// </summary>
        public string Auidotitle { get; set; }

        /// <summary>
        /// 专辑名
        /// </summary>
        public string AuidoAlbum { get; set; }

        /// <summary>
        /// 发行时间
        /// </summary>
        public string AlbumTime { get; set; }

        /// <summary>
        /// 流派
        /// </summary>
        public string Genre { get; set; }

    }
}
