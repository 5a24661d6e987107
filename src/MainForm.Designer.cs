namespace Rendario.Stitching.PerformanceTester
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.groupTileSet = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.uiSparsenessPerc = new System.Windows.Forms.TextBox();
            this.uiSparseSet = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.uiTileSize = new System.Windows.Forms.ComboBox();
            this.uiNumRows = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.uiNumColumns = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.uiOverlapY = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.uiOverlapX = new System.Windows.Forms.TextBox();
            this.uiTestAlignment = new System.Windows.Forms.Button();
            this.uiAbort = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.uiProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.uiStatusMessage = new System.Windows.Forms.ToolStripStatusLabel();
            this.groupLog = new System.Windows.Forms.GroupBox();
            this.uiClearLog = new System.Windows.Forms.Button();
            this.uiLog = new System.Windows.Forms.TextBox();
            this.uiTestBlending = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupEngine = new System.Windows.Forms.GroupBox();
            this.uiServiceEngine = new System.Windows.Forms.RadioButton();
            this.uiInternalEngine = new System.Windows.Forms.RadioButton();
            this.groupBlendingSettings = new System.Windows.Forms.GroupBox();
            this.uiOptionBlendingToPyramid = new System.Windows.Forms.RadioButton();
            this.uiBlendingPathPyramid = new System.Windows.Forms.TextBox();
            this.uiOptionBlendingToRaw = new System.Windows.Forms.RadioButton();
            this.uiBlendingTempFile = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.splitContainerAlignerSettings = new System.Windows.Forms.SplitContainer();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.uiAlignerTypes = new System.Windows.Forms.ComboBox();
            this.propertyGridAligner = new System.Windows.Forms.PropertyGrid();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.splitContainerBlender = new System.Windows.Forms.SplitContainer();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.uiBlenderTypes = new System.Windows.Forms.ComboBox();
            this.propertyGridBlender = new System.Windows.Forms.PropertyGrid();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.uiOptionBlendToMemory = new System.Windows.Forms.RadioButton();
            this.groupTileSet.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.groupLog.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupEngine.SuspendLayout();
            this.groupBlendingSettings.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.splitContainerAlignerSettings.Panel1.SuspendLayout();
            this.splitContainerAlignerSettings.Panel2.SuspendLayout();
            this.splitContainerAlignerSettings.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.splitContainerBlender.Panel1.SuspendLayout();
            this.splitContainerBlender.Panel2.SuspendLayout();
            this.splitContainerBlender.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 28);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Tile Size:";
            // 
            // groupTileSet
            // 
            this.groupTileSet.AutoSize = true;
            this.groupTileSet.Controls.Add(this.label13);
            this.groupTileSet.Controls.Add(this.label6);
            this.groupTileSet.Controls.Add(this.uiSparsenessPerc);
            this.groupTileSet.Controls.Add(this.uiSparseSet);
            this.groupTileSet.Controls.Add(this.label7);
            this.groupTileSet.Controls.Add(this.uiTileSize);
            this.groupTileSet.Controls.Add(this.label1);
            this.groupTileSet.Controls.Add(this.uiNumRows);
            this.groupTileSet.Controls.Add(this.label8);
            this.groupTileSet.Controls.Add(this.uiNumColumns);
            this.groupTileSet.Controls.Add(this.label11);
            this.groupTileSet.Controls.Add(this.label12);
            this.groupTileSet.Controls.Add(this.uiOverlapY);
            this.groupTileSet.Controls.Add(this.label10);
            this.groupTileSet.Controls.Add(this.label9);
            this.groupTileSet.Controls.Add(this.uiOverlapX);
            this.groupTileSet.Location = new System.Drawing.Point(2, 0);
            this.groupTileSet.Margin = new System.Windows.Forms.Padding(2);
            this.groupTileSet.Name = "groupTileSet";
            this.groupTileSet.Padding = new System.Windows.Forms.Padding(2);
            this.groupTileSet.Size = new System.Drawing.Size(397, 121);
            this.groupTileSet.TabIndex = 31;
            this.groupTileSet.TabStop = false;
            this.groupTileSet.Text = "Tile Set";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(372, 87);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(15, 13);
            this.label13.TabIndex = 30;
            this.label13.Text = "%";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(271, 87);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 13);
            this.label6.TabIndex = 29;
            this.label6.Text = "Sparseness";
            // 
            // uiSparsenessPerc
            // 
            this.uiSparsenessPerc.Enabled = false;
            this.uiSparsenessPerc.Location = new System.Drawing.Point(339, 83);
            this.uiSparsenessPerc.Name = "uiSparsenessPerc";
            this.uiSparsenessPerc.Size = new System.Drawing.Size(27, 20);
            this.uiSparsenessPerc.TabIndex = 28;
            this.uiSparsenessPerc.Text = "80";
            this.toolTip.SetToolTip(this.uiSparsenessPerc, "The percentage of tiles that do exist");
            // 
            // uiSparseSet
            // 
            this.uiSparseSet.AutoSize = true;
            this.uiSparseSet.Location = new System.Drawing.Point(255, 62);
            this.uiSparseSet.Name = "uiSparseSet";
            this.uiSparseSet.Size = new System.Drawing.Size(78, 17);
            this.uiSparseSet.TabIndex = 27;
            this.uiSparseSet.Text = "Sparse Set";
            this.uiSparseSet.UseVisualStyleBackColor = true;
            this.uiSparseSet.CheckedChanged += new System.EventHandler(this.uiSparseSet_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 86);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 13);
            this.label7.TabIndex = 25;
            this.label7.Text = "# Rows:";
            // 
            // uiTileSize
            // 
            this.uiTileSize.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default, "TileSize", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.uiTileSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.uiTileSize.FormattingEnabled = true;
            this.uiTileSize.Location = new System.Drawing.Point(67, 25);
            this.uiTileSize.Name = "uiTileSize";
            this.uiTileSize.Size = new System.Drawing.Size(121, 21);
            this.uiTileSize.TabIndex = 2;
            this.uiTileSize.Text = global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default.TileSize;
            // 
            // uiNumRows
            // 
            this.uiNumRows.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default, "NumRows", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.uiNumRows.Location = new System.Drawing.Point(66, 84);
            this.uiNumRows.Margin = new System.Windows.Forms.Padding(2);
            this.uiNumRows.Name = "uiNumRows";
            this.uiNumRows.Size = new System.Drawing.Size(38, 20);
            this.uiNumRows.TabIndex = 1;
            this.uiNumRows.Text = global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default.NumRows;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 63);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(60, 13);
            this.label8.TabIndex = 26;
            this.label8.Text = "# Columns:";
            // 
            // uiNumColumns
            // 
            this.uiNumColumns.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default, "NumColumns", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.uiNumColumns.Location = new System.Drawing.Point(66, 61);
            this.uiNumColumns.Margin = new System.Windows.Forms.Padding(2);
            this.uiNumColumns.Name = "uiNumColumns";
            this.uiNumColumns.Size = new System.Drawing.Size(38, 20);
            this.uiNumColumns.TabIndex = 0;
            this.uiNumColumns.Text = global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default.NumColumns;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(222, 87);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(15, 13);
            this.label11.TabIndex = 22;
            this.label11.Text = "%";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(122, 87);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(54, 13);
            this.label12.TabIndex = 21;
            this.label12.Text = "Overlap Y";
            // 
            // uiOverlapY
            // 
            this.uiOverlapY.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default, "OverlapY", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.uiOverlapY.Location = new System.Drawing.Point(185, 84);
            this.uiOverlapY.Margin = new System.Windows.Forms.Padding(2);
            this.uiOverlapY.Name = "uiOverlapY";
            this.uiOverlapY.Size = new System.Drawing.Size(38, 20);
            this.uiOverlapY.TabIndex = 3;
            this.uiOverlapY.Text = global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default.OverlapY;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(222, 64);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(15, 13);
            this.label10.TabIndex = 19;
            this.label10.Text = "%";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(122, 64);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(54, 13);
            this.label9.TabIndex = 18;
            this.label9.Text = "Overlap X";
            // 
            // uiOverlapX
            // 
            this.uiOverlapX.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default, "OverlapX", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.uiOverlapX.Location = new System.Drawing.Point(185, 61);
            this.uiOverlapX.Margin = new System.Windows.Forms.Padding(2);
            this.uiOverlapX.Name = "uiOverlapX";
            this.uiOverlapX.Size = new System.Drawing.Size(38, 20);
            this.uiOverlapX.TabIndex = 2;
            this.uiOverlapX.Text = global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default.OverlapX;
            // 
            // uiTestAlignment
            // 
            this.uiTestAlignment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uiTestAlignment.Location = new System.Drawing.Point(526, 6);
            this.uiTestAlignment.Name = "uiTestAlignment";
            this.uiTestAlignment.Size = new System.Drawing.Size(126, 23);
            this.uiTestAlignment.TabIndex = 32;
            this.uiTestAlignment.Text = "Test Alignment";
            this.uiTestAlignment.UseVisualStyleBackColor = true;
            this.uiTestAlignment.Click += new System.EventHandler(this.uiTestAlignment_Click);
            // 
            // uiAbort
            // 
            this.uiAbort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uiAbort.Location = new System.Drawing.Point(526, 72);
            this.uiAbort.Name = "uiAbort";
            this.uiAbort.Size = new System.Drawing.Size(126, 23);
            this.uiAbort.TabIndex = 33;
            this.uiAbort.Text = "Abort";
            this.uiAbort.UseVisualStyleBackColor = true;
            this.uiAbort.Click += new System.EventHandler(this.uiAbort_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uiProgressBar,
            this.uiStatusMessage});
            this.statusStrip1.Location = new System.Drawing.Point(0, 506);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(675, 23);
            this.statusStrip1.TabIndex = 34;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // uiProgressBar
            // 
            this.uiProgressBar.Name = "uiProgressBar";
            this.uiProgressBar.Size = new System.Drawing.Size(200, 17);
            // 
            // uiStatusMessage
            // 
            this.uiStatusMessage.BorderSides = ((System.Windows.Forms.ToolStripStatusLabelBorderSides)((((System.Windows.Forms.ToolStripStatusLabelBorderSides.Left | System.Windows.Forms.ToolStripStatusLabelBorderSides.Right) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Top) 
            | System.Windows.Forms.ToolStripStatusLabelBorderSides.Bottom)));
            this.uiStatusMessage.BorderStyle = System.Windows.Forms.Border3DStyle.SunkenOuter;
            this.uiStatusMessage.Name = "uiStatusMessage";
            this.uiStatusMessage.Size = new System.Drawing.Size(458, 18);
            this.uiStatusMessage.Spring = true;
            this.uiStatusMessage.Text = "Message";
            this.uiStatusMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupLog
            // 
            this.groupLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupLog.Controls.Add(this.uiClearLog);
            this.groupLog.Controls.Add(this.uiLog);
            this.groupLog.Location = new System.Drawing.Point(2, 234);
            this.groupLog.Name = "groupLog";
            this.groupLog.Size = new System.Drawing.Size(656, 243);
            this.groupLog.TabIndex = 35;
            this.groupLog.TabStop = false;
            this.groupLog.Text = "Log";
            // 
            // uiClearLog
            // 
            this.uiClearLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.uiClearLog.Location = new System.Drawing.Point(590, 214);
            this.uiClearLog.Name = "uiClearLog";
            this.uiClearLog.Size = new System.Drawing.Size(60, 23);
            this.uiClearLog.TabIndex = 1;
            this.uiClearLog.Text = "Clear";
            this.uiClearLog.UseVisualStyleBackColor = true;
            this.uiClearLog.Click += new System.EventHandler(this.uiClearLog_Click);
            // 
            // uiLog
            // 
            this.uiLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uiLog.Location = new System.Drawing.Point(4, 19);
            this.uiLog.Multiline = true;
            this.uiLog.Name = "uiLog";
            this.uiLog.Size = new System.Drawing.Size(646, 193);
            this.uiLog.TabIndex = 0;
            // 
            // uiTestBlending
            // 
            this.uiTestBlending.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.uiTestBlending.Location = new System.Drawing.Point(526, 35);
            this.uiTestBlending.Name = "uiTestBlending";
            this.uiTestBlending.Size = new System.Drawing.Size(126, 23);
            this.uiTestBlending.TabIndex = 36;
            this.uiTestBlending.Text = "Test Blending";
            this.uiTestBlending.UseVisualStyleBackColor = true;
            this.uiTestBlending.Click += new System.EventHandler(this.uiTestBlending_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(675, 506);
            this.tabControl1.TabIndex = 38;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupEngine);
            this.tabPage1.Controls.Add(this.groupBlendingSettings);
            this.tabPage1.Controls.Add(this.groupTileSet);
            this.tabPage1.Controls.Add(this.uiTestBlending);
            this.tabPage1.Controls.Add(this.groupLog);
            this.tabPage1.Controls.Add(this.uiTestAlignment);
            this.tabPage1.Controls.Add(this.uiAbort);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(667, 480);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Performance Tests";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupEngine
            // 
            this.groupEngine.Controls.Add(this.uiServiceEngine);
            this.groupEngine.Controls.Add(this.uiInternalEngine);
            this.groupEngine.Location = new System.Drawing.Point(409, 0);
            this.groupEngine.Margin = new System.Windows.Forms.Padding(2);
            this.groupEngine.Name = "groupEngine";
            this.groupEngine.Padding = new System.Windows.Forms.Padding(2);
            this.groupEngine.Size = new System.Drawing.Size(112, 121);
            this.groupEngine.TabIndex = 39;
            this.groupEngine.TabStop = false;
            this.groupEngine.Text = "Stitching Engine";
            // 
            // uiServiceEngine
            // 
            this.uiServiceEngine.AutoSize = true;
            this.uiServiceEngine.Location = new System.Drawing.Point(4, 40);
            this.uiServiceEngine.Margin = new System.Windows.Forms.Padding(2);
            this.uiServiceEngine.Name = "uiServiceEngine";
            this.uiServiceEngine.Size = new System.Drawing.Size(61, 17);
            this.uiServiceEngine.TabIndex = 1;
            this.uiServiceEngine.TabStop = true;
            this.uiServiceEngine.Text = "Service";
            this.uiServiceEngine.UseVisualStyleBackColor = true;
            this.uiServiceEngine.CheckedChanged += new System.EventHandler(this.StitchingEngine_CheckedChanged);
            // 
            // uiInternalEngine
            // 
            this.uiInternalEngine.AutoSize = true;
            this.uiInternalEngine.Location = new System.Drawing.Point(4, 17);
            this.uiInternalEngine.Margin = new System.Windows.Forms.Padding(2);
            this.uiInternalEngine.Name = "uiInternalEngine";
            this.uiInternalEngine.Size = new System.Drawing.Size(60, 17);
            this.uiInternalEngine.TabIndex = 0;
            this.uiInternalEngine.TabStop = true;
            this.uiInternalEngine.Text = "Internal";
            this.uiInternalEngine.UseVisualStyleBackColor = true;
            this.uiInternalEngine.CheckedChanged += new System.EventHandler(this.StitchingEngine_CheckedChanged);
            // 
            // groupBlendingSettings
            // 
            this.groupBlendingSettings.Controls.Add(this.uiOptionBlendToMemory);
            this.groupBlendingSettings.Controls.Add(this.uiOptionBlendingToPyramid);
            this.groupBlendingSettings.Controls.Add(this.uiBlendingPathPyramid);
            this.groupBlendingSettings.Controls.Add(this.uiOptionBlendingToRaw);
            this.groupBlendingSettings.Controls.Add(this.uiBlendingTempFile);
            this.groupBlendingSettings.Location = new System.Drawing.Point(0, 126);
            this.groupBlendingSettings.Name = "groupBlendingSettings";
            this.groupBlendingSettings.Size = new System.Drawing.Size(399, 102);
            this.groupBlendingSettings.TabIndex = 38;
            this.groupBlendingSettings.TabStop = false;
            this.groupBlendingSettings.Text = "Blender Output Settings";
            // 
            // uiOptionBlendingToPyramid
            // 
            this.uiOptionBlendingToPyramid.AutoSize = true;
            this.uiOptionBlendingToPyramid.Location = new System.Drawing.Point(6, 48);
            this.uiOptionBlendingToPyramid.Name = "uiOptionBlendingToPyramid";
            this.uiOptionBlendingToPyramid.Size = new System.Drawing.Size(124, 17);
            this.uiOptionBlendingToPyramid.TabIndex = 41;
            this.uiOptionBlendingToPyramid.Text = "HD View output path";
            this.uiOptionBlendingToPyramid.UseVisualStyleBackColor = true;
            this.uiOptionBlendingToPyramid.CheckedChanged += new System.EventHandler(this.uiOptionBlendingToPyramid_CheckedChanged);
            // 
            // uiBlendingPathPyramid
            // 
            this.uiBlendingPathPyramid.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default, "BlendingPathHDview", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.uiBlendingPathPyramid.Enabled = false;
            this.uiBlendingPathPyramid.Location = new System.Drawing.Point(137, 45);
            this.uiBlendingPathPyramid.Name = "uiBlendingPathPyramid";
            this.uiBlendingPathPyramid.Size = new System.Drawing.Size(253, 20);
            this.uiBlendingPathPyramid.TabIndex = 40;
            this.uiBlendingPathPyramid.Text = global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default.BlendingPathHDview;
            // 
            // uiOptionBlendingToRaw
            // 
            this.uiOptionBlendingToRaw.AutoSize = true;
            this.uiOptionBlendingToRaw.Checked = true;
            this.uiOptionBlendingToRaw.Location = new System.Drawing.Point(6, 22);
            this.uiOptionBlendingToRaw.Name = "uiOptionBlendingToRaw";
            this.uiOptionBlendingToRaw.Size = new System.Drawing.Size(113, 17);
            this.uiOptionBlendingToRaw.TabIndex = 39;
            this.uiOptionBlendingToRaw.TabStop = true;
            this.uiOptionBlendingToRaw.Text = "Raw File Full Path:";
            this.uiOptionBlendingToRaw.UseVisualStyleBackColor = true;
            // 
            // uiBlendingTempFile
            // 
            this.uiBlendingTempFile.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default, "BlendingPath", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.uiBlendingTempFile.Location = new System.Drawing.Point(137, 19);
            this.uiBlendingTempFile.Name = "uiBlendingTempFile";
            this.uiBlendingTempFile.Size = new System.Drawing.Size(253, 20);
            this.uiBlendingTempFile.TabIndex = 0;
            this.uiBlendingTempFile.Text = global::Rendario.Stitching.PerformanceTester.Properties.Settings.Default.BlendingPath;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.splitContainerAlignerSettings);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(667, 480);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Aligner Settings";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // splitContainerAlignerSettings
            // 
            this.splitContainerAlignerSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerAlignerSettings.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerAlignerSettings.Location = new System.Drawing.Point(3, 3);
            this.splitContainerAlignerSettings.Name = "splitContainerAlignerSettings";
            this.splitContainerAlignerSettings.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerAlignerSettings.Panel1
            // 
            this.splitContainerAlignerSettings.Panel1.Controls.Add(this.label3);
            this.splitContainerAlignerSettings.Panel1.Controls.Add(this.label2);
            this.splitContainerAlignerSettings.Panel1.Controls.Add(this.uiAlignerTypes);
            // 
            // splitContainerAlignerSettings.Panel2
            // 
            this.splitContainerAlignerSettings.Panel2.Controls.Add(this.propertyGridAligner);
            this.splitContainerAlignerSettings.Size = new System.Drawing.Size(661, 474);
            this.splitContainerAlignerSettings.SplitterDistance = 47;
            this.splitContainerAlignerSettings.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(325, 4);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(331, 32);
            this.label3.TabIndex = 2;
            this.label3.Text = "NOTE: Aligner type and settings are only applicable for in-process alignment, not" +
    " for the service";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(39, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Aligner";
            // 
            // uiAlignerTypes
            // 
            this.uiAlignerTypes.FormattingEnabled = true;
            this.uiAlignerTypes.Location = new System.Drawing.Point(65, 4);
            this.uiAlignerTypes.Name = "uiAlignerTypes";
            this.uiAlignerTypes.Size = new System.Drawing.Size(210, 21);
            this.uiAlignerTypes.TabIndex = 0;
            this.uiAlignerTypes.SelectedIndexChanged += new System.EventHandler(this.uiAlignerTypes_SelectedIndexChanged);
            // 
            // propertyGridAligner
            // 
            this.propertyGridAligner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridAligner.Location = new System.Drawing.Point(0, 0);
            this.propertyGridAligner.Name = "propertyGridAligner";
            this.propertyGridAligner.Size = new System.Drawing.Size(661, 423);
            this.propertyGridAligner.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.splitContainerBlender);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(667, 480);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Blender Settings";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // splitContainerBlender
            // 
            this.splitContainerBlender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerBlender.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerBlender.Location = new System.Drawing.Point(3, 3);
            this.splitContainerBlender.Name = "splitContainerBlender";
            this.splitContainerBlender.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerBlender.Panel1
            // 
            this.splitContainerBlender.Panel1.Controls.Add(this.label5);
            this.splitContainerBlender.Panel1.Controls.Add(this.label4);
            this.splitContainerBlender.Panel1.Controls.Add(this.uiBlenderTypes);
            // 
            // splitContainerBlender.Panel2
            // 
            this.splitContainerBlender.Panel2.Controls.Add(this.propertyGridBlender);
            this.splitContainerBlender.Size = new System.Drawing.Size(661, 474);
            this.splitContainerBlender.SplitterDistance = 43;
            this.splitContainerBlender.TabIndex = 38;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(5, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(43, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "Blender";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(295, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(331, 32);
            this.label4.TabIndex = 4;
            this.label4.Text = "NOTE: Blender type and settings are only applicable for in-process alignment, not" +
    " for the service";
            // 
            // uiBlenderTypes
            // 
            this.uiBlenderTypes.FormattingEnabled = true;
            this.uiBlenderTypes.Location = new System.Drawing.Point(63, 5);
            this.uiBlenderTypes.Name = "uiBlenderTypes";
            this.uiBlenderTypes.Size = new System.Drawing.Size(210, 21);
            this.uiBlenderTypes.TabIndex = 3;
            this.uiBlenderTypes.SelectedIndexChanged += new System.EventHandler(this.uiBlenderTypes_SelectedIndexChanged);
            // 
            // propertyGridBlender
            // 
            this.propertyGridBlender.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridBlender.Location = new System.Drawing.Point(0, 0);
            this.propertyGridBlender.Name = "propertyGridBlender";
            this.propertyGridBlender.Size = new System.Drawing.Size(661, 427);
            this.propertyGridBlender.TabIndex = 0;
            // 
            // uiOptionBlendToMemory
            // 
            this.uiOptionBlendToMemory.AutoSize = true;
            this.uiOptionBlendToMemory.Location = new System.Drawing.Point(6, 71);
            this.uiOptionBlendToMemory.Name = "uiOptionBlendToMemory";
            this.uiOptionBlendToMemory.Size = new System.Drawing.Size(279, 17);
            this.uiOptionBlendToMemory.TabIndex = 42;
            this.uiOptionBlendToMemory.Text = "In Memory Blending (small sets only, total size < 16mb)";
            this.uiOptionBlendToMemory.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(675, 529);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.Name = "MainForm";
            this.Text = "Stitching Performance Tester";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.groupTileSet.ResumeLayout(false);
            this.groupTileSet.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupLog.ResumeLayout(false);
            this.groupLog.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.groupEngine.ResumeLayout(false);
            this.groupEngine.PerformLayout();
            this.groupBlendingSettings.ResumeLayout(false);
            this.groupBlendingSettings.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.splitContainerAlignerSettings.Panel1.ResumeLayout(false);
            this.splitContainerAlignerSettings.Panel1.PerformLayout();
            this.splitContainerAlignerSettings.Panel2.ResumeLayout(false);
            this.splitContainerAlignerSettings.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.splitContainerBlender.Panel1.ResumeLayout(false);
            this.splitContainerBlender.Panel1.PerformLayout();
            this.splitContainerBlender.Panel2.ResumeLayout(false);
            this.splitContainerBlender.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox uiTileSize;
        private System.Windows.Forms.GroupBox groupTileSet;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox uiNumRows;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox uiNumColumns;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox uiOverlapY;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox uiOverlapX;
        private System.Windows.Forms.Button uiTestAlignment;
        private System.Windows.Forms.Button uiAbort;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripProgressBar uiProgressBar;
        private System.Windows.Forms.ToolStripStatusLabel uiStatusMessage;
        private System.Windows.Forms.GroupBox groupLog;
        private System.Windows.Forms.TextBox uiLog;
        private System.Windows.Forms.Button uiClearLog;
        private System.Windows.Forms.Button uiTestBlending;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.SplitContainer splitContainerAlignerSettings;
        private System.Windows.Forms.SplitContainer splitContainerBlender;
        private System.Windows.Forms.PropertyGrid propertyGridAligner;
        private System.Windows.Forms.PropertyGrid propertyGridBlender;
        private System.Windows.Forms.GroupBox groupBlendingSettings;
        private System.Windows.Forms.TextBox uiBlendingTempFile;
        private System.Windows.Forms.RadioButton uiOptionBlendingToRaw;
        private System.Windows.Forms.RadioButton uiOptionBlendingToPyramid;
        private System.Windows.Forms.TextBox uiBlendingPathPyramid;
        private System.Windows.Forms.GroupBox groupEngine;
        private System.Windows.Forms.RadioButton uiInternalEngine;
        private System.Windows.Forms.RadioButton uiServiceEngine;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox uiAlignerTypes;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox uiBlenderTypes;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox uiSparsenessPerc;
        private System.Windows.Forms.CheckBox uiSparseSet;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.RadioButton uiOptionBlendToMemory;
    }
}
