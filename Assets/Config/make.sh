#!/bin/sh
# Encodes the readable config into the file the game loads (needs Debian's protobuf-compiler).
cd "$(dirname "$0")" && grep -v '^#' ConfDataList.txt | protoc --encode=GameConfigData.ConfDataList ConfDataList.proto > ../StreamingAssets/ConfDataList.bytes
