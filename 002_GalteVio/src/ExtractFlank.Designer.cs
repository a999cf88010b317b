namespace GalteVio
{
    partial class ExtractFlank
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bChoseOutputFile = new System.Windows.Forms.Button();
            this.bChoseInputFile = new System.Windows.Forms.Button();
            this.tbFlank3Prime = new System.Windows.Forms.TextBox();
            this.l5PFlank = new System.Windows.Forms.Label();
            this.l3PFlank = new System.Windows.Forms.Label();
            this.tbFlank5Prime = new System.Windows.Forms.TextBox();
            this.lExtractText = new System.Windows.Forms.Label();
            this.tbInputFiles = new System.Windows.Forms.TextBox();
            this.tbOutputFile = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbFixedTotalLength = new System.Windows.Forms.RadioButton();
            this.rbFlexibleFlank = new System.Windows.Forms.RadioButton();
            this.bStartExtraction = new System.Windows.Forms.Button();
            this.ofdChoseInput = new System.Windows.Forms.OpenFileDialog();
            this.sfdChoseOutput = new System.Windows.Forms.SaveFileDialog();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bChoseOutputFile
            // 
            this.bChoseOutputFile.Enabled = false;
            this.bChoseOutputFile.Location = new System.Drawing.Point(29, 231);
            this.bChoseOutputFile.Name = "bChoseOutputFile";
            this.bChoseOutputFile.Size = new System.Drawing.Size(181, 24);
            this.bChoseOutputFile.TabIndex = 43;
            this.bChoseOutputFile.Text = "Chose output file";
            this.bChoseOutputFile.UseVisualStyleBackColor = true;
            this.bChoseOutputFile.Click += new System.EventHandler(this.bChoseOutputFile_Click);
            // 
            // bChoseInputFile
            // 
            this.bChoseInputFile.Location = new System.Drawing.Point(29, 133);
            this.bChoseInputFile.Name = "bChoseInputFile";
            this.bChoseInputFile.Size = new System.Drawing.Size(181, 24);
            this.bChoseInputFile.TabIndex = 42;
            this.bChoseInputFile.Text = "Chose nucleotide sequence file";
            this.bChoseInputFile.UseVisualStyleBackColor = true;
            this.bChoseInputFile.Click += new System.EventHandler(this.bChoseInputFile_Click);
            // 
            // tbFlank3Prime
            // 
            this.tbFlank3Prime.Location = new System.Drawing.Point(132, 380);
            this.tbFlank3Prime.Name = "tbFlank3Prime";
            this.tbFlank3Prime.Size = new System.Drawing.Size(78, 20);
            this.tbFlank3Prime.TabIndex = 41;
            this.tbFlank3Prime.Text = "200";
            // 
            // l5PFlank
            // 
            this.l5PFlank.AutoSize = true;
            this.l5PFlank.Location = new System.Drawing.Point(59, 357);
            this.l5PFlank.Name = "l5PFlank";
            this.l5PFlank.Size = new System.Drawing.Size(61, 13);
            this.l5PFlank.TabIndex = 38;
            this.l5PFlank.Text = "5' - flanking";
            // 
            // l3PFlank
            // 
            this.l3PFlank.AutoSize = true;
            this.l3PFlank.Location = new System.Drawing.Point(59, 383);
            this.l3PFlank.Name = "l3PFlank";
            this.l3PFlank.Size = new System.Drawing.Size(61, 13);
            this.l3PFlank.TabIndex = 40;
            this.l3PFlank.Text = "3' - flanking";
            // 
            // tbFlank5Prime
            // 
            this.tbFlank5Prime.Location = new System.Drawing.Point(132, 354);
            this.tbFlank5Prime.Name = "tbFlank5Prime";
            this.tbFlank5Prime.Size = new System.Drawing.Size(78, 20);
            this.tbFlank5Prime.TabIndex = 39;
            this.tbFlank5Prime.Text = "200";
            // 
            // lExtractText
            // 
            this.lExtractText.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lExtractText.Location = new System.Drawing.Point(12, 9);
            this.lExtractText.Name = "lExtractText";
            this.lExtractText.Size = new System.Drawing.Size(411, 106);
            this.lExtractText.TabIndex = 44;
            this.lExtractText.Text = "12000 SSRs are pending extraction. Chose the file containing the nucleotide sequences for which the SSR search has been conducted";
            // 
            // tbInputFiles
            // 
            this.tbInputFiles.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbInputFiles.Location = new System.Drawing.Point(238, 133);
            this.tbInputFiles.Multiline = true;
            this.tbInputFiles.Name = "tbInputFiles";
            this.tbInputFiles.ReadOnly = true;
            this.tbInputFiles.Size = new System.Drawing.Size(173, 90);
            this.tbInputFiles.TabIndex = 45;
            // 
            // tbOutputFile
            // 
            this.tbOutputFile.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.tbOutputFile.Location = new System.Drawing.Point(238, 231);
            this.tbOutputFile.Name = "tbOutputFile";
            this.tbOutputFile.ReadOnly = true;
            this.tbOutputFile.Size = new System.Drawing.Size(173, 20);
            this.tbOutputFile.TabIndex = 46;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbFixedTotalLength);
            this.groupBox1.Controls.Add(this.rbFlexibleFlank);
            this.groupBox1.Location = new System.Drawing.Point(29, 261);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(382, 87);
            this.groupBox1.TabIndex = 47;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Chose flanking mode";
            // 
            // rbFixedTotalLength
            // 
            this.rbFixedTotalLength.Location = new System.Drawing.Point(6, 42);
            this.rbFixedTotalLength.Name = "rbFixedTotalLength";
            this.rbFixedTotalLength.Size = new System.Drawing.Size(370, 39);
            this.rbFixedTotalLength.TabIndex = 1;
            this.rbFixedTotalLength.Text = "Fixed total flanking sequence length;\r\nSSR or SSR-Couple will be in the middle";
            this.rbFixedTotalLength.UseVisualStyleBackColor = true;
            this.rbFixedTotalLength.Click += new System.EventHandler(this.rbFlexibleFlank_Click);
            // 
            // rbFlexibleFlank
            // 
            this.rbFlexibleFlank.AutoSize = true;
            this.rbFlexibleFlank.Checked = true;
            this.rbFlexibleFlank.Location = new System.Drawing.Point(6, 19);
            this.rbFlexibleFlank.Name = "rbFlexibleFlank";
            this.rbFlexibleFlank.Size = new System.Drawing.Size(215, 17);
            this.rbFlexibleFlank.TabIndex = 0;
            this.rbFlexibleFlank.TabStop = true;
            this.rbFlexibleFlank.Text = "Fixed 5' and 3' flanking sequence length";
            this.rbFlexibleFlank.UseVisualStyleBackColor = true;
            this.rbFlexibleFlank.Click += new System.EventHandler(this.rbFlexibleFlank_Click);
            // 
            // bStartExtraction
            // 
            this.bStartExtraction.Location = new System.Drawing.Point(110, 423);
            this.bStartExtraction.Name = "bStartExtraction";
            this.bStartExtraction.Size = new System.Drawing.Size(181, 24);
            this.bStartExtraction.TabIndex = 48;
            this.bStartExtraction.Text = "Start extraction";
            this.bStartExtraction.UseVisualStyleBackColor = true;
            this.bStartExtraction.Click += new System.EventHandler(this.bStartExtraction_Click);
            // 
            // ofdChoseInput
            // 
            this.ofdChoseInput.Multiselect = true;
            // 
            // ExtractFlank
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ClientSize = new System.Drawing.Size(435, 466);
            this.Controls.Add(this.bStartExtraction);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tbOutputFile);
            this.Controls.Add(this.tbInputFiles);
            this.Controls.Add(this.lExtractText);
            this.Controls.Add(this.bChoseOutputFile);
            this.Controls.Add(this.bChoseInputFile);
            this.Controls.Add(this.tbFlank3Prime);
            this.Controls.Add(this.l5PFlank);
            this.Controls.Add(this.l3PFlank);
            this.Controls.Add(this.tbFlank5Prime);
            this.Name = "ExtractFlank";
            this.Text = "ExtractFlank";
            this.Load += new System.EventHandler(this.ExtractFlank_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button bChoseOutputFile;
        private System.Windows.Forms.Button bChoseInputFile;
        private System.Windows.Forms.TextBox tbFlank3Prime;
        private System.Windows.Forms.Label l5PFlank;
        private System.Windows.Forms.Label l3PFlank;
        private System.Windows.Forms.TextBox tbFlank5Prime;
        private System.Windows.Forms.Label lExtractText;
        private System.Windows.Forms.TextBox tbInputFiles;
        private System.Windows.Forms.TextBox tbOutputFile;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bStartExtraction;
        private System.Windows.Forms.RadioButton rbFixedTotalLength;
        private System.Windows.Forms.RadioButton rbFlexibleFlank;
        private System.Windows.Forms.OpenFileDialog ofdChoseInput;
        private System.Windows.Forms.SaveFileDialog sfdChoseOutput;
    }
}
