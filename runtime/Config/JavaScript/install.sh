#!/usr/bin/env bash
# Installs the npm packages of RoundTrip/Server.js (versions fixed in RoundTrip/package-lock.json)
# and copies the TinyMCE editor files from the npm package into Copied/tinymce, the folder the
# self-hosted web instance serves to the script.
set -euo pipefail
cd "$(dirname "$0")"
npm ci --prefix RoundTrip --no-audit --no-fund --loglevel=error
rm -rf Copied/tinymce
mkdir -p Copied
cp -R RoundTrip/node_modules/tinymce Copied/tinymce
