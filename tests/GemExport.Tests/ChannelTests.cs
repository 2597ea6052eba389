/*
 * Checks the derived channels in the CSV. Each test builds a synthetic .gpx file with Gpx and
 * exports it through the real window. It then compares the conductivity or geology-filtered
 * columns with values worked out here from the same input.
 */
using System;
using System.Linq;
using Xunit;

namespace GemExport.Tests
{
    public class ChannelTests
    {
        [Fact]
        public void ConductivityFollowsTheLowInductionNumberFormula()
        {
            // A multiplier of 10 turns the values 45, 300 and 2000 into the 450, 3000 and 20000
            // columns read below.
            Gpx file = new Gpx().Freqs(10, 45, 300, 2000);
            for (int n = 1; n <= 3; n++)
            {
                file.Em(36000 + 0.1 * n, 1, new float[] { 5, 100 * n, 5, 300 * n, 5, 900 * n });
            }
            string path = file.Save();
            Window.Run(w =>
            {
                w.Survey(2);
                w.Set("InversionBox", false);
                w.Set("CoductivityBox", true);
                foreach (double separation in new[] { 1.66, 2.0 })
                {
                    // Invariant culture keeps the decimal point a '.' whatever the machine's
                    // culture.
                    w.Type("textBoxCoilSep", separation.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    var rows = Csv.Rows(w.Export(path));
                    Assert.Equal(3, rows.Count);
                    foreach (var row in rows)
                    {
                        foreach (int f in new[] { 450, 3000, 20000 })
                        {
                            // sigma = 4·Q·1e-6 / (2πf·μ0·s²) with μ0 = 4π·1e-7. For n = 1, f = 450
                            // and s = 2, Q = 100 gives sigma ≈ 0.02814, so Cond_450 should read
                            // about 28.14.
                            double sigma = 4 * row["Q_" + f] * 1e-6 / (2 * Math.PI * f * 4e-7 * Math.PI * separation * separation);
                            Assert.Equal(sigma * 1000, row["Cond_" + f], 3);
                        }
                    }
                }
            });
        }

        // A constant background with a slow drift, a one-sample spike at 30 s and a 3 s wide
        // bump of 20 at 45 s, in 10 Hz samples over 60 s.
        [Theory]
        [InlineData("5", 20)]
        [InlineData("1", 0)]
        public void FilterGeologyTakesOutTheRollingMedian(string seconds, double bumpCentre)
        {
            Gpx file = new Gpx().Freqs(10, 45);
            for (int n = 0; n < 600; n++)
            {
                float target = n == 300 ? 40 : (n >= 435 && n <= 465 ? 20 : 0);
                file.Em(36000 + 0.1 * n, 1, new float[] { 100 + 0.001f * n + target, 50 + target });
            }
            string path = file.Save();
            Window.Run(w =>
            {
                w.Survey(2);
                w.Set("InversionBox", false);
                w.Set("GeologyBox", true);
                w.Type("textBoxGeology", seconds);
                var rows = Csv.Rows(w.Export(path));
                Assert.Equal(600, rows.Count);
                // X runs evenly from 0 to 10 over the 600 rows.
                Assert.Equal(Enumerable.Range(0, 600).Select(n => 10 * n / 599.0), rows.Select(r => r["X"]), new Tolerance(0.006));
                // The lone spike survives the filter in both channels.
                Assert.Equal(40, rows[300]["Q_450"], 1);
                Assert.Equal(40, rows[300]["I_450"], 1);
                // A 5 s setting leaves the bump standing at 20, while a 1 s setting takes it out.
                Assert.Equal(bumpCentre, rows[450]["Q_450"], 1);
                Assert.All(rows.Where((r, n) => n != 300 && (n < 400 || n > 500)), r =>
                {
                    Assert.InRange(r["Q_450"], -0.01, 0.01);
                    Assert.InRange(r["I_450"], -0.06, 0.06);
                });
            });
        }

        /// <summary>
        /// Compares doubles within an absolute limit, so whole sequences can be compared with
        /// Assert.Equal.
        /// </summary>
        private class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            private readonly double limit;

            public Tolerance(double limit)
            {
                this.limit = limit;
            }

            public bool Equals(double a, double b)
            {
                return Math.Abs(a - b) < limit;
            }

            public int GetHashCode(double value)
            {
                // Every value hashes alike, so two values that Equals calls near are never told
                // apart by their hash.
                return 0;
            }
        }
    }
}
