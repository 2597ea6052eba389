namespace GemExport
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    public partial class MainForm : Form
    {
        private System.Windows.Forms.OpenFileDialog openFileDialog1;

        private GroupBox groupBox1;

        private GroupBox groupBox2;

        private PictureBox pictureBox1;

        private Label label3;

        private Label label4;

        private TextBox textLSpacing;

        private TextBox textLLength;

        private Label label2;

        private Label label1;

        private TextBox textYStart;

        private TextBox textXStart;

        private RadioButton radioUnidirectional;

        private RadioButton radioBidirectional;

        private GroupBox groupBox4;

        private RadioButton radioVertical;

        private RadioButton radioHorizontal;

        private GroupBox groupBox3;

        private RadioButton radioSE;

        private RadioButton radioSW;

        private RadioButton radioNE;

        private RadioButton radioNW;

        private System.Windows.Forms.ImageList imageList1;

        private StatusStrip statusStrip1;

        private ToolStripStatusLabel toolStripStatusLabel1;

        private PictureBox pictureBox2;

        private CheckBox starCheckBox;

        private CheckBox debugBox;

        private CheckBox latBox1;

        public long fileSize;

        public unsafe void* hThread;

        public uint dwThreadIdArray;

        private CheckBox InversionBox;

        private GroupBox GroupInversion;

        private GroupBox groupBox5;

        private CheckBox checkBoxSupressEM;

        public BackgroundWorker backgroundWorker1;

        private RadioButton RadioOrientVertical;

        private RadioButton RadioOrientHorizontal;

        private GroupBox groupBox6;

        private Label label6;

        private Label label5;

        private TextBox textBoxCoilHeight;

        private TextBox textBoxCoilSep;

        private GroupBox groupBox7;

        private Label label7;

        private TextBox textBoxNumberLayer;

        private Label label8;

        private TextBox textBoxWeightThickness;

        private TextBox textBoxWeightResistivities;

        private TextBox textBoxInitThickness;

        private TextBox textBoxInitResistivities;

        private Label label13;

        private Label label11;

        private Label label10;

        private Label labelNumLayersError;

        private Label label9;

        private RadioButton radioButtonPrevious;

        private RadioButton radioButtonIndependent;

        private CheckBox TempBox;

        private CheckBox CoductivityBox;

        private ComboBox CommentSymbol;

        private Label label12;

        private ToolTip toolTip1;

        private CheckBox GeologyBox;

        private Label labelGeology;

        private TextBox textBoxGeology;

        private ComboBox ServeyTypeBox;

        private Label label14;

        public string WorkingDirectory;

        private TextBox TextBoxFile;

        private Button buttonFileOpen;

        private Button buttonExit;

        private Button buttonProcess;

        private Label labelSize;

        private IContainer components;

        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.TextBoxFile = new System.Windows.Forms.TextBox();
            this.buttonFileOpen = new System.Windows.Forms.Button();
            this.buttonExit = new System.Windows.Forms.Button();
            this.buttonProcess = new System.Windows.Forms.Button();
            this.labelSize = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelGeology = new System.Windows.Forms.Label();
            this.textBoxGeology = new System.Windows.Forms.TextBox();
            this.GeologyBox = new System.Windows.Forms.CheckBox();
            this.label12 = new System.Windows.Forms.Label();
            this.CommentSymbol = new System.Windows.Forms.ComboBox();
            this.CoductivityBox = new System.Windows.Forms.CheckBox();
            this.InversionBox = new System.Windows.Forms.CheckBox();
            this.latBox1 = new System.Windows.Forms.CheckBox();
            this.checkBoxSupressEM = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.ServeyTypeBox = new System.Windows.Forms.ComboBox();
            this.TempBox = new System.Windows.Forms.CheckBox();
            this.debugBox = new System.Windows.Forms.CheckBox();
            this.starCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioSE = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.radioVertical = new System.Windows.Forms.RadioButton();
            this.radioHorizontal = new System.Windows.Forms.RadioButton();
            this.radioSW = new System.Windows.Forms.RadioButton();
            this.radioNE = new System.Windows.Forms.RadioButton();
            this.radioNW = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textLSpacing = new System.Windows.Forms.TextBox();
            this.textLLength = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textYStart = new System.Windows.Forms.TextBox();
            this.textXStart = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioBidirectional = new System.Windows.Forms.RadioButton();
            this.radioUnidirectional = new System.Windows.Forms.RadioButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.GroupInversion = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.radioButtonPrevious = new System.Windows.Forms.RadioButton();
            this.radioButtonIndependent = new System.Windows.Forms.RadioButton();
            this.labelNumLayersError = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxWeightThickness = new System.Windows.Forms.TextBox();
            this.textBoxWeightResistivities = new System.Windows.Forms.TextBox();
            this.textBoxInitThickness = new System.Windows.Forms.TextBox();
            this.textBoxInitResistivities = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxNumberLayer = new System.Windows.Forms.TextBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxCoilHeight = new System.Windows.Forms.TextBox();
            this.textBoxCoilSep = new System.Windows.Forms.TextBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.RadioOrientVertical = new System.Windows.Forms.RadioButton();
            this.RadioOrientHorizontal = new System.Windows.Forms.RadioButton();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.GroupInversion.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // TextBoxFile
            this.TextBoxFile.Location = new System.Drawing.Point(11, 488);
            this.TextBoxFile.Margin = new System.Windows.Forms.Padding(2);
            this.TextBoxFile.Name = "TextBoxFile";
            this.TextBoxFile.ReadOnly = true;
            this.TextBoxFile.Size = new System.Drawing.Size(361, 23);
            this.TextBoxFile.TabIndex = 4;
            // buttonFileOpen
            this.buttonFileOpen.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonFileOpen.Location = new System.Drawing.Point(11, 453);
            this.buttonFileOpen.Margin = new System.Windows.Forms.Padding(2);
            this.buttonFileOpen.Name = "buttonFileOpen";
            this.buttonFileOpen.Size = new System.Drawing.Size(92, 31);
            this.buttonFileOpen.TabIndex = 0;
            this.buttonFileOpen.Text = "Open File";
            this.buttonFileOpen.UseVisualStyleBackColor = true;
            this.buttonFileOpen.Click += new System.EventHandler(this.buttonFileOpen_Click);
            // buttonExit
            this.buttonExit.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonExit.Location = new System.Drawing.Point(282, 453);
            this.buttonExit.Margin = new System.Windows.Forms.Padding(2);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(90, 31);
            this.buttonExit.TabIndex = 2;
            this.buttonExit.Text = "Exit";
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // buttonProcess
            this.buttonProcess.Enabled = false;
            this.buttonProcess.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonProcess.Location = new System.Drawing.Point(145, 453);
            this.buttonProcess.Margin = new System.Windows.Forms.Padding(2);
            this.buttonProcess.Name = "buttonProcess";
            this.buttonProcess.Size = new System.Drawing.Size(95, 31);
            this.buttonProcess.TabIndex = 1;
            this.buttonProcess.Text = "Export Data";
            this.buttonProcess.UseVisualStyleBackColor = true;
            this.buttonProcess.Click += new System.EventHandler(this.buttonProcess_Click);
            // labelSize
            this.labelSize.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSize.Location = new System.Drawing.Point(11, 513);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(364, 25);
            this.labelSize.TabIndex = 4;
            this.labelSize.Text = "0kb";
            this.labelSize.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // groupBox1
            this.groupBox1.Controls.Add(this.labelGeology);
            this.groupBox1.Controls.Add(this.textBoxGeology);
            this.groupBox1.Controls.Add(this.GeologyBox);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.CommentSymbol);
            this.groupBox1.Controls.Add(this.CoductivityBox);
            this.groupBox1.Controls.Add(this.InversionBox);
            this.groupBox1.Controls.Add(this.latBox1);
            this.groupBox1.Controls.Add(this.checkBoxSupressEM);
            this.groupBox1.Location = new System.Drawing.Point(98, 41);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(276, 117);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Export Parameters";
            // labelGeology
            this.labelGeology.AutoSize = true;
            this.labelGeology.Location = new System.Drawing.Point(178, 47);
            this.labelGeology.Name = "labelGeology";
            this.labelGeology.Size = new System.Drawing.Size(51, 15);
            this.labelGeology.TabIndex = 20;
            this.labelGeology.Text = "Seconds";
            this.toolTip1.SetToolTip(this.labelGeology, "Filter window size in whole seconds to remove Geology and exagerate Targets, Default 40");
            // textBoxGeology
            this.textBoxGeology.Location = new System.Drawing.Point(144, 42);
            this.textBoxGeology.Name = "textBoxGeology";
            this.textBoxGeology.Size = new System.Drawing.Size(32, 23);
            this.textBoxGeology.TabIndex = 19;
            this.textBoxGeology.Text = "20";
            this.textBoxGeology.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.toolTip1.SetToolTip(this.textBoxGeology, "Filter window size in whole seconds to remove Geology and exagerate Targets, Default 40");
            this.textBoxGeology.TextChanged += new System.EventHandler(this.textBoxGeology_TextChanged);
            // GeologyBox
            this.GeologyBox.AutoSize = true;
            this.GeologyBox.Location = new System.Drawing.Point(127, 27);
            this.GeologyBox.Name = "GeologyBox";
            this.GeologyBox.Size = new System.Drawing.Size(99, 19);
            this.GeologyBox.TabIndex = 18;
            this.GeologyBox.Text = "Filter Geology";
            this.toolTip1.SetToolTip(this.GeologyBox, "Use a Filter to remove Geology to exagerate Targets");
            this.GeologyBox.UseVisualStyleBackColor = true;
            this.GeologyBox.CheckedChanged += new System.EventHandler(this.GeologyBox_CheckedChanged);
            // label12
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(127, 65);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(94, 15);
            this.label12.TabIndex = 17;
            this.label12.Text = "Survey Info Line:";
            this.toolTip1.SetToolTip(this.label12, "Configure the Comment Line at the start of the CSV file");
            // CommentSymbol
            this.CommentSymbol.FormattingEnabled = true;
            this.CommentSymbol.Items.AddRange(new object[] {
            "# First Character",
            "; First Character",
            "No Info Line"});
            this.CommentSymbol.Location = new System.Drawing.Point(127, 83);
            this.CommentSymbol.Name = "CommentSymbol";
            this.CommentSymbol.Size = new System.Drawing.Size(114, 23);
            this.CommentSymbol.TabIndex = 16;
            this.toolTip1.SetToolTip(this.CommentSymbol, "Configure pre-header");
            this.CommentSymbol.SelectedIndexChanged += new System.EventHandler(this.CommentSymbol_SelectedIndexChanged);
            // CoductivityBox
            this.CoductivityBox.AutoSize = true;
            this.CoductivityBox.Location = new System.Drawing.Point(9, 64);
            this.CoductivityBox.Name = "CoductivityBox";
            this.CoductivityBox.Size = new System.Drawing.Size(94, 19);
            this.CoductivityBox.TabIndex = 14;
            this.CoductivityBox.Text = "Conductivity";
            this.toolTip1.SetToolTip(this.CoductivityBox, "Calculate Conductivies ");
            this.CoductivityBox.UseVisualStyleBackColor = true;
            this.CoductivityBox.CheckedChanged += new System.EventHandler(this.CoductivityBox_CheckedChanged);
            // InversionBox
            this.InversionBox.AutoSize = true;
            this.InversionBox.Checked = true;
            this.InversionBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.InversionBox.Location = new System.Drawing.Point(9, 45);
            this.InversionBox.Name = "InversionBox";
            this.InversionBox.Size = new System.Drawing.Size(74, 19);
            this.InversionBox.TabIndex = 12;
            this.InversionBox.Text = "Inversion";
            this.toolTip1.SetToolTip(this.InversionBox, "Calculate Layered Inversions");
            this.InversionBox.UseVisualStyleBackColor = true;
            this.InversionBox.CheckedChanged += new System.EventHandler(this.InversionBox_CheckedChanged);
            // latBox1
            this.latBox1.AutoSize = true;
            this.latBox1.Location = new System.Drawing.Point(9, 26);
            this.latBox1.Name = "latBox1";
            this.latBox1.Size = new System.Drawing.Size(115, 19);
            this.latBox1.TabIndex = 11;
            this.latBox1.Text = "Lat/Long Output";
            this.toolTip1.SetToolTip(this.latBox1, "Uncheck to use UTM Positioning");
            this.latBox1.UseVisualStyleBackColor = true;
            this.latBox1.CheckedChanged += new System.EventHandler(this.latBox1_CheckedChanged);
            // checkBoxSupressEM
            this.checkBoxSupressEM.AutoSize = true;
            this.checkBoxSupressEM.Location = new System.Drawing.Point(9, 83);
            this.checkBoxSupressEM.Name = "checkBoxSupressEM";
            this.checkBoxSupressEM.Size = new System.Drawing.Size(114, 19);
            this.checkBoxSupressEM.TabIndex = 1;
            this.checkBoxSupressEM.Text = "Exclude EM Data";
            this.toolTip1.SetToolTip(this.checkBoxSupressEM, "Will Exclude the Columns containing EM Data");
            this.checkBoxSupressEM.UseVisualStyleBackColor = true;
            this.checkBoxSupressEM.CheckedChanged += new System.EventHandler(this.checkBoxSupressEM_CheckedChanged);
            // label14
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(104, 15);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(72, 15);
            this.label14.TabIndex = 22;
            this.label14.Text = "Survey Type:";
            this.toolTip1.SetToolTip(this.label14, resources.GetString("label14.ToolTip"));
            // ServeyTypeBox
            this.ServeyTypeBox.FormattingEnabled = true;
            this.ServeyTypeBox.Items.AddRange(new object[] {
            "GPS Locked Data",
            "GPS Export All Data",
            "Dead Reckoning"});
            this.ServeyTypeBox.Location = new System.Drawing.Point(182, 12);
            this.ServeyTypeBox.Name = "ServeyTypeBox";
            this.ServeyTypeBox.Size = new System.Drawing.Size(135, 23);
            this.ServeyTypeBox.TabIndex = 21;
            this.toolTip1.SetToolTip(this.ServeyTypeBox, "Choose Type of Survey to Export");
            this.ServeyTypeBox.SelectedIndexChanged += new System.EventHandler(this.ServeyTypeBox_SelectedIndexChanged);
            // TempBox
            this.TempBox.AutoSize = true;
            this.TempBox.Location = new System.Drawing.Point(9, 128);
            this.TempBox.Name = "TempBox";
            this.TempBox.Size = new System.Drawing.Size(92, 19);
            this.TempBox.TabIndex = 13;
            this.TempBox.Text = "Temperature";
            this.TempBox.UseVisualStyleBackColor = true;
            this.TempBox.Visible = false;
            this.TempBox.CheckedChanged += new System.EventHandler(this.TempBox_CheckedChanged);
            // debugBox
            this.debugBox.AutoSize = true;
            this.debugBox.Location = new System.Drawing.Point(9, 109);
            this.debugBox.Name = "debugBox";
            this.debugBox.Size = new System.Drawing.Size(88, 19);
            this.debugBox.TabIndex = 10;
            this.debugBox.Text = "Debug Data";
            this.debugBox.UseVisualStyleBackColor = true;
            this.debugBox.Visible = false;
            this.debugBox.CheckedChanged += new System.EventHandler(this.debugBox_CheckedChanged);
            // starCheckBox
            this.starCheckBox.AutoSize = true;
            this.starCheckBox.Checked = true;
            this.starCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.starCheckBox.Location = new System.Drawing.Point(9, 90);
            this.starCheckBox.Name = "starCheckBox";
            this.starCheckBox.Size = new System.Drawing.Size(95, 19);
            this.starCheckBox.TabIndex = 6;
            this.starCheckBox.Text = "Star Location";
            this.toolTip1.SetToolTip(this.starCheckBox, "Use the star system instead of zero for data lacking location data");
            this.starCheckBox.UseVisualStyleBackColor = true;
            this.starCheckBox.Visible = false;
            this.starCheckBox.CheckedChanged += new System.EventHandler(this.starCheckBox_CheckedChanged);
            // groupBox2
            this.groupBox2.Controls.Add(this.radioSE);
            this.groupBox2.Controls.Add(this.groupBox4);
            this.groupBox2.Controls.Add(this.radioSW);
            this.groupBox2.Controls.Add(this.radioNE);
            this.groupBox2.Controls.Add(this.radioNW);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.textLSpacing);
            this.groupBox2.Controls.Add(this.textLLength);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.textYStart);
            this.groupBox2.Controls.Add(this.textXStart);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Controls.Add(this.pictureBox1);
            this.groupBox2.Enabled = false;
            this.groupBox2.Location = new System.Drawing.Point(13, 164);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(361, 281);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            // radioSE
            this.radioSE.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioSE.AutoSize = true;
            this.radioSE.Location = new System.Drawing.Point(243, 253);
            this.radioSE.Name = "radioSE";
            this.radioSE.Size = new System.Drawing.Size(29, 25);
            this.radioSE.TabIndex = 8;
            this.radioSE.Text = "SE";
            this.radioSE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioSE.UseVisualStyleBackColor = true;
            this.radioSE.CheckedChanged += new System.EventHandler(this.radioSE_CheckedChanged);
            // groupBox4
            this.groupBox4.Controls.Add(this.radioVertical);
            this.groupBox4.Controls.Add(this.radioHorizontal);
            this.groupBox4.Location = new System.Drawing.Point(240, 14);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(119, 73);
            this.groupBox4.TabIndex = 7;
            this.groupBox4.TabStop = false;
            // radioVertical
            this.radioVertical.AutoSize = true;
            this.radioVertical.Location = new System.Drawing.Point(19, 42);
            this.radioVertical.Name = "radioVertical";
            this.radioVertical.Size = new System.Drawing.Size(63, 19);
            this.radioVertical.TabIndex = 1;
            this.radioVertical.TabStop = true;
            this.radioVertical.Text = "Vertical";
            this.radioVertical.UseVisualStyleBackColor = true;
            this.radioVertical.CheckedChanged += new System.EventHandler(this.radioVertical_CheckedChanged);
            // radioHorizontal
            this.radioHorizontal.AutoSize = true;
            this.radioHorizontal.Checked = true;
            this.radioHorizontal.Location = new System.Drawing.Point(19, 19);
            this.radioHorizontal.Name = "radioHorizontal";
            this.radioHorizontal.Size = new System.Drawing.Size(80, 19);
            this.radioHorizontal.TabIndex = 0;
            this.radioHorizontal.TabStop = true;
            this.radioHorizontal.Text = "Horizontal";
            this.radioHorizontal.UseVisualStyleBackColor = true;
            this.radioHorizontal.CheckedChanged += new System.EventHandler(this.radioHorizontal_CheckedChanged);
            // radioSW
            this.radioSW.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioSW.AutoSize = true;
            this.radioSW.Location = new System.Drawing.Point(85, 253);
            this.radioSW.Name = "radioSW";
            this.radioSW.Size = new System.Drawing.Size(34, 25);
            this.radioSW.TabIndex = 7;
            this.radioSW.Text = "SW";
            this.radioSW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioSW.UseVisualStyleBackColor = true;
            this.radioSW.CheckedChanged += new System.EventHandler(this.radioSW_CheckedChanged);
            // radioNE
            this.radioNE.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioNE.AutoSize = true;
            this.radioNE.Location = new System.Drawing.Point(243, 97);
            this.radioNE.Name = "radioNE";
            this.radioNE.Size = new System.Drawing.Size(32, 25);
            this.radioNE.TabIndex = 6;
            this.radioNE.Text = "NE";
            this.radioNE.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioNE.UseVisualStyleBackColor = true;
            this.radioNE.CheckedChanged += new System.EventHandler(this.radioNE_CheckedChanged);
            // radioNW
            this.radioNW.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioNW.AutoSize = true;
            this.radioNW.Checked = true;
            this.radioNW.Location = new System.Drawing.Point(85, 97);
            this.radioNW.Name = "radioNW";
            this.radioNW.Size = new System.Drawing.Size(37, 25);
            this.radioNW.TabIndex = 5;
            this.radioNW.TabStop = true;
            this.radioNW.Text = "NW";
            this.radioNW.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radioNW.UseVisualStyleBackColor = true;
            this.radioNW.CheckedChanged += new System.EventHandler(this.radioNW_CheckedChanged);
            // label3
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(283, 180);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(74, 15);
            this.label3.TabIndex = 11;
            this.label3.Text = "Line Spacing";
            // label4
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(283, 135);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 15);
            this.label4.TabIndex = 10;
            this.label4.Text = "Line Length";
            // textLSpacing
            this.textLSpacing.Location = new System.Drawing.Point(284, 198);
            this.textLSpacing.MaxLength = 8;
            this.textLSpacing.Name = "textLSpacing";
            this.textLSpacing.Size = new System.Drawing.Size(71, 23);
            this.textLSpacing.TabIndex = 19;
            this.textLSpacing.Text = "1.000";
            this.textLSpacing.TextChanged += new System.EventHandler(this.textLSpacing_TextChanged);
            // textLLength
            this.textLLength.Location = new System.Drawing.Point(284, 153);
            this.textLLength.MaxLength = 8;
            this.textLLength.Name = "textLLength";
            this.textLLength.Size = new System.Drawing.Size(71, 23);
            this.textLLength.TabIndex = 18;
            this.textLLength.Text = "10.000";
            this.textLLength.TextChanged += new System.EventHandler(this.textLLength_TextChanged);
            // label2
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 180);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 15);
            this.label2.TabIndex = 7;
            this.label2.Text = "Y Start Point";
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 135);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 15);
            this.label1.TabIndex = 6;
            this.label1.Text = "X Start Point";
            // textYStart
            this.textYStart.Location = new System.Drawing.Point(7, 198);
            this.textYStart.MaxLength = 8;
            this.textYStart.Name = "textYStart";
            this.textYStart.Size = new System.Drawing.Size(71, 23);
            this.textYStart.TabIndex = 17;
            this.textYStart.Text = "0.000";
            this.textYStart.TextChanged += new System.EventHandler(this.textYStart_TextChanged);
            // textXStart
            this.textXStart.Location = new System.Drawing.Point(7, 153);
            this.textXStart.MaxLength = 8;
            this.textXStart.Name = "textXStart";
            this.textXStart.Size = new System.Drawing.Size(71, 23);
            this.textXStart.TabIndex = 16;
            this.textXStart.Text = "0.000";
            this.textXStart.TextChanged += new System.EventHandler(this.textXStart_TextChanged);
            // groupBox3
            this.groupBox3.Controls.Add(this.radioBidirectional);
            this.groupBox3.Controls.Add(this.radioUnidirectional);
            this.groupBox3.Location = new System.Drawing.Point(1, 14);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(119, 73);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            // radioBidirectional
            this.radioBidirectional.AutoSize = true;
            this.radioBidirectional.Checked = true;
            this.radioBidirectional.Location = new System.Drawing.Point(9, 19);
            this.radioBidirectional.Name = "radioBidirectional";
            this.radioBidirectional.Size = new System.Drawing.Size(91, 19);
            this.radioBidirectional.TabIndex = 10;
            this.radioBidirectional.TabStop = true;
            this.radioBidirectional.Text = "Bidirectional";
            this.radioBidirectional.UseVisualStyleBackColor = true;
            this.radioBidirectional.CheckedChanged += new System.EventHandler(this.radioBidirectional_CheckedChanged);
            // radioUnidirectional
            this.radioUnidirectional.AutoSize = true;
            this.radioUnidirectional.Location = new System.Drawing.Point(9, 42);
            this.radioUnidirectional.Name = "radioUnidirectional";
            this.radioUnidirectional.Size = new System.Drawing.Size(99, 19);
            this.radioUnidirectional.TabIndex = 11;
            this.radioUnidirectional.Text = "Unidirectional";
            this.radioUnidirectional.UseVisualStyleBackColor = true;
            this.radioUnidirectional.CheckedChanged += new System.EventHandler(this.radioUnidirectional_CheckedChanged);
            // pictureBox1
            this.pictureBox1.Location = new System.Drawing.Point(118, 128);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(129, 119);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 12;
            this.pictureBox1.TabStop = false;
            // imageList1
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "bh-nw.bmp");
            this.imageList1.Images.SetKeyName(1, "bh-ne.bmp");
            this.imageList1.Images.SetKeyName(2, "bh-sw.bmp");
            this.imageList1.Images.SetKeyName(3, "bh-se.bmp");
            this.imageList1.Images.SetKeyName(4, "bv-nw.bmp");
            this.imageList1.Images.SetKeyName(5, "bv-ne.bmp");
            this.imageList1.Images.SetKeyName(6, "bv-sw.bmp");
            this.imageList1.Images.SetKeyName(7, "bv-se.bmp");
            this.imageList1.Images.SetKeyName(8, "uh-nw.bmp");
            this.imageList1.Images.SetKeyName(9, "uh-ne.bmp");
            this.imageList1.Images.SetKeyName(10, "uh-sw.bmp");
            this.imageList1.Images.SetKeyName(11, "uh-se.bmp");
            this.imageList1.Images.SetKeyName(12, "uv-nw.bmp");
            this.imageList1.Images.SetKeyName(13, "uv-ne.bmp");
            this.imageList1.Images.SetKeyName(14, "uv-sw.bmp");
            this.imageList1.Images.SetKeyName(15, "uv-se.bmp");
            this.imageList1.Images.SetKeyName(16, "bh-grey.bmp");
            // statusStrip1
            this.statusStrip1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 532);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(744, 26);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // toolStripStatusLabel1
            this.toolStripStatusLabel1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(121, 21);
            this.toolStripStatusLabel1.Text = "No File Selected";
            // pictureBox2
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.InitialImage")));
            this.pictureBox2.Location = new System.Drawing.Point(11, 27);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(76, 47);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 9;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            // GroupInversion
            this.GroupInversion.Controls.Add(this.groupBox7);
            this.GroupInversion.Controls.Add(this.groupBox6);
            this.GroupInversion.Controls.Add(this.groupBox5);
            this.GroupInversion.Location = new System.Drawing.Point(381, 11);
            this.GroupInversion.Name = "GroupInversion";
            this.GroupInversion.Size = new System.Drawing.Size(351, 508);
            this.GroupInversion.TabIndex = 3;
            this.GroupInversion.TabStop = false;
            this.GroupInversion.Text = "GEM2 Configuration";
            // groupBox7
            this.groupBox7.Controls.Add(this.radioButtonPrevious);
            this.groupBox7.Controls.Add(this.radioButtonIndependent);
            this.groupBox7.Controls.Add(this.labelNumLayersError);
            this.groupBox7.Controls.Add(this.label13);
            this.groupBox7.Controls.Add(this.label11);
            this.groupBox7.Controls.Add(this.label10);
            this.groupBox7.Controls.Add(this.label9);
            this.groupBox7.Controls.Add(this.label8);
            this.groupBox7.Controls.Add(this.textBoxWeightThickness);
            this.groupBox7.Controls.Add(this.textBoxWeightResistivities);
            this.groupBox7.Controls.Add(this.textBoxInitThickness);
            this.groupBox7.Controls.Add(this.textBoxInitResistivities);
            this.groupBox7.Controls.Add(this.label7);
            this.groupBox7.Controls.Add(this.textBoxNumberLayer);
            this.groupBox7.Location = new System.Drawing.Point(7, 180);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(338, 305);
            this.groupBox7.TabIndex = 6;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Inversion Modeling";
            // radioButtonPrevious
            this.radioButtonPrevious.AutoSize = true;
            this.radioButtonPrevious.Location = new System.Drawing.Point(171, 268);
            this.radioButtonPrevious.Name = "radioButtonPrevious";
            this.radioButtonPrevious.Size = new System.Drawing.Size(126, 19);
            this.radioButtonPrevious.TabIndex = 14;
            this.radioButtonPrevious.Text = "Start from Previous";
            this.radioButtonPrevious.UseVisualStyleBackColor = true;
            this.radioButtonPrevious.CheckedChanged += new System.EventHandler(this.radioButtonPrevious_CheckedChanged);
            // radioButtonIndependent
            this.radioButtonIndependent.AutoSize = true;
            this.radioButtonIndependent.Checked = true;
            this.radioButtonIndependent.Location = new System.Drawing.Point(9, 268);
            this.radioButtonIndependent.Name = "radioButtonIndependent";
            this.radioButtonIndependent.Size = new System.Drawing.Size(112, 19);
            this.radioButtonIndependent.TabIndex = 13;
            this.radioButtonIndependent.TabStop = true;
            this.radioButtonIndependent.Text = "Start Indepedent";
            this.radioButtonIndependent.UseVisualStyleBackColor = true;
            this.radioButtonIndependent.CheckedChanged += new System.EventHandler(this.radioButtonIndependent_CheckedChanged);
            // labelNumLayersError
            this.labelNumLayersError.AutoSize = true;
            this.labelNumLayersError.ForeColor = System.Drawing.Color.Red;
            this.labelNumLayersError.Location = new System.Drawing.Point(260, 22);
            this.labelNumLayersError.Name = "labelNumLayersError";
            this.labelNumLayersError.Size = new System.Drawing.Size(72, 15);
            this.labelNumLayersError.TabIndex = 12;
            this.labelNumLayersError.Text = "Integer Only";
            this.labelNumLayersError.Visible = false;
            // label13
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(23, 59);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(294, 15);
            this.label13.TabIndex = 11;
            this.label13.Text = "All entries are comma separated with the top layer first";
            // label11
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 239);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(134, 15);
            this.label11.TabIndex = 9;
            this.label11.Text = "Weighting for Thickness";
            // label10
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(13, 193);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(135, 15);
            this.label10.TabIndex = 8;
            this.label10.Text = "Weighting for Resistivity";
            // label9
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(36, 147);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(112, 15);
            this.label9.TabIndex = 7;
            this.label9.Text = "Initial Thickness (m)";
            // label8
            this.label8.AutoSize = true;
            this.label8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label8.Location = new System.Drawing.Point(18, 101);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(130, 15);
            this.label8.TabIndex = 6;
            this.label8.Text = "Initial Resistivities (Ωm)";
            // textBoxWeightThickness
            this.textBoxWeightThickness.Location = new System.Drawing.Point(155, 235);
            this.textBoxWeightThickness.Name = "textBoxWeightThickness";
            this.textBoxWeightThickness.Size = new System.Drawing.Size(177, 23);
            this.textBoxWeightThickness.TabIndex = 5;
            this.textBoxWeightThickness.Text = "1.0,1.0";
            this.textBoxWeightThickness.TextChanged += new System.EventHandler(this.textBoxWeightThickness_TextChanged);
            // textBoxWeightResistivities
            this.textBoxWeightResistivities.Location = new System.Drawing.Point(155, 189);
            this.textBoxWeightResistivities.Name = "textBoxWeightResistivities";
            this.textBoxWeightResistivities.Size = new System.Drawing.Size(177, 23);
            this.textBoxWeightResistivities.TabIndex = 4;
            this.textBoxWeightResistivities.Text = "1.0,1.0,1.0";
            this.textBoxWeightResistivities.TextChanged += new System.EventHandler(this.textBoxWeightResistivities_TextChanged);
            // textBoxInitThickness
            this.textBoxInitThickness.Location = new System.Drawing.Point(155, 143);
            this.textBoxInitThickness.Name = "textBoxInitThickness";
            this.textBoxInitThickness.Size = new System.Drawing.Size(177, 23);
            this.textBoxInitThickness.TabIndex = 3;
            this.textBoxInitThickness.Text = "2.0,2.0";
            this.textBoxInitThickness.TextChanged += new System.EventHandler(this.textBoxInitThickness_TextChanged);
            // textBoxInitResistivities
            this.textBoxInitResistivities.Location = new System.Drawing.Point(155, 97);
            this.textBoxInitResistivities.Name = "textBoxInitResistivities";
            this.textBoxInitResistivities.Size = new System.Drawing.Size(177, 23);
            this.textBoxInitResistivities.TabIndex = 2;
            this.textBoxInitResistivities.Text = "10.0,10.0,10.0";
            this.textBoxInitResistivities.TextChanged += new System.EventHandler(this.textBoxInitResistivities_TextChanged);
            // label7
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 22);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(199, 15);
            this.label7.TabIndex = 1;
            this.label7.Text = "Number of Layers for starting model";
            // textBoxNumberLayer
            this.textBoxNumberLayer.Location = new System.Drawing.Point(220, 17);
            this.textBoxNumberLayer.Name = "textBoxNumberLayer";
            this.textBoxNumberLayer.Size = new System.Drawing.Size(34, 23);
            this.textBoxNumberLayer.TabIndex = 0;
            this.textBoxNumberLayer.Text = "3";
            this.textBoxNumberLayer.TextChanged += new System.EventHandler(this.textBoxNumberLayer_TextChanged);
            // groupBox6
            this.groupBox6.Controls.Add(this.label6);
            this.groupBox6.Controls.Add(this.label5);
            this.groupBox6.Controls.Add(this.textBoxCoilHeight);
            this.groupBox6.Controls.Add(this.textBoxCoilSep);
            this.groupBox6.Location = new System.Drawing.Point(7, 86);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(278, 81);
            this.groupBox6.TabIndex = 5;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "GEM2 Dimensions";
            // label6
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(23, 55);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(89, 15);
            this.label6.TabIndex = 3;
            this.label6.Text = "Coil Height (m)";
            this.toolTip1.SetToolTip(this.label6, "Height of the Receive coil from the surface");
            // label5
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(23, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(109, 15);
            this.label5.TabIndex = 2;
            this.label5.Text = "Coil Separation (m)";
            this.toolTip1.SetToolTip(this.label5, "Distance between the Transmit and Receive coil");
            // textBoxCoilHeight
            this.textBoxCoilHeight.Location = new System.Drawing.Point(146, 52);
            this.textBoxCoilHeight.Name = "textBoxCoilHeight";
            this.textBoxCoilHeight.Size = new System.Drawing.Size(71, 23);
            this.textBoxCoilHeight.TabIndex = 1;
            this.textBoxCoilHeight.Text = "1.0";
            this.toolTip1.SetToolTip(this.textBoxCoilHeight, "Height of the Receive coil from the surface: Default is 1.0");
            this.textBoxCoilHeight.TextChanged += new System.EventHandler(this.textBoxCoilHeight_TextChanged);
            // textBoxCoilSep
            this.textBoxCoilSep.Location = new System.Drawing.Point(146, 22);
            this.textBoxCoilSep.Name = "textBoxCoilSep";
            this.textBoxCoilSep.Size = new System.Drawing.Size(71, 23);
            this.textBoxCoilSep.TabIndex = 0;
            this.textBoxCoilSep.Text = "1.66";
            this.toolTip1.SetToolTip(this.textBoxCoilSep, "Expert Only: Default is 1.66");
            this.textBoxCoilSep.TextChanged += new System.EventHandler(this.textBoxCoilSep_TextChanged);
            // groupBox5
            this.groupBox5.Controls.Add(this.RadioOrientVertical);
            this.groupBox5.Controls.Add(this.RadioOrientHorizontal);
            this.groupBox5.Location = new System.Drawing.Point(6, 22);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(279, 57);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "GEM2 Coplanar Orientation";
            // RadioOrientVertical
            this.RadioOrientVertical.AutoSize = true;
            this.RadioOrientVertical.Location = new System.Drawing.Point(156, 18);
            this.RadioOrientVertical.Name = "RadioOrientVertical";
            this.RadioOrientVertical.Size = new System.Drawing.Size(117, 34);
            this.RadioOrientVertical.TabIndex = 1;
            this.RadioOrientVertical.Text = "Vertical Coil\r\nHorizontal Dipole";
            this.RadioOrientVertical.UseVisualStyleBackColor = true;
            this.RadioOrientVertical.CheckedChanged += new System.EventHandler(this.RadioOrientVertical_CheckedChanged);
            // RadioOrientHorizontal
            this.RadioOrientHorizontal.AutoSize = true;
            this.RadioOrientHorizontal.Checked = true;
            this.RadioOrientHorizontal.Location = new System.Drawing.Point(10, 18);
            this.RadioOrientHorizontal.Name = "RadioOrientHorizontal";
            this.RadioOrientHorizontal.Size = new System.Drawing.Size(104, 34);
            this.RadioOrientHorizontal.TabIndex = 0;
            this.RadioOrientHorizontal.TabStop = true;
            this.RadioOrientHorizontal.Text = "Horizontal Coil\r\nVertical Dipole";
            this.RadioOrientHorizontal.UseVisualStyleBackColor = true;
            this.RadioOrientHorizontal.CheckedChanged += new System.EventHandler(this.RadioOrientHorizontal_CheckedChanged);
            // backgroundWorker1
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // MainForm
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(744, 558);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.GroupInversion);
            this.Controls.Add(this.ServeyTypeBox);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.labelSize);
            this.Controls.Add(this.buttonProcess);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.buttonFileOpen);
            this.Controls.Add(this.TextBoxFile);
            this.Controls.Add(this.TempBox);
            this.Controls.Add(this.debugBox);
            this.Controls.Add(this.starCheckBox);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "GEM2 700 Series Exporter";
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.GroupInversion.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
                return;
            }
            base.Dispose(false);
        }
    }
}
