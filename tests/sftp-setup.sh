#!/usr/bin/env bash
# Sets up a local SFTP server for the FtpDataStore tests and the README example.
#
# Run as root on Debian. Idempotent: safe to run again (e.g. once per CI run).
#  - installs openssh-server from Debian's packages if sshd is missing
#  - creates user "valtaro" with a password and <home>/upload/ owned by it
#  - creates a passphrase-protected ED25519 key pair (OpenSSH format, which
#    SSH.NET's PrivateKeyFile reads) and authorizes its public key
#  - starts an sshd of its own (config in /tmp/valtaro-sftp/) listening only on
#    127.0.0.1:22 with password + public-key auth and internal-sftp, unless
#    something already answers SSH on 127.0.0.1:22 (then that one is left as is)
#  - writes the settings to /tmp/valtaro-sftp/sftp.env:
#      SFTP_HOST, SFTP_HOST_KEY (the ED25519 host key's SHA256 fingerprint),
#      SFTP_USER, SFTP_PASSWORD, SFTP_KEY, SFTP_KEY_PASSWORD, SFTP_DIR
# Prints nothing on success; on failure prints what failed and exits non-zero.

set -euo pipefail
umask 022
export PATH="/usr/local/sbin:/usr/local/bin:/usr/sbin:/usr/bin:/sbin:/bin:${PATH:-}"

SFTP_USER=valtaro
STATE_DIR=/tmp/valtaro-sftp
ENV_FILE="$STATE_DIR/sftp.env"
KEY_FILE="$STATE_DIR/id_ed25519_valtaro"
SSHD_CONFIG="$STATE_DIR/sshd_config"
SSHD_PID="$STATE_DIR/sshd.pid"
SSHD_LOG="$STATE_DIR/sshd.log"
SSHD_BIN=/usr/sbin/sshd
LOG="$(mktemp)"

die() { echo "sftp-setup: $*" >&2; exit 1; }

# Runs a command quietly; shows its output only if it fails.
quiet() {
  if ! "$@" >"$LOG" 2>&1; then
    echo "sftp-setup: failed: $*" >&2
    cat "$LOG" >&2
    exit 1
  fi
}

POLICY_RC_CREATED=
cleanup() {
  rm -f "$LOG"
  if [ -n "$POLICY_RC_CREATED" ]; then rm -f /usr/sbin/policy-rc.d; fi
}
trap cleanup EXIT

[ "$(id -u)" -eq 0 ] || die "must be run as root"

# Answers with an SSH banner on 127.0.0.1:22?
ssh_listening() {
  local banner
  banner="$(timeout 5 bash -c 'exec 3<>/dev/tcp/127.0.0.1/22 && head -c 4 <&3' 2>/dev/null)" || return 1
  [ "$banner" = "SSH-" ]
}

# --- 1. openssh-server ---------------------------------------------------------
if [ ! -x "$SSHD_BIN" ] || ! command -v ssh-keygen >/dev/null 2>&1; then
  # Keep the package's own service from starting (it would listen on all
  # addresses); we start our own sshd below.
  if [ ! -e /usr/sbin/policy-rc.d ]; then
    printf '#!/bin/sh\nexit 101\n' >/usr/sbin/policy-rc.d
    chmod 755 /usr/sbin/policy-rc.d
    POLICY_RC_CREATED=1
  fi
  quiet apt-get update -qq
  quiet env DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssh-server
  [ -x "$SSHD_BIN" ] || die "openssh-server installed but $SSHD_BIN is missing"
fi

# --- 2. state directory (in /tmp: refuse one that is not ours) -----------------
if [ -L "$STATE_DIR" ]; then die "$STATE_DIR is a symlink"; fi
mkdir -p "$STATE_DIR"
[ "$(stat -c %u "$STATE_DIR")" = 0 ] || die "$STATE_DIR is not owned by root"
chmod 755 "$STATE_DIR"

# Previous settings (password / passphrase are generated once and kept).
OLD_PASSWORD=
OLD_KEY_PASSWORD=
if [ -f "$ENV_FILE" ]; then
  OLD_PASSWORD="$(sed -n 's/^SFTP_PASSWORD=//p' "$ENV_FILE" | tail -n 1)"
  OLD_KEY_PASSWORD="$(sed -n 's/^SFTP_KEY_PASSWORD=//p' "$ENV_FILE" | tail -n 1)"
fi
gen_secret() { od -An -tx1 -N12 /dev/urandom | tr -d ' \n'; }
SFTP_PASSWORD="${OLD_PASSWORD:-$(gen_secret)}"
SFTP_KEY_PASSWORD="${OLD_KEY_PASSWORD:-$(gen_secret)}"

# --- 3. user, password, upload directory ---------------------------------------
if ! getent passwd "$SFTP_USER" >/dev/null; then
  quiet useradd --create-home --shell /bin/bash "$SFTP_USER"
fi
USER_HOME="$(getent passwd "$SFTP_USER" | cut -d: -f6)"
USER_GROUP="$(id -gn "$SFTP_USER")"
[ -n "$USER_HOME" ] || die "no home directory for $SFTP_USER"
mkdir -p "$USER_HOME"
chown "$SFTP_USER:$USER_GROUP" "$USER_HOME"
chmod go-w "$USER_HOME"                      # sshd StrictModes
echo "$SFTP_USER:$SFTP_PASSWORD" | quiet chpasswd

