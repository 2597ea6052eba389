/*
 * Checks a layered-earth forward model and the inversion built on it. Response sets Module1's
 * shared static settings to get one in-phase and quadrature pair; LayeredEarth runs it over five
 * frequencies to write a survey file, which the window exports so the fitted layers can be
 * compared with the model that made the data.
 */
using System;
using System.Linq;
using Xunit;

namespace GemExport.Tests
{
    public class InversionTests
    {
        /// <summary>
        /// Hundreds of hertz, so the model runs at 400 Hz to 64 kHz once LayeredEarth multiplies by
        /// 100.
        /// </summary>
        private static readonly ushort[] Frequencies = { 4, 16, 64, 256, 640 };     // x 100 Hz

        /// <summary>
        /// Every call overwrites Module1's static geometry, layer count and frequency; parm holds
        /// resistivities first and then thicknesses, as the arrays below show.
        /// </summary>
        private static double[] Response(double[] parm, int layers, int orientation, double frequency)
        {
            Module1.COILGEO = new double[] { 1.66, 1.0, orientation, 0, 0 };
            Module1.NLAY = layers;
            Module1.NFREQ = 1;
            Module1.daFREQ[0] = frequency;
            double[] inphase = new double[1], quadrature = new double[1];
            Module1.Forward(parm, inphase, quadrature);
            return new[] { inphase[0], quadrature[0] };
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void TheForwardModelMeetsTheHalfSpaceLimitAtHeight(int orientation)
        {
            double z = 1.0 / 1.66;
            double r = orientation == 0 ? 1 / Math.Sqrt(4 * z * z + 1) : Math.Sqrt(4 * z * z + 1) - 2 * z;
            // Low induction quadrature ω μ0 σ s²/4 in ppm, scaled by r for the height: with z
            // about 0.602, r is about 0.639 for orientation 0 and 0.361 for 1, giving about 0.0347
            // and 0.0196 ppm.
            double expected = 2 * Math.PI * 10 * 4e-7 * Math.PI * 0.001 * 1.66 * 1.66 / 4 * r * 1e6;
            double[] halfSpace = Response(new double[] { 1000, 0, 0, 0 }, 1, orientation, 10);
            Assert.Equal(expected, halfSpace[1], expected * 1e-3);
            // At this low induction the in-phase part must stay under 1% of the quadrature.
            Assert.True(Math.Abs(halfSpace[0]) < 0.01 * halfSpace[1]);
            // Two layers of the same resistivity are the half-space at any frequency.
            double[] twoLayers = Response(new double[] { 30, 30, 2, 0, 0, 0, 0, 0 }, 2, orientation, 50000);
            double[] same = Response(new double[] { 30, 0, 0, 0 }, 1, orientation, 50000);
            Assert.Equal(same[0], twoLayers[0], Math.Abs(same[0]) * 1e-9);
            Assert.Equal(same[1], twoLayers[1], Math.Abs(same[1]) * 1e-9);
        }

        // Samples made with the forward model from the given earth.
        private static string LayeredEarth(int orientation, int layers, params double[] model)
        {
            Gpx file = new Gpx().Freqs(100, Frequencies);
            // Ten floats per reading, in-phase then quadrature for each frequency in order.
            float[] iq = Frequencies.SelectMany(f => Response(model, layers, orientation, 100 * f)).Select(v => (float)v).ToArray();
            for (int n = 0; n < 3; n++)
            {
                // Three equal readings whose first argument steps by 0.1.
                file.Em(36000 + 0.1 * n, 1, iq);
            }
            return file.Save();
        }

        [Theory]
        [InlineData(0, "1.0")]
        [InlineData(1, "1.0")]
        [InlineData(0, "0")]
        public void TheInversionFindsTheLayeredEarth(int orientation, string thicknessWeight)
        {
            // 100 ohm-m over 10 ohm-m, top layer 2 m.
            string path = LayeredEarth(orientation, 2, 100, 10, 2, 0, 0, 0, 0, 0);
            Window.Run(w =>
            {
                w.Survey(2);
                w.Set(orientation == 1 ? "RadioOrientVertical" : "RadioOrientHorizontal", true);
                w.Type("textBoxNumberLayer", "2");
                w.Type("textBoxInitResistivities", "50,50");
                w.Type("textBoxInitThickness", "3");
                w.Type("textBoxWeightResistivities", "1.0,1.0");
                w.Type("textBoxWeightThickness", thicknessWeight);
                string[] lines = w.Export(path);
                // The header is the second line, ending with the inversion columns in this order.
                Assert.EndsWith(",Res_1,Res_2,Thk_1,Misfit", lines[1]);
                foreach (var row in Csv.Rows(lines))
                {
                    // A zero thickness weight must hold the thickness at its starting value of 3.
                    if (thicknessWeight == "0")
                    {
                        Assert.Equal(3, row["Thk_1"]);
                        continue;
                    }
                    // Otherwise each value must land within 3% of the model.
                    Assert.InRange(row["Res_1"], 97, 103);
                    Assert.InRange(row["Res_2"], 9.7, 10.3);
                    Assert.InRange(row["Thk_1"], 1.94, 2.06);
                    Assert.InRange(row["Misfit"], 0, 0.5);
                }
            });
        }

        [Fact]
        public void TheInversionFitsResistiveGroundFromTheWindowsStart()
        {
            string path = LayeredEarth(0, 1, 1000, 0, 0, 0);
            Window.Run(w =>
            {
                // Nothing is typed, so the form's starting values must reach 1000 ohm-m in the
                // first and third layers.
                w.Survey(2);
                foreach (var row in Csv.Rows(w.Export(path)))
                {
                    Assert.InRange(row["Res_1"], 990, 1010);
                    Assert.InRange(row["Res_3"], 990, 1010);
                    Assert.InRange(row["Misfit"], 0, 0.5);
                }
            });
        }
    }
}
