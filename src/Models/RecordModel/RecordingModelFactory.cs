/*
 * Turns a streaming-site enum value into a new recorder object built from the given URL and
 * configuration. The result is returned as IStreaming, so callers can drive every supported site
 * the same way. No state is kept between calls.
 */
namespace LiveDL.Models.RecordModel
{
    internal static class RecordingModelFactory
    {
        /// <summary>
        /// Each call builds a new instance, and no path returns null.
        /// </summary>
        public static IStreaming CreateStreamingModel(string url, Entity.Configuration conf, Enums.StreamingSite channel)
        {
            switch (channel)
            {
                case Enums.StreamingSite.Fc2:
                    return new Fc2(url, conf);
                case Enums.StreamingSite.LineLive:
                    return new LineLive(url, conf);
                // All four Periscope values share one class. Unlike the other sites, it also
                // receives the enum value itself, so it can tell which variant was requested.
                case Enums.StreamingSite.Periscope:
                case Enums.StreamingSite.PeriscopeRotationAuto:
                case Enums.StreamingSite.PeriscopeRotation90:
                case Enums.StreamingSite.PeriscopeRotation270:
                    return new Periscope(url, conf, channel);
                case Enums.StreamingSite.Showroom:
                    return new ShowRoom(url, conf);
                case Enums.StreamingSite.Twitcasting:
                    return new Twitcasting(url, conf);
                case Enums.StreamingSite.Whowatch:
                    return new Whowatch(url, conf);
                case Enums.StreamingSite.Openrec:
                    return new Openrec(url, conf);
                case Enums.StreamingSite.Freshlive:
                    return new FreshLive(url, conf);
                case Enums.StreamingSite.NicoNico:
                    return new NicoNico(url, conf);
                case Enums.StreamingSite.NicoNicoHls:
                    return new NicoNicoHLS(url, conf);
                case Enums.StreamingSite.Youtube:
                    return new Youtube(url, conf);
                case Enums.StreamingSite.Twitch:
                    return new Twitch(url, conf);

                // Any value without a case above, including a number cast to the enum that matches
                // none of its members, ends here with NotImplementedException.
                default:
                    throw new System.NotImplementedException("対応していないチャンネルタイプです");
            }
        }
    }
}
