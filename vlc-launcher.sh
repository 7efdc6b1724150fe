#!/bin/sh
# Starts Debian's VLC for LanlaZa (the VlcPath setting points here). VLC refuses to run as root,
# so it runs as nobody, with its web interface on 127.0.0.1 and the password VlcPlayer sends, and
# ALSA's null device as output. The caller's arguments (--http-port=N, or a transcode's) follow.
# VLC's output goes to a log file, never to the caller's stdout/stderr.
exec setpriv --reuid=nobody --regid=nogroup --clear-groups cvlc -I http --http-host 127.0.0.1 \
    --http-password VLC_HTTP_PASSWORD --aout alsa --alsa-audio-device null "$@" \
    </dev/null >>/tmp/lanlaza-vlc.log 2>&1
