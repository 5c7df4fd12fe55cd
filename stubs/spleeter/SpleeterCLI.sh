#!/bin/sh
# Stand-in for SpleeterCLI, the 2-stem source separation (vocals / accompaniment) that the
# vocal and background-music extraction edits run and that can't be had here. It splits the
# input with sox into its centre (vocals) and side (accompaniment) parts, a mono input being all
# centre, and lists the two files after "Output files:" as ExtractingBGMEditToolProvider reads them.
# Usage: SpleeterCLI -m 2stems <file>
in="$3"
vocals="${in%.*}_vocals.wav"
accompaniment="${in%.*}_accompaniment.wav"
if [ "$(soxi -c "$in")" = "1" ]; then
    sox "$in" "$vocals" && sox "$in" "$accompaniment" vol 0 || exit 1
else
    sox "$in" "$vocals" remix 1v0.5,2v0.5 1v0.5,2v0.5 &&
    sox "$in" "$accompaniment" remix 1v0.5,2v-0.5 1v-0.5,2v0.5 || exit 1
fi
echo "Output files:"
echo "$vocals"
echo "$accompaniment"
