/*
 * Records Whowatch streams with the base class's plain yt-dlp download to .mp4.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// Whowatch の録画モデル
    /// </summary>
    internal class Whowatch : StreamingModelBase
    {
        public Whowatch(string url, Configuration conf) : base(url, conf) { }
    }
}
