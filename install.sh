#!/bin/bash
# Installs the server and its data files to the fixed folders PathManager uses (run as root).
set -euo pipefail
cd "$(dirname "$0")"

dotnet publish src/FtpServer.csproj -c Release -o /usr/lib/completeftp/bin --nologo
cp -r dist/. /
mkdir -p /var/lib/completeftp/config /var/lib/completeftp/users /var/lib/completeftp/share /var/log/completeftp

cat > /usr/local/bin/ftpserver <<'LAUNCHER'
#!/bin/sh
exec dotnet /usr/lib/completeftp/bin/FtpServer.dll "$@"
LAUNCHER
chmod 755 /usr/local/bin/ftpserver
