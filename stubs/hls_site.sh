#!/usr/bin/env bash
# Stand-in for a streaming site, since none is reachable here: makes a few seconds of HLS
# (ffmpeg's testsrc at 320x240 and sine) in a new folder and serves it on 127.0.0.1 at the
# port given as the argument (python3 -m http.server). The stream is then at
# http://127.0.0.1:PORT/live.m3u8, a URL that the recorders hand to yt-dlp like a site's page.
set -e
dir=$(mktemp -d)
ffmpeg -loglevel error -f lavfi -i testsrc=duration=3:size=320x240:rate=25 -f lavfi -i sine=duration=3 \
    -c:v libx264 -c:a aac -f hls -hls_time 1 -hls_playlist_type vod "$dir/live.m3u8"
cd "$dir"
exec python3 -m http.server "$1" --bind 127.0.0.1
