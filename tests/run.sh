#!/usr/bin/env bash
# One test per job: starts the built forVGA.exe under its own Xvfb in a fresh working directory
# and presses its buttons with xdotool, as a user would.
set -u
exe=$(cd "$(dirname "$0")/.." && pwd)/src/bin/Debug/forVGA.exe
work=$(mktemp -d)
cd "$work" || exit 2
Xvfb -displayfd 3 -screen 0 1024x768x24 3>display 2>/dev/null &
xvfb=$!
for i in $(seq 50); do [ -s display ] && break; sleep 0.2; done
export DISPLAY=:$(cat display)
mono "$exe" >app.log 2>&1 &
app=$!
trap 'kill $app $xvfb 2>/dev/null; rm -rf "$work"' EXIT
pass=0 fail=0

# waitfor NAME-REGEX: a window with that name; waitfor -f FILE [SIZE]: a file of that size (or not empty).
waitfor() {
  for i in $(seq 400); do
    if [ "$1" = -f ]; then
      if [ -n "${3:-}" ]; then [ "$(stat -c %s "$2" 2>/dev/null)" = "$3" ] && return 0
      else [ -s "$2" ] && return 0; fi
    else xdotool search --name "$1" >/dev/null 2>&1 && return 0; fi
    sleep 0.3
  done
  echo "  timed out waiting for $*"; return 1
}

# press BUTTON-REGEX PICTURE: clicks the button and opens the picture in the file dialog.
press() {
  xdotool mousemove --window "$(xdotool search --name "$1" | head -1)" 5 5 click 1
  waitfor '^File name:$' && sleep 0.5 && xdotool type --delay 10 "$work/$2" && xdotool key Return
}

test_start() {
  waitfor '^CoventToVGA$' && sleep 2 && kill -0 $app && ! grep -q Exception app.log
}

test_fon_320x200() {
  convert -size 320x200 xc:'rgb(0,0,153)' -fill 'rgb(255,0,0)' -draw 'rectangle 100,0 199,199' \
    -fill 'rgb(10,10,10)' -draw 'rectangle 200,0 319,199' fon.png
  press '^Create fon' fon.png && waitfor '^Info$' && xdotool key Return && waitfor -f fon.dat 64000 || return 1
  mapfile -t b < <(od -An -v -tu1 -w1 fon.dat)
  [ ${b[0]} = 1 ] && [ ${b[99 * 320 + 99]} = 1 ] && [ ${b[100]} = 40 ] && [ ${b[199 * 320 + 199]} = 40 ] &&
    [ ${b[200]} = 17 ] && [ ${b[63999]} = 17 ]
}

test_fon_other_size() {
  convert -size 100x50 xc:red small.png
  convert -size 640x100 xc:red wide.png
  rm -f fon.dat
  press '^Create fon' small.png && waitfor '^Warning!$' && xdotool key Return &&
    waitfor '^Info$' && xdotool key Return && waitfor -f fon.dat 64000 || return 1
  mapfile -t b < <(od -An -v -tu1 -w1 fon.dat)
  [ ${b[75 * 320 + 110]} = 40 ] && [ ${b[124 * 320 + 209]} = 40 ] && [ ${b[74 * 320 + 110]} = 15 ] &&
    [ ${b[125 * 320 + 209]} = 15 ] && [ ${b[75 * 320 + 109]} = 15 ] && [ ${b[75 * 320 + 210]} = 15 ] || return 1
  rm -f fon.dat
  press '^Create fon' wide.png && waitfor '^Warning!$' && xdotool key Return &&
    waitfor '^Info$' && xdotool key Return && waitfor -f fon.dat 64000 || return 1
  mapfile -t b < <(od -An -v -tu1 -w1 fon.dat)
  [ ${b[100 * 320]} = 40 ] && [ ${b[100 * 320 + 319]} = 40 ] && [ ${b[160]} = 15 ] && [ ${b[199 * 320 + 160]} = 15 ] ||
    return 1
  before=$(md5sum fon.dat)
  press '^Create fon' small.png && waitfor '^Warning!$' &&
    xdotool mousemove --window "$(xdotool search --name '^No$' | head -1)" 5 5 click 1 &&
    waitfor '^:\($' && xdotool key Return && [ "$(md5sum fon.dat)" = "$before" ]
}

test_img() {
  convert -size 3x2 xc:white -fill 'rgb(0,0,153)' -draw 'point 0,0' -fill red -draw 'point 1,0' \
    -fill 'rgb(10,10,10)' -draw 'point 0,1' -fill black -draw 'point 1,1' -fill lime -draw 'point 2,1' small.png
  convert -size 256x10 xc:red wide.png
  press '^Create IMG' small.png && waitfor '^Info$' && xdotool key Return && waitfor -f selector.dat 8 &&
    [ "$(od -An -tu1 selector.dat | xargs)" = "3 2 1 40 15 17 0 48" ] || return 1
  press '^Create IMG' wide.png && waitfor '^Warning!$' && [ ! -s selector.dat ] && xdotool key Return
}

test_to8bit() {
  convert -size 2x1 xc:'rgb(10,10,10)' -fill 'rgb(250,5,5)' -draw 'point 1,0' -type TrueColor pair.png
  press '^to 8bit img' pair.png && waitfor '^Info$' && xdotool key Return && waitfor -f to8Bit.bmp || return 1
  sleep 1
  pixels=$(convert to8Bit.bmp txt:-)
  [ "$(head -c 2 to8Bit.bmp)" = BM ] && grep -q '^0,0: (16,16,16' <<<"$pixels" && grep -q '^1,0: (255,0,0' <<<"$pixels"
}

for t in start fon_320x200 fon_other_size img to8bit; do
  if test_$t; then pass=$((pass + 1)); echo "ok: $t"; else fail=$((fail + 1)); echo "FAIL: $t"; fi
done
echo "$pass passed, $fail failed"
[ $fail = 0 ]
