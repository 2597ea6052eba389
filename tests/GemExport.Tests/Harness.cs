/*
 * Scaffolding that drives the export program end to end. Gpx builds a .gpx byte stream packet by
 * packet, with header, padding and checksum, and Save writes it to a fresh temporary folder.
 * Window queues each test onto one STA thread, resets Module1's static state and shows a new
 * MainForm. Its helpers set controls, press buttons and pump messages until the background export
 * ends. Csv turns the exported lines into one dictionary per row, keyed by header name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GemExport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GemExport.Tests
{
    // Writes .gpx packets as the sensor lays them out, with their checksums.
    public class Gpx
    {
        /// <summary>
        /// Holds every packet and raw byte in call order until Save.
        /// </summary>
        private readonly MemoryStream data = new MemoryStream();

        public Gpx Packet(byte code, byte[] payload)
        {
            // The length is an 8-byte header plus the payload, rounded up to even for the 16-bit
            // sum. A 4-byte FID payload makes 12 bytes and a 5-byte payload makes 14.
            int length = (8 + payload.Length + 1) & ~1;
            byte[] packet = new byte[length];
            packet[0] = 0x47;
            packet[1] = (byte)length;
            packet[3] = code;
            payload.CopyTo(packet, 8);
            uint sum = 0;
            // One's-complement sum of little-endian 16-bit words over the whole packet, taken
            // while the checksum bytes are still zero.
            for (int i = 0; i < length; i += 2)
            {
                sum += (uint)(packet[i] | packet[i + 1] << 8);
            }
            // Folds carries back into the low 16 bits until none remain.
            while (sum >> 16 != 0)
            {
                sum = (sum & 0xffff) + (sum >> 16);
            }
            // The inverted sum is stored low byte first in bytes 6 and 7.
            packet[6] = (byte)~sum;
            packet[7] = (byte)(~sum >> 8);
            data.Write(packet, 0, length);
            return this;
        }

        /// <summary>
        /// Appends bytes without a header, for stray or damaged data.
        /// </summary>
        public Gpx Raw(params byte[] bytes)
        {
            data.Write(bytes, 0, bytes.Length);
            return this;
        }

        public Gpx Freqs(byte multiplier, params ushort[] values)
        {
            // Byte 0 holds the count and byte 1 the multiplier. The values start at byte 8 in the
            // machine's byte order.
            byte[] payload = new byte[8 + 2 * values.Length];
            payload[0] = (byte)values.Length;
            payload[1] = multiplier;
            Buffer.BlockCopy(values, 0, payload, 8, 2 * values.Length);
            return Packet(56, payload);
        }

        public Gpx Version(string serial, string firmware, string name)
        {
            // Serial, firmware and name go in as NUL-terminated ASCII strings.
            return Packet(53, Encoding.ASCII.GetBytes(serial + "\0" + firmware + "\0" + name + "\0"));
        }

        public Gpx Fid(int mark)
        {
            return Packet(6, BitConverter.GetBytes(mark));
        }

        // An EM sample at time seconds after midnight (code 32, or code 80 with a temperature).
        public Gpx Em(double seconds, byte line, float[] iq, float? temperature = null)
        {
            byte[] payload = new byte[24 + 4 * iq.Length];
            // Time is stored in units of 0.1 ms, so 36000.1 s becomes 360001000.
            BitConverter.GetBytes((uint)Math.Round(seconds * 10000)).CopyTo(payload, 0);
            if (temperature.HasValue)
            {
                BitConverter.GetBytes(temperature.Value).CopyTo(payload, 4);
            }
            // A temperature moves the line, pair count and values 8 bytes further in. Without one,
            // the last 8 payload bytes stay zero.
            payload[temperature.HasValue ? 22 : 14] = line;
            payload[temperature.HasValue ? 23 : 15] = (byte)(iq.Length / 2);
            Buffer.BlockCopy(iq, 0, payload, temperature.HasValue ? 24 : 16, 4 * iq.Length);
            return Packet(temperature.HasValue ? (byte)80 : (byte)32, payload);
        }

        // A GGA sentence split over two code-34 packets; a bad checksum when wrong is set.
        public Gpx Gga(double utc, double latitude, double longitude, int quality, bool wrong = false)
        {
            // Degrees gives ddmm.mmmmmm form: 45.0001 becomes 4500.006, and 75.0002 is written
            // with five integer digits as 07500.012.
            string body = string.Format(CultureInfo.InvariantCulture, "GPGGA,{0:000000.00},{1:0000.000000},{2},{3:00000.000000},{4},{5},08,0.9,100.0,M,-34.0,M,,",
                utc, Degrees(latitude), latitude < 0 ? "S" : "N", Degrees(longitude), longitude < 0 ? "W" : "E", quality);
            // The checksum is the XOR of every character between '$' and '*'; setting wrong flips
            // its low bit.
            int sum = body.Aggregate(0, (s, c) => s ^ c) ^ (wrong ? 1 : 0);
            byte[] text = Encoding.ASCII.GetBytes("$" + body + "*" + sum.ToString("X2") + "\r\n");
            // The first 30 bytes go in one packet and the rest in a second.
            return Packet(34, text.Take(30).ToArray()).Packet(34, text.Skip(30).ToArray());
        }

        private static double Degrees(double value)
        {
            value = Math.Abs(value);
            return Math.Floor(value) * 100 + (value - Math.Floor(value)) * 60;
        }

        public string Save()
        {
            // Each file gets a new GUID folder but keeps the name survey.gpx, which the info line
            // shows. The .csv and .txt written beside it stay apart from other tests' files.
            string path = Path.Combine(Path.GetTempPath(), "gemexport-" + Guid.NewGuid().ToString("N"), "survey.gpx");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, data.ToArray());
            return path;
        }
    }

    // The program's window on a thread of its own, driven as a user drives it.
    public class Window : IDisposable
    {
        public readonly MainForm Form;

        // Mono's Windows Forms keeps one UI thread for the process, so every test runs on it.
        private static readonly System.Collections.Concurrent.BlockingCollection<Action> Tests = StartUiThread();

        /// <summary>
        /// Starts one background STA thread that runs queued tests one at a time, in the order they
        /// were added.
        /// </summary>
        private static System.Collections.Concurrent.BlockingCollection<Action> StartUiThread()
        {
            var queue = new System.Collections.Concurrent.BlockingCollection<Action>();
            Thread thread = new Thread(() =>
            {
                foreach (Action test in queue.GetConsumingEnumerable())
                {
                    test();
                }
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return queue;
        }

        /// <summary>
        /// Blocks the caller until the test has run on the UI thread, then rethrows any failure
        /// there so the test framework sees it.
        /// </summary>
        public static void Run(Action<Window> test)
        {
            Exception failure = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                Tests.Add(() =>
                {
                    try
                    {
                        // Module1 starts anew as in a new run of the program.
                        foreach (FieldInfo field in typeof(Module1).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
                        {
                            // Value-type fields go back to their default and references to null
                            // before the static constructor runs again.
                            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                        }
                        typeof(Module1).TypeInitializer.Invoke(null, null);
                        using (Window window = new Window())
                        {
                            test(window);
                        }
                    }
                    catch (Exception e)
                    {
                        failure = e;
                    }
                    // Set after the catch, so the waiting thread is released whether the test
                    // passed or threw.
                    done.Set();
                });
                done.WaitOne();
            }
            if (failure != null)
            {
                // The inner exception keeps the UI thread's stack.
                throw new Exception(failure.Message, failure);
            }
        }

        public Window()
        {
            Form = new MainForm();
            Form.Show();
            // Lets the form's startup handlers run before the test begins.
            Application.DoEvents();
        }

        public T Get<T>(string name)
        {
            // Reads a MainForm field by name, public or not; an unknown name ends in a
            // NullReferenceException.
            return (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);
        }

        public void Click(string control)
        {
            // Calls the protected OnClick so Click handlers run for any control, picture boxes
            // included.
            typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Get<Control>(control), new object[] { EventArgs.Empty });
            Application.DoEvents();
        }

        public void Set(string box, bool value)
        {
            // Anything that is not a CheckBox is taken as a RadioButton.
            CheckBox check = Get<ButtonBase>(box) as CheckBox;
            if (check != null)
            {
                check.Checked = value;
            }
            else
            {
                Get<RadioButton>(box).Checked = value;
            }
            // Pumping lets CheckedChanged handlers update the form before the next step.
            Application.DoEvents();
        }

        public void Type(string box, string text)
        {
            Get<TextBox>(box).Text = text;
        }

        public void Survey(int index)
        {
            Get<ComboBox>("ServeyTypeBox").SelectedIndex = index;
        }

        // Exports the file as Export Data does and returns the CSV's lines.
        public string[] Export(string path)
        {
            Press(path);
            Wait();
            return File.ReadAllLines(Path.ChangeExtension(path, ".csv"));
        }

        // Presses Export Data with the file named in the file box.
        public void Press(string path)
        {
            Get<TextBox>("TextBoxFile").Text = path;
            Get<Button>("buttonProcess").Enabled = true;
            Click("buttonProcess");
        }

        // Opens the file through Open File, answering the program's dialog as a user does.
        public void Open(string path)
        {
            // Click blocks while the program's dialog is modal. A timer ticking inside that
            // dialog's message loop fills in the file name and presses Open.
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form);
                if (dialog != null)
                {
                    timer.Stop();
                    // The file-name box is the plain ComboBox that is still empty.
                    dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = path;
                    dialog.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                }
            };
            timer.Start();
            Click("buttonFileOpen");
            timer.Dispose();
        }

        public void Wait()
        {
            // The worker's completion is handled on this thread, so messages must keep being
            // pumped. Sleep(1) stops the loop spinning flat out.
            while (Form.backgroundWorker1.IsBusy)
            {
                Application.DoEvents();
                Thread.Sleep(1);
            }
            // One last pump after the worker stops lets queued updates such as the status text
            // land.
            Application.DoEvents();
        }

        public string Status
        {
            // The first status strip item holds the status text.
            get { return Get<StatusStrip>("statusStrip1").Items[0].Text; }
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }

    public static class Csv
    {
        // The rows below the info line and the header, as numbers by column name ("*" stays NaN).
        public static List<Dictionary<string, double>> Rows(string[] lines)
        {
            // The header is the first line not starting with '#' or ';', so an info line may or
            // may not come before it.
            string[] header = lines.First(l => !l.StartsWith("#") && !l.StartsWith(";")).Split(',');
            return lines.SkipWhile(l => l.StartsWith("#") || l.StartsWith(";")).Skip(1).Select(l =>
            {
                string[] cells = l.Split(',');
                // Every row must have as many cells as the header.
                Assert.Equal(header.Length, cells.Length);
                var row = new Dictionary<string, double>();
                for (int i = 0; i < header.Length; i++)
                {
                    double value;
                    // Cells that don't parse, such as '*', become NaN, and a repeated header name
                    // keeps its last cell.
                    row[header[i]] = double.TryParse(cells[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : double.NaN;
                }
                return row;
            }).ToList();
        }
    }
}