UPLOAD_DIR="$USER_HOME/upload"
mkdir -p "$UPLOAD_DIR"
chown "$SFTP_USER:$USER_GROUP" "$UPLOAD_DIR"
chmod 755 "$UPLOAD_DIR"

# --- 4. key pair with passphrase, authorized -----------------------------------
if [ -f "$KEY_FILE" ] && ssh-keygen -y -P "$SFTP_KEY_PASSWORD" -f "$KEY_FILE" >/dev/null 2>&1; then
  :   # existing key opens with the kept passphrase: keep it
else
  rm -f "$KEY_FILE" "$KEY_FILE.pub"
  quiet ssh-keygen -q -t ed25519 -N "$SFTP_KEY_PASSWORD" -C "$SFTP_USER@sftp-test" -f "$KEY_FILE"
fi
chmod 600 "$KEY_FILE"
PUBKEY="$(ssh-keygen -y -P "$SFTP_KEY_PASSWORD" -f "$KEY_FILE" 2>/dev/null)" || die "cannot read $KEY_FILE"
printf '%s\n' "$PUBKEY" >"$KEY_FILE.pub"

SSH_DIR="$USER_HOME/.ssh"
mkdir -p "$SSH_DIR"
printf '%s %s@sftp-test\n' "$PUBKEY" "$SFTP_USER" >"$SSH_DIR/authorized_keys"
chown -R "$SFTP_USER:$USER_GROUP" "$SSH_DIR"
chmod 700 "$SSH_DIR"
chmod 600 "$SSH_DIR/authorized_keys"

# --- 5. sshd on 127.0.0.1:22 -----------------------------------------------------
cat >"$SSHD_CONFIG.new" <<EOF
# sshd for the VALTARO SFTP tests (written by tests/sftp-setup.sh)
Port 22
ListenAddress 127.0.0.1
HostKey /etc/ssh/ssh_host_ed25519_key
HostKey /etc/ssh/ssh_host_ecdsa_key
HostKey /etc/ssh/ssh_host_rsa_key
PidFile $SSHD_PID
UsePAM no
PermitRootLogin no
AllowUsers $SFTP_USER
PasswordAuthentication yes
PubkeyAuthentication yes
KbdInteractiveAuthentication no
PermitEmptyPasswords no
AuthorizedKeysFile .ssh/authorized_keys
StrictModes yes
X11Forwarding no
AllowTcpForwarding no
Subsystem sftp internal-sftp
EOF
chmod 644 "$SSHD_CONFIG.new"

wait_for_sshd() {
  for _ in $(seq 1 50); do
    ssh_listening && return 0
    sleep 0.2
  done
  [ -f "$SSHD_LOG" ] && cat "$SSHD_LOG" >&2
  die "sshd did not come up on 127.0.0.1:22"
}

if ssh_listening; then
  # Already up. If it is the sshd this script started and the config on disk
  # differs from the one it runs with, make it re-read the config; any other
  # server is left alone.
  if [ -f "$SSHD_PID" ] && pid="$(cat "$SSHD_PID")" && [ -n "$pid" ] \
     && [ "$(readlink "/proc/$pid/exe" 2>/dev/null)" = "$SSHD_BIN" ] \
     && ! cmp -s "$SSHD_CONFIG.new" "$SSHD_CONFIG"; then
    mv -f "$SSHD_CONFIG.new" "$SSHD_CONFIG"
    quiet "$SSHD_BIN" -t -f "$SSHD_CONFIG"
    kill -HUP "$pid"
    sleep 0.5
    wait_for_sshd
  fi
else
  mv -f "$SSHD_CONFIG.new" "$SSHD_CONFIG"
  quiet ssh-keygen -A
  mkdir -p /run/sshd
  chmod 755 /run/sshd
  quiet "$SSHD_BIN" -t -f "$SSHD_CONFIG"
  rm -f "$SSHD_PID"
  quiet "$SSHD_BIN" -f "$SSHD_CONFIG" -E "$SSHD_LOG"
  wait_for_sshd
fi
rm -f "$SSHD_CONFIG.new"

# --- 6. settings ------------------------------------------------------------------
SFTP_HOST_KEY="$(ssh-keyscan -t ed25519 127.0.0.1 2>/dev/null | ssh-keygen -lf - | cut -d' ' -f2)"
[ -n "$SFTP_HOST_KEY" ] || die "cannot read the ED25519 host key of 127.0.0.1:22"
TMP_ENV="$(mktemp "$STATE_DIR/sftp.env.XXXXXX")"
cat >"$TMP_ENV" <<EOF
SFTP_HOST=127.0.0.1
SFTP_HOST_KEY=$SFTP_HOST_KEY
SFTP_USER=$SFTP_USER
SFTP_PASSWORD=$SFTP_PASSWORD
SFTP_KEY=$KEY_FILE
SFTP_KEY_PASSWORD=$SFTP_KEY_PASSWORD
SFTP_DIR=$UPLOAD_DIR/
EOF
chmod 644 "$TMP_ENV"
mv -f "$TMP_ENV" "$ENV_FILE"
