/*
 * Sites offered in the main window's selector; the Periscope rotation values choose how the
 * Periscope model turns its recording.
 */
namespace LiveDL.Enums
{
    /// <summary>
    /// 録画対象の配信サイト
    /// </summary>
    internal enum StreamingSite
    {
        Fc2,
        LineLive,
        Periscope,
        PeriscopeRotationAuto,
        PeriscopeRotation90,
        PeriscopeRotation270,
        Showroom,
        Twitcasting,
        Whowatch,
        Openrec,
        Freshlive,
        NicoNico,
        NicoNicoHls,
        Youtube,
        Twitch,
    }
}
