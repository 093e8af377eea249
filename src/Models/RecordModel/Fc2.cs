/*
 * Records Fc2 streams through the base class's plain yt-dlp download to .mp4.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// Fc2 の録画モデル
    /// </summary>
    internal class Fc2 : StreamingModelBase
    {
        public Fc2(string url, Configuration conf) : base(url, conf) { }
    }
}
