/*
 * Twitch streams use the inherited download unchanged, saving an .mp4 with a Twitch prefix.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// Twitch の録画モデル
    /// </summary>
    internal class Twitch : StreamingModelBase
    {
        public Twitch(string url, Configuration conf) : base(url, conf) { }
    }
}
