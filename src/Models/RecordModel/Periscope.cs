/*
 * Records Periscope streams, using the site value given at construction to choose between saving
 * directly and recording to .ts, then re-encoding with a rotation.
 */
using LiveDL.Entity;
using LiveDL.Enums;

namespace LiveDL.Models.RecordModel
{
    /// <summary>
    /// Periscope の録画モデル
    /// </summary>
    internal class Periscope : StreamingModelBase
    {
        private readonly StreamingSite site;

        /// <param name="site">回転の指定を含むサイト種別</param>
        public Periscope(string url, Configuration conf, StreamingSite site) : base(url, conf)
        {
            this.site = site;
        }

        /// <summary>
        /// 録画後、サイト種別に応じて被写体を回転させます。
        /// 自動回転は回転なしで再エンコードし、ストリームの回転情報を FFMpeg に適用させます。
        /// </summary>
        public override string Record()
        {
            // Rotation90 and Rotation270 turn the picture by those angles; plain Periscope, and
            // any other value, takes the default .mp4 download with no re-encode.
            switch (site)
            {
                case StreamingSite.PeriscopeRotation90:
                    return RecordAndCompress(Rotation.Rotate90);
                case StreamingSite.PeriscopeRotation270:
                    return RecordAndCompress(Rotation.Rotate270);
                case StreamingSite.PeriscopeRotationAuto:
                    return RecordAndCompress(Rotation.Rotate0);
                default:
                    return base.Record();
            }
        }
    }
}
