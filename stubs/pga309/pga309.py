#!/usr/bin/env python3
"""Stand-in for a PGA309 sensor on its one-wire serial line; no real chip is behind it.

It opens a pseudo-terminal and answers, at its far end, the byte protocol that PgaReader speaks.
Every byte received comes back (the line echoes), and:
  55 01 A    register pointer := A            55 04 L H  register := H:L      55 10  -> L H of register
  55 02 L H  EEPROM address := H:L            55 08 L H  EEPROM word := H:L   55 20  -> L H of EEPROM word
The 240-byte EEPROM is loaded from IMAGE and every EEPROM write goes back to that file. Registers 3-6
start from the EEPROM words at 6, 8, 10 and 12, registers 1 and 2 from the first temperature point
(words at 18 and 20), register 0 (the temperature ADC) from --temp.
The pty's path is printed on the first line of stdout, and linked to --link PATH when given.
"""
import argparse, os, pty, select, tty

SIZE = 240


def word(mem, addr):
    return mem[addr] | mem[addr + 1] << 8


def main():
    ap = argparse.ArgumentParser()
    ap.add_argument("image")
    ap.add_argument("--link")
    ap.add_argument("--temp", type=int, default=0)
    args = ap.parse_args()

    with open(args.image, "rb") as f:
        eeprom = bytearray(f.read()[:SIZE].ljust(SIZE, b"\xff"))
    regs = [0] * 9
    regs[0] = args.temp
    regs[1], regs[2] = word(eeprom, 18), word(eeprom, 20)
    for n in range(3, 7):
        regs[n] = word(eeprom, 2 * n)

    master, slave = pty.openpty()
    tty.setraw(slave)
    path = os.ttyname(slave)
    if args.link:
        if os.path.lexists(args.link):
            os.remove(args.link)
        os.symlink(path, args.link)
    print(path, flush=True)

    pointer, address, buf = 0, 0, b""
    lengths = {0x01: 3, 0x04: 4, 0x10: 2, 0x02: 4, 0x08: 4, 0x20: 2}
    while True:
        select.select([master], [], [])
        buf += os.read(master, 256)
        while buf:
            if buf[0] != 0x55:
                os.write(master, buf[:1])
                buf = buf[1:]
                continue
            if len(buf) < 2:
                break
            cmd = buf[1]
            size = lengths.get(cmd, 2)
            if len(buf) < size:
                break
            frame, buf = buf[:size], buf[size:]
            reply = frame
            if cmd == 0x01:
                pointer = frame[2]
            elif cmd == 0x04:
                regs[pointer] = frame[2] | frame[3] << 8
            elif cmd == 0x10:
                reply += bytes([regs[pointer] & 0xFF, regs[pointer] >> 8])
            elif cmd == 0x02:
                address = frame[2] | frame[3] << 8
            elif cmd == 0x08:
                if address + 1 < SIZE:
                    eeprom[address:address + 2] = frame[2:4]
                    with open(args.image, "wb") as f:
                        f.write(eeprom)
            elif cmd == 0x20:
                reply += bytes(eeprom[address:address + 2]) if address + 1 < SIZE else b"\xff\xff"
            os.write(master, reply)


if __name__ == "__main__":
    main()
