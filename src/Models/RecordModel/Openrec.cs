/*
 * Records Openrec streams through the base class's default .mp4 download.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// Openrec の録画モデル
    /// </summary>
    internal class Openrec : StreamingModelBase
    {
        public Openrec(string url, Configuration conf) : base(url, conf) { }
    }
}
