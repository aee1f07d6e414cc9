#!/usr/bin/env bash
# Stand-in for the suite's printers (department tickets, pre-bills, reports): a local CUPS with one
# CUPS-PDF queue named "PDF". Every job printed to it becomes a PDF in $HOME/PDF of the printing user,
# which tests read with pdftotext. Run as root; running it again changes nothing.
set -e
need=""
for pkg in cups printer-driver-cups-pdf poppler-utils; do
  dpkg -s "$pkg" >/dev/null 2>&1 || need="$need $pkg"
done
if [ -n "$need" ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
for i in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
