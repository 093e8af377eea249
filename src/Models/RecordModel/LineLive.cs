/*
 * Records LineLive streams using the inherited download; files are named after this class.
 */
using LiveDL.Entity;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// LineLive の録画モデル
    /// </summary>
    internal class LineLive : StreamingModelBase
    {
        public LineLive(string url, Configuration conf) : base(url, conf) { }
    }
}
