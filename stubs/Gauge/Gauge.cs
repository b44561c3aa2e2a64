// Stand-in for the pressure gauge. It answers DataSave's Modbus RTU requests on its standard input
// and output, which socat joins to a pty whose other end the program opens:
//   socat pty,raw,echo=0,link=/dev/ttyUSB0 EXEC:"mono Gauge.exe RECORDS"
// Each line of RECORDS is one record: year month day hour minute second pascals. The fields are
// sent as they are written, so a bad date can be given. It ends when its input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Common;

static class Gauge
{
    static void Main(string[] args)
    {
        List<string[]> records = File.ReadAllLines(args[0])
            .Select(line => line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
            .Where(fields => fields.Length == 7).ToList();
        Stream input = Console.OpenStandardInput(), output = Console.OpenStandardOutput();
        Console.Error.WriteLine("Gauge with " + records.Count + " records");
        int next = 0;
        byte[] request = new byte[8];
        while (true)
        {
            for (int got = 0, read = 1; got < 8; got += read)
                if ((read = input.Read(request, got, 8 - got)) == 0)
                    return;
            ushort crc = ModBus.CRC16(request, 6);
            if (request[6] != (byte)crc || request[7] != (byte)(crc >> 8))
            {
                // No answer to a bad frame.
                continue;
            }
            List<byte> reply = new List<byte> { request[0], request[1] };
            if (request[1] == 0x04)
            {
                // The record total.
                reply.AddRange(new byte[] { 2, (byte)(records.Count >> 8), (byte)records.Count });
            }
            else if (request[1] == 0x06)
            {
                // Writes are echoed: 0xA0 goes back to the first record, 0xA2 clears them all.
                reply.AddRange(request.Skip(2).Take(4));
                if (request[3] == 0xA2)
                    records.Clear();
                if (request[3] == 0xA0 || request[3] == 0xA2)
                    next = 0;
            }
            else if (request[1] == 0x03)
            {
                // The next block: byte 4 the count, then up to 8 records of 12 bytes from byte 7.
                int count = Math.Min(8, records.Count - next);
                byte[] block = new byte[101];
                block[0] = 100;
                block[2] = (byte)count;
                for (int i = 0; i < count; i++)
                {
                    int[] f = records[next + i].Take(6).Select(int.Parse).ToArray();
                    byte[] record = { (byte)f[0], (byte)(f[0] >> 8), (byte)f[1], (byte)f[2], (byte)f[3], (byte)f[4], (byte)f[5] };
                    record.CopyTo(block, 5 + i * 12);
                    BitConverter.GetBytes(float.Parse(records[next + i][6], CultureInfo.InvariantCulture)).CopyTo(block, 12 + i * 12);
                }
                next += count;
                reply.AddRange(block);
            }
            else
            {
                continue;
            }
            crc = ModBus.CRC16(reply.ToArray(), reply.Count);
            reply.Add((byte)crc);
            reply.Add((byte)(crc >> 8));
            output.Write(reply.ToArray(), 0, reply.Count);
            output.Flush();
        }
    }
}
