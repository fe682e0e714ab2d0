#!/usr/bin/env bash
# Builds everything, then runs each test class in a process of its own, four at a time: every test boots the
# app on the phone, and Xamarin.Forms keeps its state per process.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build PHR_MVVM.sln -nologo -v q
grep -ho "public class [A-Za-z]*Tests\b" tests/PHR_MVVM.Tests/*.cs | awk '{print $3}' | sort -u |
    xargs -P 4 -I{} dotnet test tests/PHR_MVVM.Tests --no-build --nologo --filter "FullyQualifiedName~PHR_MVVM.Tests.{}."
