#!/usr/bin/env python3
"""Stand-in for a serial patrol reader (L9000EF, L3000EF7, L_DoubleColor_Finger protocols) on the
pty end named by argv[1], answering from the text file $GUARDTOUR_SERIAL_READER, read at each frame:
  number 00012345                        reader number, 8 hex digits
  name Gate 1                            reader name (L3000EF7)
  record 2024-05-17 08:30:00 0A1B2C3D [user=01] [event=02] [state=00] [plan=0001] [input=12.5]
  card 0A1B2C3D                          a card put to the reader: sent once (L9000EF), then removed
Set-time writes a "clock" line, delete drops the record lines. The protocol is told by the frame."""
import datetime, os, select, sys, tty

FILE = os.environ.get('GUARDTOUR_SERIAL_READER', '/tmp/gt-serial/reader.txt')
fd = os.open(sys.argv[1], os.O_RDWR | os.O_NOCTTY)
tty.setraw(fd)


def rd(n, wait=5):
    b = b''
    while len(b) < n:
        if not select.select([fd], [], [], wait)[0]:
            raise TimeoutError
        b += os.read(fd, n - len(b))
    return b


def wr(b):
    os.write(fd, bytes(b))


def load():
    try:
        lines = open(FILE, encoding='utf-8').read().splitlines()
    except FileNotFoundError:
        lines = []
    st = {'lines': lines, 'records': []}
    for l in lines:
        w = l.split()
        if w and w[0] == 'record':
            t = datetime.datetime.strptime(w[1] + ' ' + w[2], '%Y-%m-%d %H:%M:%S')
            st['records'].append((t, w[3], dict(x.split('=', 1) for x in w[4:])))
        elif w and w[0] in ('number', 'name', 'card'):
            st[w[0]] = l.split(None, 1)[1].strip()
    return st


def save(st, drop, add=None):
    lines = [l for l in st['lines'] if l.split()[:1] != [drop]] + ([add] if add else [])
    open(FILE + '.new', 'w', encoding='utf-8').write('\n'.join(lines) + '\n')
    os.replace(FILE + '.new', FILE)


def set_clock(st, y, mo, d, h, mi, s):
    save(st, 'clock', 'clock ' + datetime.datetime(2000 + y, mo, d, h, mi, s).strftime('%Y-%m-%d %H:%M:%S'))


def hexf(kv, key, width, absent):
    return bytes.fromhex(kv.get(key, absent * 2 * width).rjust(2 * width, '0')[-2 * width:])


SMHDMY = ('second', 'minute', 'hour', 'day', 'month', 'year')


def bcd(t, order=SMHDMY):
    return bytes(int(str(getattr(t, f) % 100), 16) for f in order)


def card(c):
    return bytes.fromhex(c.rjust(8, '0'))


def number(st):
    return bytes.fromhex(st.get('number', '00000000').rjust(8, '0')[-8:])


def unbcd(b):
    return [int('%02X' % x) for x in b]


def sum9000(b):
    return sum(b[:1] + b[2:]) % 256


def l9000(st, h):
    """Frame: cmd, ~cmd, pages(2), index(2), length(2), data, checksum of all bytes but the second."""
    data = rd(h[6] * 256 + h[7] + 1)
    f = h + data
    if f[-1] != sum9000(f[:-1]) or h[0] + h[1] != 0xFF:
        return wr([1])
    if h[0] == 0xA3:
        wr([0])
        r = bytes([0xA3, 0x5C, 0, 1, 0, 0, 0, 4]) + number(st)
        wr(r + bytes([sum9000(r)]))
        rd(1)
    elif h[0] == 0xA1:
        wr([0])
        recs = [bcd(t) + card(c) + hexf(kv, 'user', 1, '0') + hexf(kv, 'event', 1, '0') + hexf(kv, 'state', 1, '0')
                + bytes.fromhex(('%07.2f' % float(kv.get('input', 0))).replace('.', ''))
                for t, c, kv in st['records']]
        pages = [recs[i:i + 16] for i in range(0, len(recs), 16)] or [[]]
        for i, p in enumerate(pages):
            body = b''.join(p)
            r = b'\xa1\x5e' + b''.join(x.to_bytes(2, 'big') for x in (len(pages), i, len(body))) + body
            wr(r + bytes([sum9000(r)]))
            if rd(1) != b'\0':
                return
    elif h[0] == 0xA2:
        save(st, 'record')
        wr([0])
    elif h[0] == 0xB7:
        try:
            set_clock(st, *unbcd(data[:6]))
            wr([0])
        except ValueError:
            wr([1])
    else:
        wr([1])


