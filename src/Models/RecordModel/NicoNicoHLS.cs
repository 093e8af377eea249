/*
 * Records NicoNicoHLS streams with the inherited yt-dlp download into an .mp4.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// NicoNicoHLS の録画モデル
    /// </summary>
    internal class NicoNicoHLS : StreamingModelBase
    {
        public NicoNicoHLS(string url, Configuration conf) : base(url, conf) { }
    }
}
