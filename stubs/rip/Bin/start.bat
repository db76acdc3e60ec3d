#!/bin/sh
# Stand-in for a batch file in the Bin folder of the RIP install, which can't be had here.
# Prints its name, the folder it runs in and each argument, a line each, to standard error:
# the launcher redirects the child's standard output and never reads it.
{
    basename "$0"
    pwd
    for arg in "$@"; do echo "$arg"; done
} >&2
