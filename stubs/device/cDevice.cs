// Device stand-in: plays the radon detector at the device end of a pseudo serial line
// (see run.sh and the README). It parses the program's request frames with the same framing and
// checksum and answers each from its own state: identity, parameters, clock, a run in the
// measurement mode given at its start, log tables made at its start, and a firmware receiver.
// The measured values are made up; it is not a model of the detector.
// Build: mcs -out:device.exe cDevice.cs    Run: mono device.exe <tty> [mode 0-5] [device seconds per second]
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

class cDevice
{
    class LogTable
    {
        public byte Mode;
        public DateTime Start;
        public List<UInt32> Bq = new List<UInt32>();
        public List<float> Temp = new List<float>();
        public List<byte> Humi = new List<byte>();
        public List<UInt16> Baro = new List<UInt16>();
    }

    static FileStream rx, tx;
    static byte MeasMode = 0;
    static double Speed = 60.0;
    static TimeSpan ClockOffset = TimeSpan.Zero;
    static bool Running = false, HasRun = false;
    static DateTime RunStart, RunEnd;
    // Unit, MIDTERM_STEP, BUZZER, PowerSave, SNIFF_Rn_Pump, _Wait, _Meas, _Tn_Meas, Enable_RadonInWater
    static byte[] Para = { 0, 1, 1, 0, 3, 5, 5, 5, 1 };
    static List<LogTable> Logs = new List<LogTable>();
    static List<byte> Firmware = new List<byte>();
    static string FirmwarePath = Path.Combine(Path.GetTempPath(), "frd500_firmware.bin");

    const string SN = "FRD500-00001";
    const string MODEL = "FRD500";
    const string FW_VER = "V1.00 ";
    const int WATER_PUMP = 10, WATER_WAIT = 5, WATER_END = 55, FLUSH_MIN = 120;

    static void Main(string[] args)
    {
        if (args.Length > 1) MeasMode = byte.Parse(args[1]);
        if (args.Length > 2) Speed = double.Parse(args[2]);

        DateTime now = DateTime.Now;
        Make_Log(0, now.Date.AddDays(-3), 24);
        Make_Log(1, now.Date.AddDays(-6), 120);
        Make_Log(4, now.Date.AddDays(-1).AddHours(10), 5);

        // Two streams: a read-write stream on a tty writes back what it has read.
        rx = new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
        tx = new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
        Console.WriteLine("device stand-in on {0}, mode {1}, {2} device seconds a second", args[0], MeasMode, Speed);

        while (true)
        {
            byte cmd;
            byte[] data = Read_Frame(out cmd);
            Console.WriteLine("<- 0x{0:X2} [{1}]", cmd, BitConverter.ToString(data, 0, Math.Min(data.Length, 16)));
            Answer(cmd, data);
        }
    }

    static void Make_Log(byte mode, DateTime start, int count)
    {
        LogTable t = new LogTable();
        t.Mode = mode;
        t.Start = start;
        for (int i = 0; i < count; i++)
        {
            t.Bq.Add((UInt32)(60 + (i * 37) % 90));
            t.Temp.Add(21.0f + (i % 3) * 0.5f);
            t.Humi.Add((byte)(40 + i % 20));
            t.Baro.Add((UInt16)(1008 + i % 10));
        }
        // a radon in water log ends with the average of its readings
        if (mode == 4)
        {
            UInt32 sum = 0;
            for (int i = 0; i < count - 1; i++) sum += t.Bq[i];
            t.Bq[count - 1] = (UInt32)(sum / (count - 1));
        }
        Logs.Add(t);
    }

    static int Read_Byte()
    {
        int b = rx.ReadByte();
        if (b < 0) Environment.Exit(0);
        return b;
    }

