#!/usr/bin/env python3
"""Stand-in for the serial devices TALVEBEX configures (a device is hardware: not rebuilt).

simulator.py PATH modbus [ADDRESS]   a Modbus-RTU slave (default address 17): functions 1/5 on four
                                     relay coils, 3/4 read and 6/16 write 65536 holding registers,
                                     device name seeded at 0x1200, the clock in BCD at 0x0110.
simulator.py PATH at MODEL [data]    an AT-command DTU whose factory lines are models/MODEL.txt;
                                     with 'data' it starts, as after power-on, in data mode: lines
                                     go to the network unanswered until '+++' enters AT mode.

PATH is the device end of the pty pair made by socat. The simulator keeps the device's state and
answers from it: what is written is what later reads return.
"""
import os, select, subprocess, sys, time

HERE = os.path.dirname(os.path.abspath(__file__))


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return crc


def with_crc(frame):
    c = crc16(frame)
    return bytes(frame) + bytes([c & 0xFF, c >> 8])


def bcd(n):
    return (n // 10) << 4 | n % 10


class Modbus:
    def __init__(self, address=17):
        self.address = address
        self.coils = [0, 0, 0, 0]
        self.registers = [0] * 65536
        name = b'IO-TOOL-LTE443'.ljust(60, b'\0')
        for i in range(30):
            self.registers[0x1200 + i] = name[2 * i] << 8 | name[2 * i + 1]

    def read(self, start, count):
        t = time.localtime()
        clock = [bcd(t.tm_year % 100) << 8 | bcd(t.tm_mon), bcd(t.tm_mday) << 8 | bcd(t.tm_hour),
                 bcd(t.tm_min) << 8 | bcd(t.tm_sec), t.tm_wday + 1]
        out = []
        for a in range(start, start + count):
            a &= 0xFFFF
            out.append(clock[a - 0x0110] if 0x0110 <= a < 0x0114 else self.registers[a])
        return out

    def answer(self, frame):
        """The reply to one request frame, or None when this slave stays silent."""
        if len(frame) < 4 or crc16(frame) != 0 or frame[0] != self.address:
            return None
        f, body = frame[1], frame[2:-2]
        if f in (3, 4) and len(body) == 4:
            start, count = body[0] << 8 | body[1], body[2] << 8 | body[3]
            data = b''.join(bytes([w >> 8, w & 0xFF]) for w in self.read(start, count))
            return with_crc(bytes([self.address, f, len(data)]) + data)
        if f == 6 and len(body) == 4:
            self.registers[body[0] << 8 | body[1]] = body[2] << 8 | body[3]
            return bytes(frame)
        if f == 16 and len(body) >= 5:
            start, count = body[0] << 8 | body[1], body[2] << 8 | body[3]
            for i in range(count):
                self.registers[(start + i) & 0xFFFF] = body[5 + 2 * i] << 8 | body[6 + 2 * i]
            return with_crc(bytes([self.address, 16]) + bytes(body[:4]))
        if f == 1 and len(body) == 4:
            start, count = body[0] << 8 | body[1], body[2] << 8 | body[3]
            bits = [self.coils[i] if i < 4 else 0 for i in range(start, start + count)]
            data = bytes(sum(b << j for j, b in enumerate(bits[k:k + 8])) for k in range(0, len(bits), 8))
            return with_crc(bytes([self.address, 1, len(data)]) + data)
        if f == 5 and len(body) == 4:
            coil = body[0] << 8 | body[1]
            if coil < 4:
                self.coils[coil] = 1 if body[2] == 0xFF else 0
            return bytes(frame)
        return with_crc(bytes([self.address, f | 0x80, 1]))


class AtDevice:
    """Lines are '+KEY:VALUE'; a '[AT+...?]' header in the model file opens the group a read-all command answers."""

    def __init__(self, model, data=False):
        self.model = model
        self.data = data
        self.factory = []
        self.resolve = set()
        group = None
        with open(os.path.join(HERE, 'models', model + '.txt'), encoding='utf-8') as f:
            for line in f.read().splitlines():
                if line.startswith('resolve '):   # 'resolve KEY ...': keys whose quoted host name the device resolves
                    self.resolve.update(line.split()[1:])
                elif line.startswith('[') and line.endswith(']'):
                    group = line[1:-1]
                elif line:
                    self.factory.append((group, line))
        self.lines = list(self.factory)

    @staticmethod
    def key(line):
        return line.split(':', 1)[0]

    def store(self, key, value):
        if key in self.resolve and value.endswith('"') and ',"' in value:
            # the device answers the address it resolved the name to before the name (no network here: 0.0.0.0)
            head, name = value.split(',"', 1)
            value = '%s,0.0.0.0,"%s' % (head, name)
        line = '+%s:%s' % (key, value)
        same = [i for i, (g, l) in enumerate(self.lines) if self.key(l) == '+' + key]
        if len(same) > 1:   # several lines of one key: the channel is the first field, or else the last
            fields = value.split(',')
            for pick in (0, -1):
                hit = [i for i in same if self.lines[i][1].split(':', 1)[1].split(',')[pick] == fields[pick]]
                if len(hit) == 1:
                    break
            same = hit if len(hit) == 1 else []
        if same:
            self.lines[same[0]] = (self.lines[same[0]][0], line)
        else:
            self.lines.append((self.lines[-1][0] if self.lines else None, line))

    def answer(self, command):
        if command == '+++':
            self.data = False
            return 'OK\r\n'
        if self.data:
            return None
        if command in ('AT', 'AT&W'):
            return 'OK\r\n'
        if command == 'AT&F':
            self.lines = list(self.factory)
            return 'OK\r\n'
        if command == 'AT+CFUN=1,1':
            return 'OK\r\n\r\nAT Ready\r\n'
        if command.startswith('AT+') and '=' not in command:   # AT+KEY? and a bare AT+KEY (AT+CGMR) answer alike
            name = command.rstrip('?')
            group = [l for g, l in self.lines if g == command]
            found = group or [l for g, l in self.lines if self.key(l) == '+' + name[3:]]
            return ''.join(l + '\r\n' for l in found) + ('OK\r\n' if found else 'ERROR\r\n')
        if command.startswith('AT+') and '=' in command:
            key, value = command[3:].split('=', 1)
            self.store(key, value)
            return 'OK\r\n'
        return 'ERROR\r\n'


def serve(path, device):
    subprocess.run(['stty', '-F', path, 'raw', '-echo'], check=False)
    fd = os.open(path, os.O_RDWR | os.O_NOCTTY)
    buf = b''
    while True:
        ready, _, _ = select.select([fd], [], [], 0.03)
        if ready:
            buf += os.read(fd, 4096)
            continue
        if not buf:
            continue
        if isinstance(device, Modbus):
            reply = device.answer(buf)
            buf = b''
            if reply:
                os.write(fd, reply)
            continue
        text = buf.decode('gb2312', 'replace')
        while True:
            if text.startswith('+++'):
                command, text = '+++', text[3:]
            elif '\r\n' in text or '\n' in text:
                command, text = text.replace('\r\n', '\n').split('\n', 1)
            else:
                break
            reply = device.answer(command.strip()) if command.strip() else None
            if reply:
                os.write(fd, ('\r\n' + reply).encode('gb2312', 'replace'))
        buf = b''   # a line still open after the pause is noise


if __name__ == '__main__':
    path, mode = sys.argv[1], sys.argv[2]
    serve(path, Modbus(int(sys.argv[3]) if len(sys.argv) > 3 else 17) if mode == 'modbus' else AtDevice(sys.argv[3], sys.argv[4:] == ['data']))
