// Stand-in for the player scripts and the browser's media plug-in, which can't be had here.
// StartPlayer_N shows player N's source as the title of div divxamlHostN, evaluates
// playlistString_N (code text that sets this._playlist) and lists a link for each entry.
for (var n = 0; n < 10; n++) {
    window["StartPlayer_" + n] = (function (n) {
        return function () {
            var div = document.getElementById("divxamlHost" + n);
            div.title = window["source_" + n];
            eval(window["playlistString_" + n]);
            for (var i = 0; i < this._playlist.length; i++) {
                var link = document.createElement("a");
                link.href = link.textContent = this._playlist[i].mediaSource;
                div.appendChild(link);
            }
        };
    })(n);
}
