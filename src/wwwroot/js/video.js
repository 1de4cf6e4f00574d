// Video player for VideoPlayerService, on the Bitmovin player (global bitmovin.player; it loads its
// UI script and style from its own folder). A licence or playback error calls OnVideoError.
window.video = (() => {
    let player = null, ref = null;

    const dispose = () => {
        player?.destroy();
        ref?.dispose();
        player = ref = null;
    };

    return {
        play: (apiKey, fileUrl, name, dotnetRef) => {
            dispose();
            const { Player, PlayerEvent } = bitmovin.player;
            const current = player = new Player(document.getElementById('bitmovinmediaplayer'), { key: apiKey });
            ref = dotnetRef;
            current.on(PlayerEvent.PlaybackFinished, () => dotnetRef.invokeMethodAsync('OnVideoEnd'));
            current.on(PlayerEvent.Error, () => dotnetRef.invokeMethodAsync('OnVideoError'));
            // Not awaited: the caller goes on at once. A failed load comes as an Error event; a blocked
            // autoplay leaves the player's play button.
            current.load({ title: name, progressive: fileUrl }).then(() => current.play()).catch(() => { });
        },
        dispose
    };
})();