def ack3000():
    if rd(2) != b'H\xa1':
        raise ValueError('no H A1')


def l3000(st, func):
    """Frame: "HEAD", function, count(2); every step answered or acknowledged with 'H' A1."""
    if func == 0xA9:
        wr(b'H\0\1')
        ack3000()
        name = st.get('name', '').encode('utf-8')[:20].ljust(20, b'\0')
        wr(b'H' + name + number(st) + bytes(2))
    elif func == 0xAA:
        wr(b'H' + len(st['records']).to_bytes(2, 'big'))
        for t, c, kv in st['records']:
            ack3000()
            wr(b'H' + bcd(t, SMHDMY[::-1]) + hexf(kv, 'user', 2, 'F') + hexf(kv, 'plan', 2, 'F') + card(c)
               + hexf(kv, 'event', 2, 'F'))
    elif func == 0xAB:
        save(st, 'record')
        wr(b'H\xa1')
    elif func == 0xAC:
        wr(b'H\xa1')
        t = rd(8)[1:]
        set_clock(st, t[0], t[1], t[2], t[4], t[5], t[6])
        wr(b'H\xa1')
    else:
        return wr(b'H\0')
    ack3000()


def dc_frame(h, body):
    head = h[:4] + len(body).to_bytes(2, 'big') + h[6:11]
    c = crc8(0, head)
    return head + bytes([c]) + body + bytes([crc8(c, body)])


def crc8(c, b):
    for x in b:
        c ^= x
        for _ in range(8):
            c = (c >> 1) ^ 0x8C if c & 1 else c >> 1
    return c


def dc_read(first=b''):
    h = first + rd(12 - len(first))
    body = rd(h[4] * 256 + h[5] + 1)
    if h[0:4] != b'\xff' * 4 or crc8(0, h[:11]) != h[11] or crc8(h[11], body[:-1]) != body[-1]:
        raise ValueError('bad frame')
    return h, body[:-1]


def doublecolor(st, h, body):
    """Frame: address(4), body length(2), command, message number(2), device(2), CRC8, body, CRC8."""
    cmd = h[6]
    if cmd == 0xA8:
        wr(dc_frame(h, b'\0\1'))
        h, _ = dc_read()
        wr(dc_frame(h, number(st) + bytes(42)))
    elif cmd == 0xA3:
        wr(dc_frame(h, len(st['records']).to_bytes(2, 'big')))
        for t, c, kv in st['records']:
            h, _ = dc_read()
            wr(dc_frame(h, bcd(t) + card(c) + hexf(kv, 'user', 4, 'F') + bytes(2)))
    elif cmd == 0xA4:
        save(st, 'record')
        wr(dc_frame(h, b'\xa1'))
    elif cmd == 0xA1:
        wr(dc_frame(h, b'\xa1'))
        h, t = dc_read()
        set_clock(st, t[0], t[1], t[2], t[4], t[5], t[6])
        wr(dc_frame(h, b'\xa1'))
    else:
        return
    dc_read()


while True:
    try:
        if not select.select([fd], [], [], 0.2)[0]:
            st = load()
            if 'card' in st:
                r = bytes([0, 0, 0, 1, 0, 0, 0, 4]) + card(st['card'])
                wr(r + bytes([sum9000(r)]))
                save(st, 'card')
            continue
        b = rd(1)
        st = load()
        if b == b'H':
            h = rd(6)
            if h[:3] == b'EAD':
                l3000(st, h[3])
        elif b == b'\xff':
            doublecolor(st, *dc_read(b))
        elif b != b'\0':
            l9000(st, b + rd(7))
    except (TimeoutError, ValueError) as e:
        print('serial reader stand-in:', repr(e), file=sys.stderr)
