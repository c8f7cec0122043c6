# Environment for running ObneRex and LCManager under Mono: source it (. ./env.sh) from the root.
export MONO_IOMAP=all
export PATH="$PWD/stubs/bin:$PATH"
export LD_LIBRARY_PATH="$PWD/stubs/kernel32${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
