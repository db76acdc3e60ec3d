#!/bin/sh
# Stand-in for a batch file in the Bin folder of the RIP install, which can't be had here.
# Prints its name, the folder it runs in and each argument, a line each, to standard error:
# standard output also carries the launcher's own messages.
{
    basename "$0"
    pwd
    for arg in "$@"; do echo "$arg"; done
} >&2
