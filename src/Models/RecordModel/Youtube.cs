/*
 * Records Youtube streams through the inherited yt-dlp download into an .mp4.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// Youtube の録画モデル
    /// </summary>
    internal class Youtube : StreamingModelBase
    {
        public Youtube(string url, Configuration conf) : base(url, conf) { }
    }
}
