#!/usr/bin/env python3
"""Printer stand-in: stands in for one network printer that FMU talks to.

One process per printer, on its own (loopback) address:
- SNMP v1 GET and GETNEXT, community "public", on UDP 161 of its address and of the broadcast
  address (127.255.255.255 by default; several stand-ins all receive it): the system group,
  hrDeviceDescr (the product), hrStorageType (RAM, and fixed disk, flash, RAM disk as asked) and
  prtInterpreterLangFamily / prtInterpreterDescription (PCL 3, PostScript 6, XPS as langOther 1).
- TCP 9100: PJL jobs. FSDIRLIST, FSDELETE, FSMKDIR and FSDOWNLOAD (binary, SIZE bytes) work on a
  small file system kept in SPOOL/disk (volume 0: is disk/0, 1: is disk/1 with flash); a
  PostScript disk download ("(name)download_font", lines up to "_FontDownload_EOF_") is stored as
  0:\\fonts\\name.
  With --file-access off the FS commands fail: FSDIRLIST answers FILEERROR, the others do nothing.
  Everything else a job holds (PCL, PostScript, ...) is appended to SPOOL/job-NNNN.prn.
- TCP 515: LPR (RFC 1179) receive-job; the data files are handled like a 9100 job.

Start: python3 printer.py --address 127.0.0.2 --spool /tmp/p2 [--name N] [--product P]
  [--sysobjid OID] [--languages PS,PCL,XPS] [--storage disk,flash,ramdisk] [--file-access on|off]
  [--broadcast ADDRESS]
It prints "ready" once it listens. Needs root for ports 161 and 515. Python 3 standard library only.
"""
import argparse
import io
import os
import re
import socket
import threading
import time

UEL = b'\x1b%-12345X'
STORAGE_TYPES = {'ram': 2, 'disk': 4, 'ramdisk': 8, 'flash': 9}  # hrStorageTypes.N
LANGUAGES = {'PCL': 3, 'PS': 6, 'XPS': 1}  # PrtInterpreterLangFamilyTC
fs_lock = threading.Lock()


