/*
 * Records from a local HLS test server through the recording models and checks the saved files
 * with ffprobe. bash runs hls_site.sh on a free port to start one server, which all tests in the
 * class share; each test gets its own temporary save folder, deleted afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LiveDL.Entity;
using LiveDL.Enums;
using LiveDL.Models.RecordModel;
using Xunit;

namespace LiveDL.Tests
{
    /// <summary>
    /// 配信の録画のテスト（stubs/hls_site.sh の配信サイトの代役に対して録画）
    /// </summary>
    public class RecordingTests : IClassFixture<RecordingTests.StubSite>, IDisposable
    {
        /// <summary>
        /// 空いているポートで配信サイトの代役を起動し、配信されるまで待ちます。
        /// </summary>
        public class StubSite : IDisposable
        {
            public readonly string Url;
            private readonly Process server;

            public StubSite()
            {
                // Binding port 0 lets the OS choose a free port; the listener is stopped at once
                // so the script can bind that port.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                Url = String.Format("http://127.0.0.1:{0}/", port);
                server = Process.Start(new ProcessStartInfo("bash", String.Format(@"""{0}"" {1}", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "hls_site.sh"), port)) { UseShellExecute = false });
                // Polls the playlist up to 100 times, 200 ms apart, for about 20 seconds; if the
                // server never answers, the constructor ends without error and the tests fail
                // later.
                for (int i = 0; i < 100; i++)
                {
                    try { new WebClient().DownloadString(Url + "live.m3u8"); return; }
                    catch (WebException) { Thread.Sleep(200); }
                }
            }

            public void Dispose()
            {
                server.Kill();
            }
        }

        private readonly string url;
        /// <summary>
        /// The object initializer replaces the SaveDirectory read from app settings with a new
        /// folder for each test.
        /// </summary>
        private readonly Configuration conf = new Configuration { SaveDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName };

        public RecordingTests(StubSite site)
        {
            url = site.Url;
        }

        public void Dispose()
        {
            Directory.Delete(conf.SaveDirectory, true);
        }

        [Fact]
        public void Record_SavesPlayableMp4InSaveDirectory()
        {
            // Youtube uses the plain download, so the file goes straight into the save folder at
            // the server's 320x240 size.
            string file = RecordingModelFactory.CreateStreamingModel(url + "live.m3u8", conf, StreamingSite.Youtube).Record();
            Assert.Equal(conf.SaveDirectory, Path.GetDirectoryName(file));
            Assert.Equal(".mp4", Path.GetExtension(file));
            Assert.Equal("320,240", FileModeTests.Probe(file, "stream=width,height"));
        }

        [Fact]
        public void PeriscopeRotation90_TurnsRecording()
        {
            string file = RecordingModelFactory.CreateStreamingModel(url + "live.m3u8", conf, StreamingSite.PeriscopeRotation90).Record();
            Assert.Equal("240,320", FileModeTests.Probe(file, "stream=width,height"));
            // Only the rotated .mp4 may remain, so the intermediate .ts must be gone.
            Assert.Equal(new[] { file }, Directory.GetFiles(conf.SaveDirectory));
        }

        [Fact]
        public void Record_UrlServingNothing_Throws()
        {
            Assert.Throws<ApplicationException>(() => RecordingModelFactory.CreateStreamingModel(url + "none", conf, StreamingSite.Fc2).Record());
        }
    }
}
