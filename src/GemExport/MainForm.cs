/*
 * Runs the main export window. Its handlers copy checkbox, combo box and text box state into
 * static settings on Module1, and those settings decide which panels are enabled or visible and
 * how wide the window is. Picking a file records its size and folder. The export button then
 * validates the configuration and either starts the BackgroundWorker or, for inversion with
 * run_background off, calls BeginExport directly on the UI thread. While the worker is busy the
 * same button requests cancellation, and the progress and completion handlers report the outcome
 * in the status strip.
 */
namespace GemExport
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public partial class MainForm : Form
    {
        /// <summary>
        /// Reads the size in bytes from the file system rather than from any open stream, and
        /// throws if the path no longer exists.
        /// </summary>
        private long getFileSize(string filename)
        {
            return new FileInfo(filename).Length;
        }

        public MainForm()
        {
            this.fileSize = 0L;
            // Stays false if any step below throws, so the finally block disposes the half-built
            // form before the exception propagates to the caller.
            bool completed = false;
            try
            {
                this.InitializeComponent();
                this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                // The remembered folder becomes the open dialog's InitialDirectory and is written
                // back by MainForm_FormClosing.
                this.WorkingDirectory = ReadRegistry();
                // Both flags must be set before RunWorkerAsync: ReportProgress throws when
                // progress reporting is off, and CancelAsync throws when cancellation is
                // unsupported.
                this.backgroundWorker1.WorkerReportsProgress = true;
                this.backgroundWorker1.WorkerSupportsCancellation = true;
                // The validity result is discarded here; the call only applies the default
                // inversion fields once at start-up.
                this.InversionConfig();
                completed = true;
            }
            finally
            {
                if (!completed)
                {
                    base.Dispose(true);
                }
            }
        }

        private void UpdateSurvey()
        {
            // SelectedIndex is -1 when nothing is selected, and -1 matches no case, so the flags
            // keep their previous values while the enabling below is still recomputed from them.
            Module1.UI_ServeyType = (sbyte)this.ServeyTypeBox.SelectedIndex;
            switch (Module1.UI_ServeyType)
            {
                case 0:
                    Module1.UI_GPSSurvey = true;
                    Module1.UI_ExportAll = false;
                    Module1.UI_SpotSurvey = false;
                    this.starCheckBox.Enabled = true;
                    break;
                case 1:
                    Module1.UI_GPSSurvey = true;
                    Module1.UI_ExportAll = true;
                    Module1.UI_SpotSurvey = false;
                    this.starCheckBox.Enabled = true;
                    break;
                case 2:
                    Module1.UI_GPSSurvey = false;
                    Module1.UI_ExportAll = true;
                    Module1.UI_SpotSurvey = false;
                    this.starCheckBox.Enabled = false;
                    this.latBox1.Checked = false;
                    break;
                case 3:
                    Module1.UI_GPSSurvey = true;
                    Module1.UI_ExportAll = false;
                    Module1.UI_SpotSurvey = true;
                    break;
            }
            // The grid panel (start point, line length, spacing, direction) is editable only when
            // UI_GPSSurvey is false, which only case 2 produces; the Lat/Long box follows the
            // opposite rule.
            this.groupBox2.Enabled = !Module1.UI_GPSSurvey;
            this.latBox1.Enabled = Module1.UI_GPSSurvey;
            this.UpdateImage();
        }

        private unsafe void ResizeWindow()
        {
            // Keeps the current position and height and changes only the width: 403 hides the GEM2
            // panel when neither inversion nor conductivity output is chosen, and 760 shows it.
            void* windowHandle = this.Handle.ToPointer();
            int x = this.Location.X;
            int y = this.Location.Y;
            int height = this.Size.Height;
            if (!Module1.OutputInversion && !Module1.OutputConductivity)
            {
                this.GroupInversion.Visible = false;
                this.groupBox7.Visible = false;
                Module1.SetWindowPos(windowHandle, 0, x, y, 403, height, 0U);
            }
            else
            {
                this.GroupInversion.Visible = true;
                // Only the modeling fields depend on OutputInversion. With conductivity alone, the
                // panel is shown without them.
                if (Module1.OutputInversion)
                {
                    this.groupBox7.Visible = true;
                }
                else
                {
                    this.groupBox7.Visible = false;
                }
                Module1.SetWindowPos(windowHandle, 0, x, y, 760, height, 0U);
            }
            // Pumps pending messages so the resize and visibility changes are painted before the
            // handler returns.
            Application.DoEvents();
        }

        private void starCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            Module1.UI_StarBlankGPS = this.starCheckBox.Checked;
        }

        /// <summary>
        /// Clicking the picture reveals the debug and star checkboxes, which the designer creates
        /// hidden.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.ResizeWindow();
            this.debugBox.Visible = true;
            this.starCheckBox.Visible = true;
        }

        private void debugBox_CheckedChanged(object sender, EventArgs e)
        {
            Module1.Packet_Debug = this.debugBox.Checked;
        }

        private void latBox1_CheckedChanged(object sender, EventArgs e)
        {
            Module1.OutputLatLong = this.latBox1.Checked;
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            Application.DoEvents();
        }

        private void InversionBox_CheckedChanged(object sender, EventArgs e)
        {
            Module1.OutputInversion = this.InversionBox.Checked;
            // Exclude EM Data is only meaningful when inversion or conductivity is on. When both
            // are off, it is cleared in both the setting and the box, and unchecking the box also
            // fires its own handler.
            this.checkBoxSupressEM.Enabled = this.InversionBox.Checked || this.CoductivityBox.Checked;
            if (!this.checkBoxSupressEM.Enabled)
            {
                Module1.SupressEMData = false;
                this.checkBoxSupressEM.Checked = false;
            }
            this.ResizeWindow();
        }

        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Appending "" turns a null UserState into an empty string, so the checks below never
            // see null.
            string text = e.UserState + "";
            // Progress value 105 is handled as a special case: the message gets the stored file
            // size appended and is also shown in labelSize.
            if (e.ProgressPercentage == 105)
            {
                // Sizes round up by integer division plus one. 3,500,000 bytes gives 3 + 1 =
                // "4MB", 500 bytes gives "1KB", and exactly 1,048,576 is not greater, so it shows
                // "1025KB".
                if (this.fileSize > 1048576L)
                {
                    text += "," + (this.fileSize / 1048576L + 1L) + "MB";
                }
                else
                {
                    text += "," + (this.fileSize / 1024L + 1L) + "KB";
                }
                this.labelSize.Text = text;
            }
            // An empty report leaves the previous status text in place.
            if (text != "")
            {
                this.toolStripStatusLabel1.Text = text;
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A successful run sets no text here, so the status keeps whatever the last progress
            // report wrote.
            if (e.Error != null)
            {
                this.toolStripStatusLabel1.Text = "Export Failed: " + e.Error.Message;
            }
            else if (e.Cancelled)
            {
                this.toolStripStatusLabel1.Text = "Export Aborted";
            }
            // Undoes the locking done when the worker was started, so the user can pick files and
            // edit the configuration again.
            this.GroupInversion.Enabled = true;
            this.buttonFileOpen.Enabled = true;
            this.buttonProcess.Text = "Export Data";
        }

        private void buttonFileOpen_Click(object sender, EventArgs e)
        {
            string sizeText;
            Stream inputStream;
            // A fresh dialog is built on each click so it always opens in the folder of the last
            // chosen file.
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialog1.InitialDirectory = this.WorkingDirectory;
            this.openFileDialog1.Filter = "Belmedor Binary (*.gpx)|*.gpx|All files (*.*)|*.*";
            this.openFileDialog1.FilterIndex = 1;
            this.openFileDialog1.RestoreDirectory = false;
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The stream is opened only to confirm that the file can be read, then closed; the
                // size comes from the file system by name.
                inputStream = this.openFileDialog1.OpenFile();
                if (inputStream != null)
                {
                    this.fileSize = this.getFileSize(this.openFileDialog1.FileName);
                    inputStream.Close();
                    sizeText = " size:";
                    if (this.fileSize > 1048576L)
                    {
                        sizeText += (this.fileSize / 1048576L + 1L) + "MB";
                    }
                    else
                    {
                        sizeText += (this.fileSize / 1024L + 1L) + "KB";
                    }
                    this.labelSize.Text = sizeText;
                    this.buttonProcess.Enabled = true;
                    this.TextBoxFile.Text = this.openFileDialog1.FileName;
                    this.toolStripStatusLabel1.Text = "Ready to Export";
                    string fullpath = this.openFileDialog1.FileName;
                    // Strips the file name but keeps the trailing directory separator of the
                    // platform. Example: "C:\data\run.gpx" has length 15 and its last separator at
                    // 7, so nameOffset = 1 - 15 + 7 = -7 and Substring(0, 8) gives "C:\data\". A path
                    // with no separator gives LastIndexOf = -1, so the directory becomes "".
                    int nameOffset = 1 - fullpath.Length + fullpath.LastIndexOf(Path.DirectorySeparatorChar);
                    this.WorkingDirectory = fullpath.Substring(0, fullpath.Length + nameOffset);
                }
                else
                {
                    // Both failure paths reset the same state, so the export button stays disabled
                    // until a file is successfully chosen.
                    this.fileSize = 0L;
                    this.labelSize.Text = "0KB";
                    this.buttonProcess.Enabled = false;
                    this.TextBoxFile.Text = "";
                    this.toolStripStatusLabel1.Text = "No File Selected";
                }
            }
            else
            {
                this.fileSize = 0L;
                this.labelSize.Text = "0KB";
                this.buttonProcess.Enabled = false;
                this.TextBoxFile.Text = "";
                this.toolStripStatusLabel1.Text = "No File Selected";
            }
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void buttonProcess_Click(object sender, EventArgs e)
        {
            this.toolStripStatusLabel1.Text = "Exporting...";
            this.toolStripStatusLabel1.Invalidate();
            // The same button starts and aborts: while the worker runs, a click only requests
            // cancellation and starts nothing new.
            if (this.backgroundWorker1.IsBusy)
            {
                this.backgroundWorker1.CancelAsync();
            }
            else if (!this.CheckConfig())
            {
                this.toolStripStatusLabel1.Text = "Invalid Configuration";
            }
            else
            {
                if (Module1.OutputInversion)
                {
                    // With inversion on, the inversion fields must validate before any export
                    // starts.
                    if (this.InversionConfig())
                    {
                        if (Module1.run_background)
                        {
                            this.buttonProcess.Text = "Abort Export";
                            this.backgroundWorker1.RunWorkerAsync();
                            this.buttonFileOpen.Enabled = false;
                            this.GroupInversion.Enabled = false;
                        }
                        else
                        {
                            // When run_background is false, the export runs synchronously on the
                            // UI thread, so the caption and control locking used for the
                            // background path are skipped.
                            this.BeginExport(0);
                        }
                    }
                    else
                    {
                        this.toolStripStatusLabel1.Text = "Invalid Inversion Configuration";
                    }
                }
                else
                {
                    // Without inversion, the export always goes to the worker, after the controls
                    // that could change its inputs are locked.
                    this.buttonProcess.Text = "Abort Export";
                    this.buttonFileOpen.Enabled = false;
                    this.GroupInversion.Enabled = false;
                    this.backgroundWorker1.RunWorkerAsync();
                }
            }
            Application.DoEvents();
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. A cancellation requested before it starts ends the run as
            // Cancelled without exporting.
            if (this.backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            this.BeginExport(0);
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void checkBoxSupressEM_CheckedChanged(object sender, EventArgs e)
        {
            Module1.SupressEMData = this.checkBoxSupressEM.Checked;
        }

        private void textBoxInitResistivities_TextChanged(object sender, EventArgs e)
        {
            // The text box handlers revalidate the inversion configuration on every keystroke and
            // ignore the result; the real gate is the check in buttonProcess_Click.
            this.InversionConfig();
        }

        private void textBoxInitThickness_TextChanged(object sender, EventArgs e)
        {
            this.InversionConfig();
        }

        private void textBoxWeightResistivities_TextChanged(object sender, EventArgs e)
        {
            this.InversionConfig();
        }

        private void textBoxWeightThickness_TextChanged(object sender, EventArgs e)
        {
            this.InversionConfig();
        }

        private void TempBox_CheckedChanged(object sender, EventArgs e)
        {
            Module1.OutputTemperature = this.TempBox.Checked;
        }

        private void CoductivityBox_CheckedChanged(object sender, EventArgs e)
        {
            Module1.OutputConductivity = this.CoductivityBox.Checked;
            this.checkBoxSupressEM.Enabled = this.InversionBox.Checked || this.CoductivityBox.Checked;
            if (!this.checkBoxSupressEM.Enabled)
            {
                Module1.SupressEMData = false;
                this.checkBoxSupressEM.Checked = false;
            }
            this.ResizeWindow();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the folder of the last chosen file so the next session's open dialog starts
            // there.
            this.WriteRegistry(this.WorkingDirectory);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The combo has three items, so a stored value outside -1..2 throws here. Setting the
            // index also raises CommentSymbol_SelectedIndexChanged, which writes the same value
            // back.
            this.CommentSymbol.SelectedIndex = (int)Module1.UI_CommentSymbol;
        }

        private void CommentSymbol_SelectedIndexChanged(object sender, EventArgs e)
        {
            Module1.UI_CommentSymbol = (sbyte)this.CommentSymbol.SelectedIndex;
        }

        private void GeologyBox_CheckedChanged(object sender, EventArgs e)
        {
            Module1.FilterGeology = this.GeologyBox.Checked;
            // The window field and its label are usable only while filtering is on.
            this.textBoxGeology.Enabled = Module1.FilterGeology;
            this.labelGeology.Enabled = Module1.FilterGeology;
        }

        private void textBoxGeology_TextChanged(object sender, EventArgs e)
        {
            if (Module1.FilterGeology)
            {
                int value = 0;
                // Only the colour changes: text that is not a whole number turns red, and the
                // parsed value is not stored here. The colour is re-evaluated only when the text
                // changes while filtering is on.
                if (int.TryParse(this.textBoxGeology.Text, out value))
                {
                    this.textBoxGeology.ForeColor = Control.DefaultForeColor;
                }
                else
                {
                    this.textBoxGeology.ForeColor = Color.Red;
                }
            }
        }

        private void ServeyTypeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Recomputes the survey flags, the panel enabling and the preview image whenever the
            // survey type changes.
            this.UpdateSurvey();
        }
    }
}