# ---- BER, for SNMP v1 ----------------------------------------------------------------------
def tlv(tag, content):
    n = len(content)
    if n < 0x80:
        return bytes([tag, n]) + content
    length = n.to_bytes((n.bit_length() + 7) // 8, 'big')
    return bytes([tag, 0x80 | len(length)]) + length + content


def enc_int(value):
    return value.to_bytes(max(1, (value + (value < 0)).bit_length() // 8 + 1), 'big', signed=True)


def enc_oid(oid):
    out = bytearray([oid[0] * 40 + oid[1]])
    for n in oid[2:]:
        chunk = [n & 0x7F]
        n >>= 7
        while n:
            chunk.insert(0, 0x80 | (n & 0x7F))
            n >>= 7
        out += bytes(chunk)
    return bytes(out)


def dec_oid(data):
    oid, n = [data[0] // 40, data[0] % 40], 0
    for b in data[1:]:
        n = (n << 7) | (b & 0x7F)
        if not b & 0x80:
            oid.append(n)
            n = 0
    return tuple(oid)


def parse_oid(text):
    return tuple(int(x) for x in text.strip('.').split('.'))


def dec(data, pos):
    """One TLV at pos: (tag, content, position after it)."""
    tag, n = data[pos], data[pos + 1]
    pos += 2
    if n & 0x80:
        count = n & 0x7F
        n = int.from_bytes(data[pos:pos + count], 'big')
        pos += count
    if pos + n > len(data):
        raise ValueError('short')
    return tag, data[pos:pos + n], pos + n


def dec_seq(content):
    items, pos = [], 0
    while pos < len(content):
        tag, value, pos = dec(content, pos)
        items.append((tag, value))
    return items


class Agent:
    """The MIB of this printer and the SNMP v1 GET / GETNEXT answers from it."""

    def __init__(self, args):
        self.start = time.time()
        s = lambda text: (0x04, text.encode())
        mib = {
            (1, 3, 6, 1, 2, 1, 1, 1, 0): s(args.product),
            (1, 3, 6, 1, 2, 1, 1, 2, 0): (0x06, enc_oid(parse_oid(args.sysobjid))),
            (1, 3, 6, 1, 2, 1, 1, 4, 0): s(''),
            (1, 3, 6, 1, 2, 1, 1, 5, 0): s(args.name),
            (1, 3, 6, 1, 2, 1, 1, 6, 0): s(''),
            (1, 3, 6, 1, 2, 1, 25, 3, 2, 1, 3, 1): s(args.product),
        }
        storage = ['ram'] + [x for x in args.storage.split(',') if x]
        for i, kind in enumerate(storage, 1):
            mib[(1, 3, 6, 1, 2, 1, 25, 2, 3, 1, 1, i)] = (0x02, enc_int(i))
            mib[(1, 3, 6, 1, 2, 1, 25, 2, 3, 1, 2, i)] = (0x06, enc_oid((1, 3, 6, 1, 2, 1, 25, 2, 1, STORAGE_TYPES[kind])))
            mib[(1, 3, 6, 1, 2, 1, 25, 2, 3, 1, 3, i)] = s(kind)
        for i, language in enumerate([x for x in args.languages.split(',') if x], 1):
            mib[(1, 3, 6, 1, 2, 1, 43, 15, 1, 1, 2, 1, i)] = (0x02, enc_int(LANGUAGES[language]))
            mib[(1, 3, 6, 1, 2, 1, 43, 15, 1, 1, 5, 1, i)] = s(language)
        self.mib = mib
        self.oids = sorted(mib)

    def value(self, oid):
        if oid == (1, 3, 6, 1, 2, 1, 1, 3, 0):  # sysUpTime
            return 0x43, enc_int(int((time.time() - self.start) * 100))
        return self.mib.get(oid)

    def answer(self, datagram):
        """The GetResponse to a v1 GET/GETNEXT with community public, else None."""
        try:
            _, message, _ = dec(datagram, 0)
            version, community, (pdu_type, pdu) = dec_seq(message)
            if int.from_bytes(version[1], 'big') != 0 or community[1] != b'public' or pdu_type not in (0xA0, 0xA1):
                return None
            request_id, _, _, (_, binds) = dec_seq(pdu)
            oids = [dec_oid(dec_seq(bind)[0][1]) for _, bind in dec_seq(binds)]
        except (ValueError, IndexError, TypeError):
            return None
        status, index, out = 0, 0, b''
        for i, oid in enumerate(oids, 1):
            if pdu_type == 0xA1:
                following = [o for o in self.oids + [(1, 3, 6, 1, 2, 1, 1, 3, 0)] if o > oid]
                oid = min(following) if following else None
            value = self.value(oid) if oid else None
            if value is None:
                status, index = 2, i  # noSuchName
                break
            out += tlv(0x30, tlv(0x06, enc_oid(oid)) + tlv(*value))
        if status:
            out = b''.join(tlv(0x30, tlv(0x06, enc_oid(o)) + b'\x05\x00') for o in oids)
        pdu = tlv(0x02, request_id[1]) + tlv(0x02, enc_int(status)) + tlv(0x02, enc_int(index)) + tlv(0x30, out)
        return tlv(0x30, tlv(0x02, b'\x00') + tlv(0x04, b'public') + tlv(0xA2, pdu))


def serve_snmp(agent, listen, reply):
    while True:
        datagram, peer = listen.recvfrom(65535)
        response = agent.answer(datagram)
        if response:
            reply.sendto(response, peer)


# ---- PJL jobs ------------------------------------------------------------------------------
class Job:
    """One job from 9100 or LPR: PJL file commands, PostScript disk downloads, the rest spooled."""
    counter = 0

    def __init__(self, args, reply):
        self.args, self.reply = args, reply
        self.spool = None
        self.capture = None  # [path, lines] of a PostScript disk download
        self.cartridge = False

    def path(self, name):
        """Folder path of a PJL name like 0:\\pcl\\fonts\\x, or None when it is not one."""
        m = re.match(r'^(\d):((?:\\[^\\/]+)*)\\?$', name)
        if not m or any(part in ('.', '..') for part in m.group(2).split('\\')):
            return None
        return os.path.join(self.args.disk, m.group(1), *[p for p in m.group(2).split('\\') if p])

    def run(self, f):
        pjl = True
        while True:
            line = f.readline()
            if not line:
                break
            while line:
                if line.startswith(UEL):
                    line, pjl = line[len(UEL):], True
                elif pjl and line.strip()[:4].upper() == b'@PJL':
                    self.command(line.strip().decode('latin-1'), f)
                    line = b''
                elif pjl and not line.strip():
                    line = b''
                else:
                    pjl = False
                    i = line.find(UEL)
                    i = len(line) if i < 0 else i
                    self.data(line[:i])
                    line = line[i:]
        if self.spool:
            self.spool.close()

    def command(self, text, f):
        words = text.split()
        verb = words[1].upper() if len(words) > 1 else ''
        name = re.search(r'NAME\s*=\s*"([^"]*)"', text)
        path = self.path(name.group(1)) if name else None
        allowed = self.args.file_access == 'on'
        size = re.search(r'SIZE\s*=\s*(\d+)', text)
        data = f.read(int(size.group(1))) if verb == 'FSDOWNLOAD' and size else b''
        with fs_lock:
            if verb == 'FSDOWNLOAD':
                if allowed and path and os.path.isdir(os.path.dirname(path)):
                    with open(path, 'wb') as out:
                        out.write(data)
            elif verb == 'FSMKDIR' and allowed and path and os.path.isdir(os.path.dirname(path)):
                os.makedirs(path, exist_ok=True)
            elif verb == 'FSDELETE' and allowed and path:
                if os.path.isfile(path):
                    os.remove(path)
                elif os.path.isdir(path) and not os.listdir(path):
                    os.rmdir(path)
            elif verb == 'FSDIRLIST':
                self.answer(text + '\r\n' + self.dirlist(text, path, allowed))

    def dirlist(self, text, path, allowed):
        if not allowed:
            return 'FILEERROR=32000\r\n'  # file system access is off: general error
        if not path or not os.path.isdir(path):
            return 'FILEERROR=32003\r\n'  # no such folder: file not found
        entries = ['. TYPE=DIR', '.. TYPE=DIR']
        for entry in sorted(os.listdir(path)):
            full = os.path.join(path, entry)
            entries.append(entry + (' TYPE=DIR' if os.path.isdir(full) else ' TYPE=FILE SIZE=%d' % os.path.getsize(full)))
        first = re.search(r'ENTRY\s*=\s*(\d+)', text)
        count = re.search(r'COUNT\s*=\s*(\d+)', text)
        first = int(first.group(1)) if first else 1
        entries = entries[first - 1:first - 1 + (int(count.group(1)) if count else len(entries))]
        return ''.join(e + '\r\n' for e in entries)

    def answer(self, text):
        if self.reply:
            self.reply((text + '\f').encode('latin-1'))

    def data(self, chunk):
        text = chunk.rstrip(b'\r\n')
        if self.capture is not None:
            if text.startswith(b'_FontDownload_EOF_'):
                path, lines = self.capture
                with fs_lock:
                    os.makedirs(os.path.dirname(path), exist_ok=True)
                    with open(path, 'wb') as out:
                        out.write(b''.join(lines))
                self.capture = None
            elif not text.startswith(b'_FontDownload_'):
                self.capture[1].append(text + b'\n')
            return
        m = re.search(rb'\(([^()]+)\)\s*download_font$', text)
        if m:
            volume = '1' if self.cartridge else '0'
            self.capture = [os.path.join(self.args.disk, volume, 'fonts', m.group(1).decode('latin-1')), []]
            return
        self.cartridge |= b'%cartridge' in chunk
        if chunk:
            if not self.spool:
                with fs_lock:
                    Job.counter += 1
                    self.spool = open(os.path.join(self.args.spool, 'job-%04d.prn' % Job.counter), 'ab')
            self.spool.write(chunk)


def serve_tcp(listen, handler):
    while True:
        conn, _ = listen.accept()
        handler(conn)  # one connection at a time, as a printer takes its jobs, so they spool in order


def raw_job(args):
    def handle(conn):
        with conn:
            Job(args, conn.sendall).run(conn.makefile('rb'))
    return handle


def lpr_job(args):
    def handle(conn):
        with conn:
            f = conn.makefile('rb')
            command = f.readline()
            if not command or command[0] != 2:  # only "receive a printer job"
                conn.sendall(b'\x01')
                return
            conn.sendall(b'\x00')
            while True:
                sub = f.readline()
                if not sub or sub[0] not in (2, 3):  # control file / data file
                    return
                size = int(sub[1:].split()[0])
                conn.sendall(b'\x00')
                data = f.read(size)
                f.read(1)
                conn.sendall(b'\x00')
                if sub[0] == 3:
                    Job(args, None).run(io.BytesIO(data))
    return handle


def bound(kind, address, port, shared=False):
    s = socket.socket(socket.AF_INET, kind)
    s.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    if shared:
        s.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEPORT, 1)
    s.bind((address, port))
    if kind == socket.SOCK_STREAM:
        s.listen(16)
    return s


def main():
    p = argparse.ArgumentParser(description='Printer stand-in (SNMP, PJL on 9100, LPR on 515).')
    p.add_argument('--address', required=True)
    p.add_argument('--broadcast', default='127.255.255.255')
    p.add_argument('--sysobjid', default='1.3.6.1.4.1.253.8.62.1.24.2.3.1.1')
    p.add_argument('--name', default='printer')
    p.add_argument('--product', default='Test Printer')
    p.add_argument('--languages', default='PS,PCL')
    p.add_argument('--storage', default='disk')
    p.add_argument('--file-access', choices=('on', 'off'), default='on')
    p.add_argument('--spool', default='spool')
    args = p.parse_args()
    args.disk = os.path.abspath(os.path.join(args.spool, 'disk'))
    for volume in ['0'] + (['1'] if 'flash' in args.storage else []):  # 0: the disk, 1: flash
        os.makedirs(os.path.join(args.disk, volume), exist_ok=True)
    Job.counter = len([f for f in os.listdir(args.spool) if f.startswith('job-')])
    agent = Agent(args)
    unicast = bound(socket.SOCK_DGRAM, args.address, 161)
    broadcast = bound(socket.SOCK_DGRAM, args.broadcast, 161, shared=True)
    threads = [(serve_snmp, (agent, unicast, unicast)), (serve_snmp, (agent, broadcast, unicast)),
               (serve_tcp, (bound(socket.SOCK_STREAM, args.address, 9100), raw_job(args))),
               (serve_tcp, (bound(socket.SOCK_STREAM, args.address, 515), lpr_job(args)))]
    for target, params in threads:
        threading.Thread(target=target, args=params, daemon=True).start()
    print('ready', flush=True)
    threading.Event().wait()


if __name__ == '__main__':
    main()
