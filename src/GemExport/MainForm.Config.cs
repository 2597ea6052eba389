namespace GemExport
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using Microsoft.Win32;

    // The window's settings: the remembered folder, the grid picture and the checks of the text
    // boxes before an export.
    public partial class MainForm
    {
        private const string RegistryPath = "Software\\GemExport";

        private string ReadRegistry()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RegistryPath))
            {
                // A missing key or a value that is not a string gives "".
                return key == null ? "" : (key.GetValue("WorkingDirectory", "") as string ?? "");
            }
        }

        private void WriteRegistry(string directory)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
            {
                key.SetValue("WorkingDirectory", directory ?? "");
            }
        }

        private void UpdateImage()
        {
            // 16 for GPS; otherwise 8 unidirectional + 4 vertical + corner: unidirectional,
            // vertical, SE gives 15.
            int index = Module1.UI_GPSSurvey ? 16 : (Module1.UI_Unidirectional ? 8 : 0) + (Module1.UI_Vertical ? 4 : 0) + Module1.UI_Corner;
            // The radios fire while InitializeComponent runs, before the images are loaded.
            if (index < this.imageList1.Images.Count)
            {
                this.pictureBox1.Image = this.imageList1.Images[index];
            }
        }

        private void GridChanged()
        {
            Module1.UI_Unidirectional = this.radioUnidirectional.Checked;
            Module1.UI_Vertical = this.radioVertical.Checked;
            // No corner checked counts as NW.
            Module1.UI_Corner = this.radioNE.Checked ? 1 : this.radioSW.Checked ? 2 : this.radioSE.Checked ? 3 : 0;
            this.UpdateImage();
        }

        private void radioNW_CheckedChanged(object sender, EventArgs e) { this.GridChanged(); }
        private void radioNE_CheckedChanged(object sender, EventArgs e) { this.GridChanged(); }
        private void radioSW_CheckedChanged(object sender, EventArgs e) { this.GridChanged(); }
        private void radioSE_CheckedChanged(object sender, EventArgs e) { this.GridChanged(); }
        private void radioHorizontal_CheckedChanged(object sender, EventArgs e) { this.GridChanged(); }
        private void radioVertical_CheckedChanged(object sender, EventArgs e) { this.GridChanged(); }
        private void radioBidirectional_CheckedChanged(object sender, EventArgs e) { this.GridChanged(); }
        private void radioUnidirectional_CheckedChanged(object sender, EventArgs e) { this.GridChanged(); }

        private static bool ParseNumber(string text, out double value)
        {
            // Invariant culture: '.' is always the decimal mark.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        // Colours the text red while it is not a number, as textBoxGeology_TextChanged does.
        private static void MarkNumber(TextBox box)
        {
            double value;
            box.ForeColor = ParseNumber(box.Text, out value) ? Control.DefaultForeColor : Color.Red;
        }

        private void textXStart_TextChanged(object sender, EventArgs e) { MarkNumber(this.textXStart); }
        private void textYStart_TextChanged(object sender, EventArgs e) { MarkNumber(this.textYStart); }
        private void textLLength_TextChanged(object sender, EventArgs e) { MarkNumber(this.textLLength); }
        private void textLSpacing_TextChanged(object sender, EventArgs e) { MarkNumber(this.textLSpacing); }

        private void textBoxNumberLayer_TextChanged(object sender, EventArgs e)
        {
            int layers;
            this.labelNumLayersError.Visible = !int.TryParse(this.textBoxNumberLayer.Text, out layers);
            this.InversionConfig();
        }

        private void textBoxCoilSep_TextChanged(object sender, EventArgs e) { this.InversionConfig(); }
        private void textBoxCoilHeight_TextChanged(object sender, EventArgs e) { this.InversionConfig(); }
        private void RadioOrientHorizontal_CheckedChanged(object sender, EventArgs e) { this.InversionConfig(); }
        private void RadioOrientVertical_CheckedChanged(object sender, EventArgs e) { this.InversionConfig(); }

        private void radioButtonIndependent_CheckedChanged(object sender, EventArgs e)
        {
            Module1.StartIndependent = this.radioButtonIndependent.Checked;
        }

        private void radioButtonPrevious_CheckedChanged(object sender, EventArgs e)
        {
            // Both radios read radioButtonIndependent, so either event leaves the setting right.
            Module1.StartIndependent = this.radioButtonIndependent.Checked;
        }

        // A comma separated list of exactly count numbers.
        private static bool ParseList(string text, int count, out double[] values)
        {
            // Empty text gives no values, so a single layer passes with no thicknesses; an empty
            // item such as in "1,,2" fails.
            string[] parts = text.Trim().Length == 0 ? new string[0] : text.Split(',');
            values = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                if (!ParseNumber(parts[i], out values[i]))
                {
                    return false;
                }
            }
            return parts.Length == count;
        }

        // Reads the coil geometry and the starting model into Module1.
        private bool InversionConfig()
        {
            double separation, height;
            int layers;
            double[] resistivities, thicknesses, resistivityWeights, thicknessWeights;
            if (!ParseNumber(this.textBoxCoilSep.Text, out separation) || !ParseNumber(this.textBoxCoilHeight.Text, out height))
            {
                return false;
            }
            // The coil geometry is stored even when the layer fields then fail.
            Module1.COILGEO = new double[] { separation, height, this.RadioOrientVertical.Checked ? 1 : 0, 0, 0 };
            // Resistivities and thicknesses must be positive because Invert takes their
            // logarithms.
            if (!int.TryParse(this.textBoxNumberLayer.Text, out layers) || layers < 1
                || !ParseList(this.textBoxInitResistivities.Text, layers, out resistivities)
                || !ParseList(this.textBoxInitThickness.Text, layers - 1, out thicknesses)
                || !ParseList(this.textBoxWeightResistivities.Text, layers, out resistivityWeights)
                || !ParseList(this.textBoxWeightThickness.Text, layers - 1, out thicknessWeights)
                || Array.Exists(resistivities, v => v <= 0) || Array.Exists(thicknesses, v => v <= 0))
            {
                return false;
            }
            Module1.NLAY = layers;
            Module1.PARM = new double[4 * layers];
            Module1.PARW = new double[4 * layers];
            resistivities.CopyTo(Module1.PARM, 0);
            thicknesses.CopyTo(Module1.PARM, layers);
            resistivityWeights.CopyTo(Module1.PARW, 0);
            thicknessWeights.CopyTo(Module1.PARW, layers);
            // Kept so WriteSample can restart each sample from the window's model.
            Module1.StartPARM = (double[])Module1.PARM.Clone();
            return true;
        }

        // The grid fields in Dead Reckoning and the seconds of Filter Geology, kept for the export.
        private bool CheckConfig()
        {
            // The grid fields are checked only in Dead Reckoning; each parsed field is stored even
            // if a later one fails.
            if (!Module1.UI_GPSSurvey && !(ParseNumber(this.textXStart.Text, out Module1.UI_XStart)
                && ParseNumber(this.textYStart.Text, out Module1.UI_YStart)
                && ParseNumber(this.textLLength.Text, out Module1.UI_LineLength)
                && ParseNumber(this.textLSpacing.Text, out Module1.UI_LineSpacing)))
            {
                return false;
            }
            return !Module1.FilterGeology || (int.TryParse(this.textBoxGeology.Text, out Module1.GeologyFilterSize) && Module1.GeologyFilterSize > 0);
        }
    }
}
