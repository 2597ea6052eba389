using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GemExport.Tests
{
    public class ExportTests
    {
        // Three lines of three 10 Hz samples with FID marks, a frequency, a version and stray or
        // corrupt bytes between the packets.
        private static string Survey()
        {
            // Frequencies 45 and 300 with a multiplier of 10 give the 450 and 3000 columns.
            Gpx file = new Gpx().Version("SN123", "1.2.3", "Sensor").Freqs(10, 45, 300);
            // Stray bytes, one of them the 0x47 that starts every packet, come before the samples.
            file.Raw(0x12, 0x47, 0x20, 0xaa, 0x55, 0x01, 0x02, 0x03);
            for (int n = 0; n < 9; n++)
            {
                if (n % 3 == 0)
                {
                    // A mark comes before every third sample: 7, 8 and 9, one per line.
                    file.Fid(n / 3 + 7);
                }
                file.Em(36000 + 0.1 * n, (byte)(n / 3 + 1), new float[] { n, 10 * n, 100 + n, 200 + n });
            }
            byte[] corrupt = File.ReadAllBytes(new Gpx().Fid(99).Save());
            // Flipping payload byte 1 of a separately built FID packet leaves its checksum wrong.
            corrupt[9] ^= 0xff;
            return file.Raw(corrupt).Em(36001, 4, new float[] { 1, 2, 3, 4 }).Save();
        }

        [Theory]
        [InlineData("radioNW", false, false, "100,105,110,110,105,100,100,105,110", "200,200,200,198,198,198,196,196,196")]
        [InlineData("radioSE", true, true, "100,100,100,98,98,98,96,96,96", "200,205,210,200,205,210,200,205,210")]
        [InlineData("radioNE", false, true, "100,95,90,100,95,90,100,95,90", "200,200,200,198,198,198,196,196,196")]
        [InlineData("radioSW", true, false, "100,100,100,102,102,102,104,104,104", "200,205,210,210,205,200,200,205,210")]
        public void DeadReckoningLaysTheLinesOnTheGrid(string corner, bool vertical, bool unidirectional, string x, string y)
        {
            string path = Survey();
            Window.Run(w =>
            {
                w.Survey(2);
                w.Set("InversionBox", false);
                w.Set(corner, true);
                w.Set(vertical ? "radioVertical" : "radioHorizontal", true);
                w.Set(unidirectional ? "radioUnidirectional" : "radioBidirectional", true);
                w.Type("textXStart", "100");
                w.Type("textYStart", "200");
                w.Type("textLSpacing", "2");
                string[] lines = w.Export(path);
                // 36000 s after midnight is 10:00, and the line-4 sample at 36001 s still reads
                // 10:00.
                Assert.StartsWith("# survey.gpx,sn:SN123,fw:1.2.3,Time:10:00-10:00,Samples:10,GPS:0,Errors:2", lines[0]);
                Assert.Equal("X,Y,Line,Mark,Time,I_450,Q_450,I_3000,Q_3000", lines[1]);
                // Only the first nine rows are compared; the tenth is the line-4 sample.
                var rows = Csv.Rows(lines).Take(9).ToList();
                // Start (100, 200) and spacing 2 are used. For radioNW, horizontal and
                // bidirectional, X goes 100, 105, 110 and then back, while Y drops by 2 per line.
                Assert.Equal(x, string.Join(",", rows.Select(r => r["X"])));
                Assert.Equal(y, string.Join(",", rows.Select(r => r["Y"])));
                Assert.Equal(Enumerable.Range(0, 9).Select(n => (double)(10 * n)), rows.Select(r => r["Q_450"]));
                Assert.Equal(Enumerable.Range(0, 9).Select(n => (double)(200 + n)), rows.Select(r => r["Q_3000"]));
                // Each FID mark carries over to the samples that follow it.
                Assert.Equal(new double[] { 7, 7, 7, 8, 8, 8, 9, 9, 9 }, rows.Select(r => r["Mark"]));
                // Samples at 36000.0 to 36000.8 s all read 100000.
                Assert.All(rows, r => Assert.Equal(100000, r["Time"]));
                Assert.StartsWith("Samples:10,GPS:0,Errors:2,", w.Get<Label>("labelSize").Text);
            });
        }

        [Fact]
        public void ExcludeEmDataDropsTheEmColumns()
        {
            string path = Survey();
            Window.Run(w =>
            {
                w.Survey(2);
                w.Set("InversionBox", false);
                w.Set("CoductivityBox", true);
                w.Set("checkBoxSupressEM", true);
                // Index 2 writes no info line. The first line is therefore the header, and the 11
                // lines are that header plus ten rows.
                w.Get<ComboBox>("CommentSymbol").SelectedIndex = 2;
                string[] lines = w.Export(path);
                Assert.Equal("X,Y,Line,Mark,Time,Cond_450,Cond_3000", lines[0]);
                Assert.Equal(11, lines.Length);
            });
        }

        [Fact]
        public void DebugDataListsThePackets()
        {
            string path = Survey();
            Window.Run(w =>
            {
                w.Click("pictureBox2");
                w.Survey(2);
                w.Set("debugBox", true);
                // Index 1 starts the info line with ';' instead of the '#' seen in the grid test.
                w.Get<ComboBox>("CommentSymbol").SelectedIndex = 1;
                string[] lines = w.Export(path);
                Assert.StartsWith("; survey.gpx", lines[0]);
                // Inversion stays on here, so the inversion columns end the header.
                Assert.EndsWith(",Res_1,Res_2,Res_3,Thk_1,Thk_2,Misfit", lines[1]);
                // The listing is written beside the input file with a .txt extension.
                string listing = File.ReadAllText(Path.ChangeExtension(path, ".txt"));
                Assert.Contains("DSPCOM_VERSION_DATA #sn: SN123 fw: 1.2.3", listing);
                Assert.Contains("DSPCOM_FID_CODE:7", listing);
                Assert.Contains("Unusable Bytes", listing);
                // There is one NEM line and one inversion line for each of the ten EM samples.
                Assert.Equal(10, listing.Split('\n').Count(l => l.Contains("DSPCOM_NEM_DATA:40")));
                Assert.Equal(10, listing.Split('\n').Count(l => l.StartsWith("NGEM=1,NFREQ=2,NLAY=3")));
            });
        }

        [Fact]
        public void ASecondPressAbortsTheExport()
        {
            Gpx file = new Gpx().Freqs(10, 45, 300);
            // A thousand samples make the export long enough to stop midway.
            for (int n = 0; n < 1000; n++)
            {
                file.Em(36000 + 0.1 * n, 1, new float[] { 10, 20, 30, 40 });
            }
            string path = file.Save();
            Window.Run(w =>
            {
                w.Survey(2);
                w.Press(path);
                Assert.Equal("Abort Export", w.Get<Button>("buttonProcess").Text);
                int percent = 0;
                // Pumps messages until the status passes 55% or the worker ends. A status that
                // TryParse can't read sets percent back to 0.
                while (w.Form.backgroundWorker1.IsBusy && percent < 55)
                {
                    Application.DoEvents();
                    int.TryParse(w.Status.Replace("Exporting ", "").TrimEnd('%'), out percent);
                }
                // The button reads Abort Export at this point, so this second click stops the
                // worker.
                w.Click("buttonProcess");
                w.Wait();
                Assert.Equal("Export Aborted", w.Status);
                Assert.Equal("Export Data", w.Get<Button>("buttonProcess").Text);
                // The partial CSV holds fewer lines than there are samples.
                Assert.True(File.ReadAllLines(Path.ChangeExtension(path, ".csv")).Length < 1000);
            });
        }

        [Fact]
        public void AFailedExportIsReported()
        {
            string path = Survey();
            // Deleting the input makes the export fail.
            File.Delete(path);
            Window.Run(w =>
            {
                w.Survey(2);
                w.Press(path);
                w.Wait();
                Assert.StartsWith("Export Failed: ", w.Status);
                Assert.Equal("Export Data", w.Get<Button>("buttonProcess").Text);
            });
        }
    }
}
