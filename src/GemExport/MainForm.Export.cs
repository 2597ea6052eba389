namespace GemExport
{
    using System;
    using System.IO;
    using System.Windows.Forms;

    // The export: a first pass over the .gpx file for its counts, then the CSV.
    public partial class MainForm
    {
        public void BeginExport(int mode)
        {
            string fileName = "";
            // The text box is read on the window's thread through Invoke.
            this.Invoke(new MethodInvoker(delegate { fileName = this.TextBoxFile.Text; }));
            string outputName = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName));
            byte[] window = new byte[256];
            byte[] gpsText = new byte[256];
            uint[] lineLengths = new uint[200];
            bool finished = false;
            using (EmEngine engine = new EmEngine())
            using (CGPS convertGPS = new CGPS())
            using (FileStream input = File.OpenRead(fileName))
            {
                convertGPS.Initialize(0, 0, (sbyte)'N');
                convertGPS.SetOutputDeg(Module1.OutputLatLong);
                engine.GPSSurvey = Module1.UI_GPSSurvey;
                engine.ExportAll = Module1.UI_ExportAll;
                engine.StarBlankGPS = Module1.UI_StarBlankGPS;
                engine.Packet_Debug = Module1.Packet_Debug;
                engine.OutputLatLong = Module1.OutputLatLong;
                engine.OutputConductivity = Module1.OutputConductivity;
                engine.OutputInversion = Module1.OutputInversion;
                engine.SupressEMData = Module1.SupressEMData;
                engine.FilterGeology = Module1.FilterGeology;
                engine.GeologyFilterSize = Module1.GeologyFilterSize;
                // The first pass writes nothing; it sets the counts and frequencies the header and
                // the inversion need.
                if (this.ReadPass(engine, input, window, gpsText, lineLengths, convertGPS, null, null))
                {
                    engine.UpdateStatistics();
                    // Capped at 25 for the fixed frequency and data arrays.
                    Module1.NFREQ = Math.Min(engine.num_frequencies, 25);
                    Module1.DATAW = new double[2 * Module1.NFREQ];
                    for (int f = 0; f < Module1.NFREQ; f++)
                    {
                        Module1.daFREQ[f] = engine.Frequency(f);
                        // All in-phase and quadrature data weigh the same.
                        Module1.DATAW[f] = Module1.DATAW[Module1.NFREQ + f] = 1.0;
                    }
                    StreamWriter csv = new StreamWriter(outputName + ".csv");
                    StreamWriter debug = Module1.Packet_Debug ? new StreamWriter(outputName + ".txt") : null;
                    try
                    {
                        // 0 writes '#', 1 writes ';', any larger value writes no comment line.
                        if (Module1.UI_CommentSymbol < 2)
                        {
                            csv.WriteLine("{0} {1},sn:{2},fw:{3},{4}{5}", Module1.UI_CommentSymbol == 0 ? "#" : ";", Path.GetFileName(fileName),
                                engine.DSPCOM_Serial, engine.DSPCOM_FWVersion, engine.FetchTime(), engine.FileStatistics);
                        }
                        engine.WriteHeader(csv);
                        // The second pass must start from the same state as the first.
                        engine.Rewind();
                        if (this.ReadPass(engine, input, window, gpsText, lineLengths, convertGPS, csv, debug))
                        {
                            engine.FlushList(csv, debug);
                            engine.UpdateStatistics();
                            finished = true;
                        }
                    }
                    finally
                    {
                        csv.Close();
                        if (debug != null)
                        {
                            debug.Close();
                        }
                    }
                }
                // 105 lies past any percentage ReadPass reports.
                this.backgroundWorker1.ReportProgress(finished ? 105 : 0, finished ? engine.FileStatistics : "Export Aborted");
            }
        }

        // One pass over the file through the 256-byte window; false when the export was aborted.
        private unsafe bool ReadPass(EmEngine engine, FileStream input, byte[] window, byte[] gpsText, uint[] lineLengths, CGPS convertGPS, StreamWriter csv, StreamWriter debug)
        {
            int pass = csv == null ? 0 : 1;
            int have = 0;
            int percent = -1;
            int length;
            input.Position = 0;
            fixed (byte* a = window, b = gpsText)
            fixed (uint* lines = lineLengths)
            {
                while (true)
                {
                    // Fills the window up to 256 bytes, or as far as the file goes.
                    while (have < 256 && (length = input.Read(window, have, 256 - have)) > 0)
                    {
                        have += length;
                    }
                    // Stops at the end of data, or at a packet starting with 0x47 whose length
                    // byte exceeds the bytes left.
                    if (have == 0 || (*a == 0x47 && *(a + 1) > have))
                    {
                        return true;
                    }
                    if (this.backgroundWorker1.CancellationPending)
                    {
                        return false;
                    }
                    length = csv == null ? engine.PreRunPacket(a, b, lines, convertGPS) : engine.FindPacket(a, b, lines, csv, debug, debug, convertGPS);
                    // No packet recognised: skip one byte and count it.
                    if (length == 0)
                    {
                        engine.skippedBytes++;
                        length = 1;
                    }
                    else if (csv != null)
                    {
                        engine.ProcessList(csv, debug, false);
                    }
                    engine.shiftBuffer(a, length);
                    have -= length;
                    // Pass 1 reports 0-50 and pass 2 reports 50-100; with 250 of 1000 bytes
                    // consumed, pass 1 reports 62; Max guards an empty file.
                    int done = (int)(50 * pass + 50 * (input.Position - have) / Math.Max(1, input.Length));
                    if (done != percent)
                    {
                        percent = done;
                        this.backgroundWorker1.ReportProgress(percent, "Exporting " + percent + "%");
                    }
                }
            }
        }
    }
}
