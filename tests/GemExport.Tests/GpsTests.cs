/*
 * Checks how GPS fixes position the samples. Track builds a file of EM samples between GGA fixes,
 * and Fix gives each fix's expected position from the program's own CGPS converter. The tests
 * check that positions are interpolated between fixes, written in UTM or in degrees, and that
 * samples outside the fixes are dropped or left unplaced depending on the survey type.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GemExport.Tests
{
    public class GpsTests
    {
        // Fixes of quality 2 move along a straight track; ten 10 Hz samples come before each fix,
        // five more before the first and after the last, and one sentence has a wrong checksum.
        private static string Track()
        {
            Gpx file = new Gpx().Freqs(10, 45);
            int n = 0;
            for (int fix = 0; fix <= 4; fix++)
            {
                // There are five samples before fix 0 and ten before each of fixes 1–4. n runs on
                // across fixes and reaches 45 before the last five.
                for (int k = 0; k < (fix == 0 ? 5 : 10); k++, n++)
                {
                    file.Em(36000 + 0.1 * n, 1, new float[] { n, 2 * n });
                }
                file.Gga(100000 + fix, 45 + 0.0001 * fix, -75 + 0.0002 * fix, 2);
                if (fix == 2)
                {
                    // A far-off fix with a bad checksum sits between fixes 2 and 3. It must not
                    // bend the track, and the label counts it as one error.
                    file.Gga(100002.5, 46, -76, 2, wrong: true);
                }
            }
            for (int k = 0; k < 5; k++, n++)
            {
                file.Em(36000 + 0.1 * n, 1, new float[] { n, 2 * n });
            }
            return file.Save();
        }

        // The position of each fix as the program's grid converter gives it.
        private static unsafe double[] Fix(int fix, bool latLong)
        {
            using (CGPS convert = new CGPS())
            {
                // Each call uses a fresh converter. Fix 0 is converted before the fix asked for,
                // and only the second result is kept.
                convert.Initialize(0, 0, (sbyte)'N');
                convert.SetOutputDeg(latLong);
                double north, east;
                convert.ConvertLatLongToUTM(45, -75, &north, &east, 2);
                convert.ConvertLatLongToUTM(45 + 0.0001 * fix, -75 + 0.0002 * fix, &north, &east, 2);
                // The position is returned as easting then northing, or longitude then latitude,
                // matching the column order.
                return new[] { east, north };
            }
        }

        [Theory]
        [InlineData(0, false, true)]
        [InlineData(0, true, true)]
        [InlineData(1, false, true)]
        [InlineData(1, false, false)]
        public void FixesPlaceTheSamplesOnTheTrack(int survey, bool latLong, bool star)
        {
            string path = Track();
            Window.Run(w =>
            {
                w.Survey(survey);
                w.Set("InversionBox", false);
                w.Set("latBox1", latLong);
                w.Set("starCheckBox", star);
                string[] lines = w.Export(path);
                Assert.Contains("Time:10:00-", lines[0]);
                string[] position = latLong ? new[] { "Longitude", "Latitude" } : new[] { "Easting", "Northing" };
                Assert.StartsWith(position[0] + "," + position[1] + ",Line,Mark,Time", lines[1]);
                var rows = Csv.Rows(lines);
                // Survey 0 keeps only the 40 samples between the first and last fix (n = 5–44);
                // survey 1 keeps all 50.
                Assert.Equal(Enumerable.Range(survey == 0 ? 5 : 0, survey == 0 ? 40 : 50).Select(n => (double)n), rows.Select(r => r["I_450"]));
                if (survey == 1)
                {
                    var unplaced = rows.Take(5).Concat(rows.Skip(45)).ToList();
                    // Samples before fix 0 and after fix 4 get no position. They show '*' (read as
                    // NaN) with starCheckBox and 0 without it.
                    Assert.All(unplaced, r => Assert.Equal(star ? double.NaN : 0, r[position[0]]));
                    Assert.Contains(star ? "*,*," : "0,0,", lines[2]);
                    rows = rows.Skip(5).Take(40).ToList();
                }
                double tolerance = latLong ? 1e-7 : 0.01;
                for (int fix = 1; fix <= 4; fix++)
                {
                    double[] expected = Fix(fix, latLong), previous = Fix(fix - 1, latLong);
                    for (int k = 0; k < 10; k++)
                    {
                        // The sample just before a fix lies on it; the others in between, in order.
                        var row = rows[10 * (fix - 1) + k];
                        for (int axis = 0; axis < 2; axis++)
                        {
                            // For example, fix 1 with k = 4 sits 5/10 of the way from fix 0, and k
                            // = 9 lands on fix 1 itself.
                            double along = previous[axis] + (expected[axis] - previous[axis]) * (k + 1) / 10.0;
                            Assert.Equal(along, row[position[axis]], tolerance * 2);
                        }
                    }
                }
                // GPS:12 matches the six sentences at two code-34 packets each.
                Assert.StartsWith("Samples:50,GPS:12,Errors:1,", w.Get<Label>("labelSize").Text);
            });
        }

        [Fact]
        public void SouthernNorthingsCountFromTheFalseNorthing()
        {
            string path = new Gpx().Freqs(10, 45).Gga(100000, -45, -75, 2).Em(36000, 1, new float[] { 1, 2 }).Gga(100001, -45, -75, 2).Save();
            Window.Run(w =>
            {
                w.Survey(0);
                w.Set("InversionBox", false);
                var row = Csv.Rows(w.Export(path)).Single();
                // -75° is a UTM zone central meridian, so the easting is exactly 500000.
                Assert.Equal(500000, row["Easting"], 2);
                // South of the equator the northing counts down from the 10,000,000 m false
                // northing.
                Assert.Equal(5017049.60, row["Northing"], 2);
            });
        }
    }
}
