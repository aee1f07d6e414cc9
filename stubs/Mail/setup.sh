#!/usr/bin/env bash
# Stand-in for the mail hosts' TLS and the PEC IMAP server: installs Debian's dovecot-imapd (started per test
# by tests/Common/MailFixture.cs), makes a certificate for localhost/127.0.0.1 signed by a local CA and makes
# the system store and Mono (cert-sync) trust that CA, so the code's TLS checks stay as they are. Run as root.
set -eu
dir=/etc/ssl/mailstub
if ! command -v dovecot >/dev/null || ! command -v cert-sync >/dev/null || ! command -v openssl >/dev/null; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq dovecot-imapd ca-certificates-mono openssl >/dev/null
  service dovecot stop >/dev/null 2>&1 || true
fi
if [ ! -s $dir/localhost.key ]; then
  mkdir -p $dir && cd $dir
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=Mail stand-in CA" -keyout ca.key -out ca.crt \
    -addext basicConstraints=critical,CA:TRUE -addext keyUsage=critical,keyCertSign,cRLSign 2>/dev/null
  openssl req -new -newkey rsa:2048 -nodes -subj "/CN=localhost" -keyout localhost.key -out localhost.csr 2>/dev/null
  printf 'subjectAltName=DNS:localhost,DNS:127.0.0.1,IP:127.0.0.1\nextendedKeyUsage=serverAuth\nbasicConstraints=CA:FALSE\n' > ext.cnf
  openssl x509 -req -in localhost.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 3650 -extfile ext.cnf -out localhost.crt 2>/dev/null
  chmod 644 localhost.key
  cp ca.crt /usr/local/share/ca-certificates/mailstub-ca.crt
  # for the SMTP stand-in: Mono's System.Net.Mail speaks TLS 1.0 on STARTTLS
  printf 'openssl_conf = c\n[c]\nssl_conf = s\n[s]\nsystem_default = d\n[d]\nMinProtocol = TLSv1\nCipherString = DEFAULT:@SECLEVEL=0\n' > openssl.cnf
fi
update-ca-certificates >/dev/null 2>&1
cert-sync --quiet /etc/ssl/certs/ca-certificates.crt
