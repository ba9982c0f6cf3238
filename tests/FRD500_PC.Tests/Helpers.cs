/*
 * Runs the application's WinForms windows against a simulated device. Line starts socat to link
 * two pseudo-terminals and gives one end's path to the application as its port. A background
 * reader on the other end parses each request frame, logs it in Requests and writes back whatever
 * Answer returns, by default a frame built from Replies. Ui.Run queues each test body onto one STA
 * thread with a fresh Line, then closes forms, waits for receive threads, resets shared static
 * connection flags and rethrows any failure on the caller's thread. Reflection helpers reach
 * private controls, and a timer on the UI thread answers message boxes and file dialogs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using nReg;
using nRS232;
using nStruct;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FRD500_PC.Tests
{
    // The test plays the device at the far end of a socat pseudo-terminal pair: it records the
    // request frames and writes reply frames that it builds itself.
    public class Line : IDisposable
    {
        /// <summary>
        /// The socat link the application is told to open; the test's own end is dev.
        /// </summary>
        public string Port;
        /// <summary>
        /// Each parsed request as (command, data), appended by the reader thread; read it through
        /// Sent, which takes the same lock.
        /// </summary>
        public List<KeyValuePair<byte, byte[]>> Requests = new List<KeyValuePair<byte, byte[]>>();
        /// <summary>
        /// Data bodies that Reply wraps in a frame, keyed by command; tests overwrite entries
        /// between steps, and the reader uses whatever is there at the next request.
        /// </summary>
        public Dictionary<byte, byte[]> Replies = new Dictionary<byte, byte[]>();
        /// <summary>
        /// Runs on the reader thread; returning null writes nothing, which is how a test makes the
        /// device stay silent.
        /// </summary>
        public Func<byte, byte[], byte[]> Answer; // the reply frame to a request, or null
        Process socat;
        FileStream rx, tx;
        string dev;

        public Line(string port = null)
        {
            // A random 8-hex-digit name under the temp folder, so links from earlier tests or runs
            // don't collide.
            dev = Path.Combine(Path.GetTempPath(), "frd_" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Port = port ?? dev + ".app";
            // socat joins two raw ptys with echo off and creates symlinks at Port and dev.
            socat = Process.Start("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", Port, dev));
            // Waits up to 100 × 20 ms = 2 s for both links; if dev never appears, the
            // FileMode.Open below throws.
            for (int i = 0; i < 100 && !(File.Exists(Port) && File.Exists(dev)); i++) Thread.Sleep(20);
            // A buffer of 1 byte, plus the Flush in Write, means each byte is passed on as it
            // arrives instead of being held in a buffer.
            rx = new FileStream(dev, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
            tx = new FileStream(dev, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1);
            Answer = Reply;
            // Defaults: 0x12 gets Para(0, 0), 0x15 a running status with Normal(37), and 0xE0 a
            // single zero byte, which in the layout LogTests.Tables builds is a count of zero
            // tables.
            Replies[0x12] = Para(0, 0);
            Replies[0x15] = Status(0, Normal(37));
            Replies[0xE0] = new byte[1];
            // A background thread, so a reader blocked on the pty does not keep the process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        // a frame of the request's command: the test's reply or no data
        public byte[] Reply(byte cmd, byte[] data)
        {
            return Frame(cmd, Replies.ContainsKey(cmd) ? Replies[cmd] : new byte[0]);
        }

        void Serve()
        {
            // Any exception, such as a read from a stream closed by Dispose, ends the loop
            // silently.
            try
            {
                while (true)
                {
                    while (rx.ReadByte() != 0x02) ;
                    byte cmd = (byte)rx.ReadByte();
                    // Length is little-endian: bytes 03 00 give 3.
                    int size = rx.ReadByte() + rx.ReadByte() * 256;
                    byte[] data = new byte[size];
                    for (int i = 0; i < size; i++) data[i] = (byte)rx.ReadByte();
                    // The checksum byte is consumed but not verified.
                    rx.ReadByte();
                    lock (Requests) Requests.Add(new KeyValuePair<byte, byte[]>(cmd, data));
                    byte[] reply = Answer(cmd, data);
                    // The reply goes out 20 ms after the request has been read.
                    Thread.Sleep(20);
                    if (reply != null) Write(reply);
                }
            }
            catch { }
        }

        // at about the line's byte rate, as a UART would
        void Write(byte[] buf)
        {
            // 58 bytes per chunk with a 10 ms pause gives about 5,800 bytes per second, so long
            // replies reach the application in several pieces.
            for (int i = 0; i < buf.Length; i += 58)
            {
                tx.Write(buf, i, Math.Min(58, buf.Length - i));
                tx.Flush();
                Thread.Sleep(10);
            }
        }

        public static byte[] Frame(byte cmd, byte[] data)
        {
            // Layout: 0x02, command, 2-byte length, data, then a checksum placeholder.
            byte[] f = Bytes((byte)0x02, cmd, (ushort)data.Length, data, (byte)0);
            // Checksum is 0xFF minus (sum of command, length and data bytes mod 256), because %
            // binds before the minus; for Frame(0x12, {7,8,9}) the sum is 18+3+0+7+8+9 = 45, so
            // the byte is 255 − 45 = 210 (0xD2).
            f[f.Length - 1] = (byte)(0xFF - f.Skip(1).Take(f.Length - 2).Sum(b => b) % 256);
            return f;
        }

        // little-endian bytes of bytes, ushorts, uints, floats, byte arrays and ASCII strings
        public static byte[] Bytes(params object[] parts)
        {
            List<byte> r = new List<byte>();
            foreach (object p in parts)
            {
                // Type tests decide the width, so an int falls through to the byte[] cast and
                // throws InvalidCastException; callers therefore cast to byte or ushort and use u
                // or f suffixes.
                if (p is byte) r.Add((byte)p);
                else if (p is ushort) r.AddRange(BitConverter.GetBytes((ushort)p));
                else if (p is uint) r.AddRange(BitConverter.GetBytes((uint)p));
                else if (p is float) r.AddRange(BitConverter.GetBytes((float)p));
                else if (p is string) r.AddRange(Encoding.ASCII.GetBytes((string)p));
                else r.AddRange((byte[])p);
            }
            return r.ToArray();
        }

        // 0x12 reply: mode, unit, identity and parameters
        public static byte[] Para(byte mode, byte unit)
        {
            return Bytes(mode, unit, (byte)1, (byte)1, "SN0000000042", (byte)6, "FRD500", 4.0f, 4.0f, "V1.02 ",
                (byte)0, (byte)3, (byte)5, (byte)5, (byte)5, (byte)10, (byte)5, (byte)10, (byte)1);
        }

        // 0x15 reply, running unless run is 0, results OK, 0d 01:02:03 elapsed; body is the mode's own part
        public static byte[] Status(byte mode, byte[] body, byte run = 1)
        {
            return Bytes(run, (byte)0, (byte)1, (byte)0, (byte)0, (byte)26, (byte)12, (byte)1, (byte)9, (byte)0, (byte)0,
                (ushort)0, (byte)1, (byte)2, (byte)3, mode, body, 22.5f, (byte)45, (ushort)1013, (ushort)120);
        }

        public static byte[] Normal(uint bq)
        {
            // 24 bytes: bq as a uint, two zero uints, bq again, then four zero ushorts.
            return Bytes(bq, 0u, 0u, bq, (ushort)0, (ushort)0, (ushort)0, (ushort)0);
        }

        public byte[][] Sent(byte cmd)
        {
            // Copies the matching data under the lock, because the reader thread may be appending
            // at the same moment.
            lock (Requests) return Requests.Where(r => r.Key == cmd).Select(r => r.Value).ToArray();
        }

        public void Dispose()
        {
            // Kill throws if socat has already exited; that is ignored so the streams and links
            // are still cleaned up.
            try { socat.Kill(); } catch { }
            rx.Dispose();
            tx.Dispose();
            File.Delete(Port);
            File.Delete(dev);
        }
    }

    // Runs every test on one UI thread with a line of its own, closed after the test's forms;
    // message boxes are answered Yes and file dialogs with the next queued name or cancelled;
    // Messages records their texts.
    public static class Ui
    {
        /// <summary>
        /// Texts of answered message boxes, and the file name each file dialog held before it was
        /// filled, in order; cleared at the start of each test.
        /// </summary>
        public static List<string> Messages = new List<string>();
        public static Queue<string> Files = new Queue<string>();
        /// <summary>
        /// Actions run one at a time, in order, on the UI thread.
        /// </summary>
        static BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Thread thread;

        public static void Run(Action<Line> body, string port = null)
        {
            lock (work)
            {
                // The lock makes sure only one UI thread is ever created across tests; the
                // answering timer is queued first so it is created on that thread.
                if (thread == null)
                {
                    thread = new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); });
                    thread.IsBackground = true;
                    // WinForms windows and the common file dialogs need a single-threaded
                    // apartment.
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    work.Add(Start_Answering);
                }
            }
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            // The body runs on the UI thread; its exception is kept so it can be rethrown on the
            // test's own thread.
            work.Add(() =>
            {
                Messages.Clear();
                Files.Clear();
                Line line = new Line(port);
                try { body(line); }
                catch (Exception e) { error = e; }
                finally
                {
                    // Closes in reverse opening order, so dialogs opened later close before their
                    // owners.
                    Form[] forms = Application.OpenForms.Cast<Form>().Reverse().ToArray();
                    foreach (Form f in forms)
                    {
                        // Closing a form that its owner has already disposed can throw; that is
                        // ignored so cleanup goes on.
                        try { f.Close(); } catch { }
                    }
                    cRS232.Set_RS232(false, "");
                    foreach (frmMain f in forms.OfType<frmMain>())
                    {
                        // Waits up to 2 s for each main window's receive thread before the line is
                        // disposed under it.
                        Thread receive = Get<Thread>(f, "THREAD_RS232");
                        if (receive != null) receive.Join(2000);
                    }
                    // These are statics shared by all tests, so they are reset to false for the
                    // next test's Ui.Main wait.
                    cRS232.RecFlag = false;
                    cConf.IsConnectOK = false;
                    line.Dispose();
                    done.Set();
                }
            });
            // The caller blocks until the cleanup in the finally block has finished.
            done.WaitOne();
            // Rethrows with the original stack trace, so the test reports where the body failed.
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        static void Start_Answering()
        {
            // A Forms timer only ticks while the UI thread is pumping messages, which happens
            // inside Until or Pump, or inside a modal dialog's own loop, exactly when a dialog can
            // be waiting.
            System.Windows.Forms.Timer tm = new System.Windows.Forms.Timer();
            tm.Interval = 50;
            tm.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // Matched by runtime type name because these dialog types are internal to the
                    // WinForms implementation; their fields are read by reflection.
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        Messages.Add((string)Get(f, "msgbox_text"));
                        // Setting DialogResult ends the modal loop, so the blocked show call
                        // returns Yes.
                        f.DialogResult = DialogResult.Yes;
                    }
                    else if (f.GetType().Name == "DialogForm")
                    {
                        object dlg = Get(f, "owner");
                        Control name = (Control)Get(dlg, "fileNameComboBox");
                        // Records the name already in the box before replacing it.
                        Messages.Add(name.Text);
                        name.Text = Files.Count > 0 ? Files.Dequeue() : null;
                        // An empty queue leaves no name, which cancels the dialog; otherwise the
                        // dialog's own button is clicked to accept the name.
                        if (name.Text == "") f.DialogResult = DialogResult.Cancel;
                        else ((Button)Get(dlg, "openSaveButton")).PerformClick();
                    }
                }
            };
            tm.Start();
        }

        public static bool Until(Func<bool> cond, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            // Pumps messages between checks so timers, events and replies handled on the UI thread
            // keep running while the test waits.
            while (!cond() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            // Checks once more after the deadline, so the final state decides the result.
            return cond();
        }

        public static void Pump(int ms)
        {
            // The condition is never true, so this just runs the message loop for ms milliseconds.
            Until(() => false, ms);
        }

        public static object Get(object o, string name)
        {
            // Walks up the base types because GetField does not return private fields declared on
            // a base class; a field that is not found throws MissingFieldException.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return fi.GetValue(o);
            }
            throw new MissingFieldException(name);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Get(o, name);
        }

        public static string Text(object o, string name)
        {
            return Get<Control>(o, name).Text;
        }

        // the main window, started with the line's port saved as at the last close (J1)
        public static frmMain Main(Line line)
        {
            // Saves the line's port to the registry before the window is built, so start-up reads
            // it back.
            cConf.COM_PORT_NAME = line.Port;
            cReg.Registry_Write();
            frmMain f = new frmMain();
            f.Show();
            // Ready once at least one 0xE0 request has been seen and RecFlag is false within 5 s;
            // otherwise the test fails here. The extra 100 ms lets the UI settle.
            Assert.True(Until(() => line.Sent(0xE0).Length > 0 && cRS232.RecFlag == false));
            Pump(100);
            return f;
        }

        public static T Owned<T>(Form owner) where T : Form
        {
            // Returns the newest owned form of type T; if none appears within 5 s, Last throws.
            Until(() => owner.OwnedForms.OfType<T>().Any());
            return owner.OwnedForms.OfType<T>().Last();
        }
    }
}