    static byte[] Read_Frame(out byte cmd)
    {
        while (true)
        {
            while (Read_Byte() != 0x02) ;
            cmd = (byte)Read_Byte();
            int size_l = Read_Byte(), size_h = Read_Byte();
            byte[] data = new byte[size_l + size_h * 256];
            int sum = cmd + size_l + size_h;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = (byte)Read_Byte();
                sum += data[i];
            }
            if (Read_Byte() == 0xFF - sum % 256) return data;
            Console.WriteLine("checksum error, frame 0x{0:X2} dropped", cmd);
        }
    }

    // Writes a frame at about the line's byte rate: 57600 8N1 is some 5.8 bytes a millisecond.
    static void Send(byte cmd, List<byte> data)
    {
        List<byte> f = new List<byte> { 0x02, cmd, (byte)(data.Count % 256), (byte)(data.Count / 256) };
        f.AddRange(data);
        int sum = 0;
        for (int i = 1; i < f.Count; i++) sum += f[i];
        f.Add((byte)(0xFF - sum % 256));

        byte[] buf = f.ToArray();
        for (int i = 0; i < buf.Length; i += 58)
        {
            tx.Write(buf, i, Math.Min(58, buf.Length - i));
            tx.Flush();
            Thread.Sleep(10);
        }
        Console.WriteLine("-> 0x{0:X2} ({1} data bytes)", cmd, data.Count);
    }

    static void Add_Time(List<byte> d, DateTime t)
    {
        d.AddRange(new byte[] { (byte)(t.Year - 2000), (byte)t.Month, (byte)t.Day, (byte)t.Hour, (byte)t.Minute, (byte)t.Second });
    }

    static void Add_Text(List<byte> d, string s)
    {
        foreach (char c in s) d.Add((byte)c);
    }

    // made-up radon concentration in Bq/m3 at a minute of the run
    static UInt32 Radon_Bq(int min)
    {
        return (UInt32)(80 + 40 * Math.Sin(min / 180.0));
    }

    static UInt32 Radon_Avg(int from, int to)
    {
        double sum = 0;
        int n = 0;
        for (int m = Math.Max(from, 0); m <= to; m += 10, n++) sum += Radon_Bq(m);
        return n == 0 ? 0 : (UInt32)(sum / n);
    }

    static void Answer(byte cmd, byte[] data)
    {
        List<byte> d = new List<byte>();

        switch (cmd)
        {
            case 0x02:
                Console.WriteLine("PC connection {0}", data.Length > 0 && data[0] == 1 ? "on" : "off");
                break;
            case 0x10:
                if (data[0] == 1 && !Running)
                {
                    Running = HasRun = true;
                    RunStart = DateTime.Now;
                }
                else if (data[0] == 0 && Running)
                {
                    Running = false;
                    RunEnd = DateTime.Now;
                }
                Console.WriteLine(Running ? "run started" : "run stopped");
                break;
            case 0x11:
                Array.Copy(data, Para, Math.Min(data.Length, Para.Length));
                Console.WriteLine("parameters set: {0}", BitConverter.ToString(Para));
                break;
            case 0x12:
                d.Add(MeasMode);
                d.AddRange(new byte[] { Para[0], Para[1], Para[2] });
                Add_Text(d, SN);
                d.Add((byte)MODEL.Length);
                Add_Text(d, MODEL);
                d.AddRange(BitConverter.GetBytes(4.0f));
                d.AddRange(BitConverter.GetBytes(4.0f));
                Add_Text(d, FW_VER);
                d.AddRange(new byte[] { Para[3], Para[4], Para[5], Para[6], Para[7], WATER_PUMP, WATER_WAIT, 40, Para[8] });
                break;
            case 0x13:
                ClockOffset = new DateTime(2000 + data[0], data[1], data[2], data[3], data[4], data[5]) - DateTime.Now;
                Console.WriteLine("clock set to {0}", DateTime.Now + ClockOffset);
                break;
            case 0x15:
                Status(d);
                break;
            case 0xE0:
                d.Add((byte)Logs.Count);
                foreach (LogTable t in Logs)
                {
                    UInt32 peak = 0;
                    foreach (UInt32 bq in t.Bq) peak = Math.Max(peak, bq);
                    d.Add(t.Mode);
                    d.Add(0);
                    d.AddRange(BitConverter.GetBytes((UInt16)t.Bq.Count));
                    d.AddRange(BitConverter.GetBytes(peak));
                    Add_Time(d, t.Start);
                }
                break;
            case 0xE1:
                {
                    int idx = data[0], first = data[1] + data[2] * 256, count = data[3];
                    d.AddRange(new byte[] { data[0], data[1], data[2], 0 });
                    for (int i = first; idx < Logs.Count && i < first + count && i < Logs[idx].Bq.Count; i++, d[3]++)
                    {
                        LogTable t = Logs[idx];
                        d.AddRange(BitConverter.GetBytes(t.Bq[i]));
                        // a half degree is flagged in the humidity byte's top bit
                        d.Add((byte)(sbyte)Math.Floor(t.Temp[i]));
                        d.Add((byte)(t.Humi[i] + (t.Temp[i] % 1.0f >= 0.5f ? 128 : 0)));
                        d.AddRange(BitConverter.GetBytes(t.Baro[i]));
                    }
                }
                break;
            case 0xE2:
                if (data[0] < Logs.Count) Logs.RemoveAt(data[0]);
                Console.WriteLine("log {0} deleted, {1} left", data[0], Logs.Count);
                break;
            case 0xFB:
                Send(0xF5, d);
                return;
            case 0xF0:
                Firmware.Clear();
                Console.WriteLine("firmware of {0} bytes announced", BitConverter.ToUInt32(data, 0));
                Send(0xF4, d);
                return;
            case 0xF1:
                Firmware.AddRange(data);
                Send(0xF4, d);
                return;
            case 0xF2:
                File.WriteAllBytes(FirmwarePath, Firmware.ToArray());
                Console.WriteLine("firmware of {0} bytes written to {1}", Firmware.Count, FirmwarePath);
                Send(0xF4, d);
                return;
            case 0xF3:
                d.AddRange(BitConverter.GetBytes((UInt32)Firmware.Count));
                break;
            case 0xFD:
                Console.WriteLine("system reset");
                return;
            default:
                return;
        }
        Send(cmd, d);
    }

    // 0x15: run state, start and elapsed time, the results of the measurement mode and sensors
    static void Status(List<byte> d)
    {
        int run_end = MeasMode == 4 ? WATER_END : MeasMode == 5 ? FLUSH_MIN : int.MaxValue;
        double sec = HasRun ? ((Running ? DateTime.Now : RunEnd) - RunStart).TotalSeconds * Speed : 0;
        // a radon in water measurement and a flushing end by themselves
        if (Running && sec >= run_end * 60.0)
        {
            Running = false;
            RunEnd = RunStart.AddSeconds(run_end * 60.0 / Speed);
            sec = run_end * 60.0;
        }
        int min = (int)(sec / 60);
        int water_count = Math.Max(0, Math.Min(4, (min - WATER_PUMP - WATER_WAIT) / 10));
        bool ok = MeasMode == 4 ? water_count == 4 : min >= 10;

        d.Add((byte)(Running ? 1 : 0));
        d.Add(0);
        d.Add((byte)(ok ? 1 : 0));
        d.Add((byte)(min >= 1440 ? 1 : 0));
        d.Add((byte)(min >= 2880 ? 1 : 0));
        Add_Time(d, (HasRun ? RunStart : DateTime.Now) + ClockOffset);
        d.AddRange(BitConverter.GetBytes((UInt16)(min / 1440)));
        d.AddRange(new byte[] { (byte)(min / 60 % 24), (byte)(min % 60), (byte)(sec % 60) });
        d.Add(MeasMode);

        if (MeasMode == 4)
        {
            byte step = 0;
            if (Running) step = (byte)(min < WATER_PUMP ? 1 : min < WATER_PUMP + WATER_WAIT ? 2 : 3);
            d.Add(step);
            d.Add((byte)water_count);
            UInt32 sum = 0;
            for (int i = 0; i < water_count; i++)
            {
                UInt32 bq = 150 + 20 * (UInt32)i;
                sum += bq;
                d.AddRange(BitConverter.GetBytes(bq));
            }
            if (ok) d.AddRange(BitConverter.GetBytes(sum / 4));
        }
        else
        {
            UInt32 peak = Radon_Bq(min);
            for (int m = 10; m <= min; m += 10) peak = Math.Max(peak, Radon_Bq(m));
            d.AddRange(BitConverter.GetBytes(Radon_Bq(min)));
            d.AddRange(BitConverter.GetBytes(Radon_Avg(min - 1440, min)));
            d.AddRange(BitConverter.GetBytes(Radon_Avg(min - 2880, min)));
            d.AddRange(BitConverter.GetBytes(peak));
            d.AddRange(BitConverter.GetBytes((UInt16)512));
            d.AddRange(BitConverter.GetBytes((UInt16)(min * 3)));
            d.AddRange(BitConverter.GetBytes((UInt16)30));
            d.AddRange(BitConverter.GetBytes((UInt16)180));
        }

        d.AddRange(BitConverter.GetBytes(22.5f));
        d.Add(45);
        d.AddRange(BitConverter.GetBytes((UInt16)1013));
        d.AddRange(BitConverter.GetBytes((UInt16)FLUSH_MIN));
    }
}
