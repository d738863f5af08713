#!/bin/bash
# Installs (apt-get / npm) and starts on loopback the local services the connector tests use. Idempotent:
# a service whose port already answers is left as it is.
#   RabbitMQ        127.0.0.1:5672   (Debian rabbitmq-server; user guest/guest)        tests: RABBITMQ_HOST
#   moto_server     127.0.0.1:5050   (on the machine image; S3 and SQS)                 tests: MOTO_URL
#   Azurite Blob    127.0.0.1:10000  (npm azurite, the well-known dev account)          tests: AZURITE_BLOB_URL
#   vsftpd          127.0.0.1:2121   (Debian vsftpd; user ftptest/ftptest)              tests: FTP_URI, FTP_USER, FTP_PASSWORD
set -uo pipefail
export DEBIAN_FRONTEND=noninteractive
STATE=${SERVICES_DIR:-/tmp/telrovan-services}
mkdir -p "$STATE"

up() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_up() {
  for _ in $(seq 1 90); do up "$1" && { echo "services: $2 on 127.0.0.1:$1"; return 0; }; sleep 1; done
  echo "services: $2 did not start on 127.0.0.1:$1 (see $STATE)" >&2; return 1
}

need=()
command -v rabbitmq-server >/dev/null || [ -x /usr/sbin/rabbitmq-server ] || need+=(rabbitmq-server)
[ -x /usr/sbin/vsftpd ] || need+=(vsftpd)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  # keep the packages' own service start out of the way (no init system here)
  printf '#!/bin/sh\nexit 101\n' > /usr/sbin/policy-rc.d; chmod +x /usr/sbin/policy-rc.d
  apt-get install -y -qq "${need[@]}" >/dev/null
  rm -f /usr/sbin/policy-rc.d
fi

# RabbitMQ (and its epmd) on loopback only
if ! up 5672; then
  mkdir -p /etc/rabbitmq
  printf 'NODE_IP_ADDRESS=127.0.0.1\nNODENAME=rabbit@localhost\n' > /etc/rabbitmq/rabbitmq-env.conf
  ERL_EPMD_ADDRESS=127.0.0.1 HOSTNAME=localhost nohup setsid /usr/sbin/rabbitmq-server > "$STATE/rabbitmq.log" 2>&1 &
fi
wait_up 5672 RabbitMQ

# moto_server (S3 and SQS)
if up 5050 || command -v moto_server >/dev/null; then
  up 5050 || nohup setsid moto_server -H 127.0.0.1 -p 5050 > "$STATE/moto.log" 2>&1 &
  wait_up 5050 moto_server
else
  echo "services: moto_server is not on this machine" >&2
fi

# Azurite Blob storage (3.35 is the last release that runs on Node 20)
if ! up 10000; then
  if [ ! -x "$STATE/azurite/node_modules/.bin/azurite-blob" ]; then
    npm install --prefix "$STATE/azurite" --no-audit --no-fund --loglevel=error azurite@3.35.0 >/dev/null
  fi
  nohup setsid "$STATE/azurite/node_modules/.bin/azurite-blob" --blobHost 127.0.0.1 --blobPort 10000 --location "$STATE/azurite-data" --skipApiVersionCheck --silent > "$STATE/azurite.log" 2>&1 &
fi
wait_up 10000 Azurite

# vsftpd with a local user, passive ports on loopback
if ! up 2121; then
  id ftptest >/dev/null 2>&1 || useradd -m -s /bin/bash ftptest
  echo 'ftptest:ftptest' | chpasswd
  grep -qx /bin/bash /etc/shells || echo /bin/bash >> /etc/shells
  mkdir -p /var/run/vsftpd/empty
  cat > "$STATE/vsftpd.conf" <<'EOF'
listen=YES
listen_ipv6=NO
listen_address=127.0.0.1
listen_port=2121
background=NO
anonymous_enable=NO
local_enable=YES
write_enable=YES
local_umask=022
chroot_local_user=YES
allow_writeable_chroot=YES
pasv_enable=YES
pasv_address=127.0.0.1
pasv_min_port=30100
pasv_max_port=30199
seccomp_sandbox=NO
secure_chroot_dir=/var/run/vsftpd/empty
pam_service_name=vsftpd
utf8_filesystem=YES
EOF
  nohup setsid /usr/sbin/vsftpd "$STATE/vsftpd.conf" > "$STATE/vsftpd.log" 2>&1 &
fi
wait_up 2121 vsftpd
exit 0
