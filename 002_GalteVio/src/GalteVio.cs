/*
 * Windows Forms view for searching fasta sequences for SSRs, loading and exporting SSR lists, and
 * showing statistics about them. The constructor builds every control and then hands the form to a
 * GalteVioControl, which drives the screen through the IGalteVioView properties that toggle
 * Enabled flags, set label and box texts and fill the two rich text boxes. Each event handler only
 * gathers input, such as dialog file names or integers parsed from text boxes, and passes it to
 * one controller method. Edits to the subset boundary and minimum score boxes only raise a flag,
 * which is passed to the controller when the Main tab is next entered.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using System.Text;
using System.IO;
using Bio.Repetitive.Microsat;
using static Bio.Repetitive.Microsat.SSR;
using GalteVioSearchSupport;
namespace GalteVio
{	
    /// <summary>
    ///   Main form for SSR classification and investigation.
    /// </summary>
    public class GalteVio : System.Windows.Forms.Form, IGalteVioView 
    {
    	
    	/// <summary>
    	/// Controller that receives this form as its view; every event handler below forwards to
    	/// it, and it is assigned only after InitializeComponent has built the controls.
    	/// </summary>
    	GalteVioControl control;
    	
    	
    	
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button bLoadSequences;
        private System.Windows.Forms.Button bSaveSearchResults;
        /// <summary>
        /// One open dialog shared by the fasta, SSR and digest loaders, which is why each of them
        /// resets Filter before showing it.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog ofDLoadFiles;
        private System.Windows.Forms.RichTextBox rtbFileStatus;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RichTextBox rtbAnalyzed;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button bReset;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabControl tabCGalteVio;
        private System.Windows.Forms.TabPage tabPMain;
        private System.Windows.Forms.TabPage tabPsettings;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbUpperBoundary;
        private System.Windows.Forms.GroupBox gbAnalyzeSettings;
        private System.Windows.Forms.RadioButton rbDetailed;
        private System.Windows.Forms.RadioButton rbBasic;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button bLoadSSRs;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button bDisplayStatistics;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.RadioButton rbDisplaySearchResults;
        private System.Windows.Forms.RadioButton rbDisplayStatistics;
        private System.Windows.Forms.Button bStartSearch;
        private System.Windows.Forms.CheckBox cBSearchIntoStatistic;
        private System.Windows.Forms.Button bExportSSRs;
        /// <summary>
        /// Save dialog shared by saving search results and exporting SSRs; each handler sets its
        /// own filter first.
        /// </summary>
        private System.Windows.Forms.SaveFileDialog sfdSaveFiles;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button bSelectPath;
        private System.Windows.Forms.Label lStartUpPath;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.FolderBrowserDialog fbdSelectFolder;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.RadioButton rbPerfectRepeats;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.RadioButton rbMismatchedVariable;
        private System.Windows.Forms.RadioButton rbMismatchedFixed;
        private System.Windows.Forms.RadioButton rbPerfectLength;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TextBox tbMinRepeatsPerfect;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Read by bStartSearch_Click as a MISA definition string, a minimum total length or a
        /// repeat count, depending on the selected search mode.
        /// </summary>
        private System.Windows.Forms.TextBox tbRequirementPerfect;
        private System.Windows.Forms.Label labelRequiremPerfect;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.TextBox tbSSRSeedLength;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbMismatchPenalty;
        private System.Windows.Forms.Label labelMismatchPenalty;
        private System.Windows.Forms.TextBox tbRequiredScore;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbssrSeedRepeats;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbMaxMismatchesAtOnce;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox gbSSRStat;
        private System.Windows.Forms.TextBox tbLowerBoundary;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox gbSearchResultSorting;
        private System.Windows.Forms.RadioButton rbMismatchCount;
        private System.Windows.Forms.RadioButton rbFastaSSRStart;
        private System.Windows.Forms.RadioButton rbMotifLengthATCG;
        private System.Windows.Forms.RadioButton rbScore;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tBMotifAssociationMaxDistance;
        private System.Windows.Forms.CheckBox cbShowMotifAssociation;
        private System.Windows.Forms.CheckBox cbShowInfo;
        private System.Windows.Forms.CheckBox cbShowLengthInfo;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.CheckBox cbType1;
        private System.Windows.Forms.TextBox tbMinCount;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox cbType3;
        private System.Windows.Forms.CheckBox cbType2;
        private System.Windows.Forms.CheckBox cbType4;
        private System.Windows.Forms.GroupBox gbMotifStatistics;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox cbPartiallyStandardized;
        private System.Windows.Forms.CheckBox cbFullyStandardized;
        private System.Windows.Forms.TextBox tbMinimumRequiredScore;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.RadioButton rbHomocouples;
        private System.Windows.Forms.RadioButton rbHeterocouples;
        private System.Windows.Forms.RadioButton rbAll;
        private System.Windows.Forms.RadioButton rbPerfectMISA;
        private System.Windows.Forms.TabPage tabHelper;
        private System.Windows.Forms.GroupBox gbDigest;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox tbPretreatmentOverhead;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox tbPretreatmentSize;
        private System.Windows.Forms.GroupBox gbFlanking;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Button bExtractFlanking;
		private System.Windows.Forms.Label label19;
		/// <summary>
		/// Raised by SubsetChanged and cleared by tabPMain_Enter, so several edits on the Settings
		/// tab lead to a single controller call.
		/// </summary>
		private bool subsetChanged;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is false on the finalizer path, where managed objects must not be touched;
            // components is released only when it was created.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The base Form disposal then releases the child controls and the window handle.
            base.Dispose(disposing);
        }        

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GalteVio));
            this.bLoadSequences = new System.Windows.Forms.Button();
            this.bSaveSearchResults = new System.Windows.Forms.Button();
            this.ofDLoadFiles = new System.Windows.Forms.OpenFileDialog();
            this.rtbFileStatus = new System.Windows.Forms.RichTextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.rtbAnalyzed = new System.Windows.Forms.RichTextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.bReset = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.tabCGalteVio = new System.Windows.Forms.TabControl();
            this.tabPMain = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.bExportSSRs = new System.Windows.Forms.Button();
            this.rbDisplaySearchResults = new System.Windows.Forms.RadioButton();
            this.rbDisplayStatistics = new System.Windows.Forms.RadioButton();
            this.bDisplayStatistics = new System.Windows.Forms.Button();
            this.bLoadSSRs = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cBSearchIntoStatistic = new System.Windows.Forms.CheckBox();
            this.bStartSearch = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabPsettings = new System.Windows.Forms.TabPage();
            this.gbSSRStat = new System.Windows.Forms.GroupBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.rbHomocouples = new System.Windows.Forms.RadioButton();
            this.rbHeterocouples = new System.Windows.Forms.RadioButton();
            this.rbAll = new System.Windows.Forms.RadioButton();
            this.tbMinimumRequiredScore = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.gbMotifStatistics = new System.Windows.Forms.GroupBox();
            this.cbPartiallyStandardized = new System.Windows.Forms.CheckBox();
            this.cbFullyStandardized = new System.Windows.Forms.CheckBox();
            this.tbMinCount = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cbType4 = new System.Windows.Forms.CheckBox();
            this.cbType3 = new System.Windows.Forms.CheckBox();
            this.cbType2 = new System.Windows.Forms.CheckBox();
            this.cbType1 = new System.Windows.Forms.CheckBox();
            this.cbShowMotifAssociation = new System.Windows.Forms.CheckBox();
            this.cbShowInfo = new System.Windows.Forms.CheckBox();
            this.cbShowLengthInfo = new System.Windows.Forms.CheckBox();
            this.tBMotifAssociationMaxDistance = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.gbSearchResultSorting = new System.Windows.Forms.GroupBox();
            this.rbScore = new System.Windows.Forms.RadioButton();
            this.rbMotifLengthATCG = new System.Windows.Forms.RadioButton();
            this.rbMismatchCount = new System.Windows.Forms.RadioButton();
            this.rbFastaSSRStart = new System.Windows.Forms.RadioButton();
            this.tbLowerBoundary = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.gbAnalyzeSettings = new System.Windows.Forms.GroupBox();
            this.rbDetailed = new System.Windows.Forms.RadioButton();
            this.rbBasic = new System.Windows.Forms.RadioButton();
            this.tbUpperBoundary = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.tbMaxMismatchesAtOnce = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbssrSeedRepeats = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbMismatchPenalty = new System.Windows.Forms.TextBox();
            this.labelMismatchPenalty = new System.Windows.Forms.Label();
            this.tbRequiredScore = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbSSRSeedLength = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.tbRequirementPerfect = new System.Windows.Forms.TextBox();
            this.labelRequiremPerfect = new System.Windows.Forms.Label();
            this.tbMinRepeatsPerfect = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rbPerfectMISA = new System.Windows.Forms.RadioButton();
            this.rbMismatchedVariable = new System.Windows.Forms.RadioButton();
            this.rbMismatchedFixed = new System.Windows.Forms.RadioButton();
            this.rbPerfectLength = new System.Windows.Forms.RadioButton();
            this.rbPerfectRepeats = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.bSelectPath = new System.Windows.Forms.Button();
            this.lStartUpPath = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.tabHelper = new System.Windows.Forms.TabPage();
						this.label19 = new System.Windows.Forms.Label();
            this.gbFlanking = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.bExtractFlanking = new System.Windows.Forms.Button();
            this.gbDigest = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.tbPretreatmentOverhead = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.tbPretreatmentSize = new System.Windows.Forms.TextBox();
            this.sfdSaveFiles = new System.Windows.Forms.SaveFileDialog();
            this.fbdSelectFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.tabCGalteVio.SuspendLayout();
            this.tabPMain.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabPsettings.SuspendLayout();
            this.gbSSRStat.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.gbMotifStatistics.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.gbSearchResultSorting.SuspendLayout();
            this.gbAnalyzeSettings.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabHelper.SuspendLayout();
            this.gbFlanking.SuspendLayout();
            this.gbDigest.SuspendLayout();
            this.SuspendLayout();
            // 
            // bLoadSequences
            // 
            this.bLoadSequences.Location = new System.Drawing.Point(11, 19);
            this.bLoadSequences.Name = "bLoadSequences";
            this.bLoadSequences.Size = new System.Drawing.Size(109, 30);
            this.bLoadSequences.TabIndex = 0;
            this.bLoadSequences.Text = "Load fasta files";
            this.bLoadSequences.UseVisualStyleBackColor = true;
            this.bLoadSequences.Click += new System.EventHandler(this.bLoadSequences_Click);
            // 
            // bSaveSearchResults
            // 
            this.bSaveSearchResults.Location = new System.Drawing.Point(11, 55);
            this.bSaveSearchResults.Name = "bSaveSearchResults";
            this.bSaveSearchResults.Size = new System.Drawing.Size(109, 30);
            this.bSaveSearchResults.TabIndex = 1;
            this.bSaveSearchResults.Text = "Save results";
            this.bSaveSearchResults.UseVisualStyleBackColor = true;
            this.bSaveSearchResults.Click += new System.EventHandler(this.bSaveSearchResults_Click);
            // 
            // ofDLoadFiles
            // 
            this.ofDLoadFiles.Multiselect = true;
            this.ofDLoadFiles.RestoreDirectory = true;
            // 
            // rtbFileStatus
            // 
            this.rtbFileStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbFileStatus.Location = new System.Drawing.Point(3, 23);
            this.rtbFileStatus.Name = "rtbFileStatus";
            this.rtbFileStatus.Size = new System.Drawing.Size(713, 180);
            this.rtbFileStatus.TabIndex = 3;
            this.rtbFileStatus.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(121, 20);
            this.label1.TabIndex = 4;
            this.label1.Text = "File information:";
            // 
            // rtbAnalyzed
            // 
            this.rtbAnalyzed.AcceptsTab = true;
            this.rtbAnalyzed.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbAnalyzed.DetectUrls = false;
            this.rtbAnalyzed.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtbAnalyzed.Location = new System.Drawing.Point(0, 23);
            this.rtbAnalyzed.Name = "rtbAnalyzed";
            this.rtbAnalyzed.Size = new System.Drawing.Size(716, 455);
            this.rtbAnalyzed.TabIndex = 6;
            this.rtbAnalyzed.Text = "";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(139, 20);
            this.label2.TabIndex = 7;
            this.label2.Text = "Analyzing Results:";
            // 
            // bReset
            // 
            this.bReset.Location = new System.Drawing.Point(14, 6);
            this.bReset.Name = "bReset";
            this.bReset.Size = new System.Drawing.Size(109, 30);
            this.bReset.TabIndex = 8;
            this.bReset.Text = "Reset";
            this.bReset.UseVisualStyleBackColor = true;
            this.bReset.Click += new System.EventHandler(this.bReset_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 624);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 65);
            this.label3.TabIndex = 8;
            this.label3.Text = "Copyright:\r\nDI Jane Doe\r\nSample Lane 1\r\n0000 Sampletown\r\njane.doe@mail.example";
            // 
            // tabCGalteVio
            // 
            this.tabCGalteVio.Controls.Add(this.tabPMain);
            this.tabCGalteVio.Controls.Add(this.tabPsettings);
            this.tabCGalteVio.Controls.Add(this.tabHelper);
            this.tabCGalteVio.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCGalteVio.Location = new System.Drawing.Point(0, 0);
            this.tabCGalteVio.Name = "tabCGalteVio";
            this.tabCGalteVio.SelectedIndex = 0;
            this.tabCGalteVio.Size = new System.Drawing.Size(865, 720);
            this.tabCGalteVio.TabIndex = 9;
            // 
            // tabPMain
            // 
            this.tabPMain.Controls.Add(this.groupBox2);
            this.tabPMain.Controls.Add(this.groupBox1);
            this.tabPMain.Controls.Add(this.splitContainer1);
            this.tabPMain.Controls.Add(this.label3);
            this.tabPMain.Controls.Add(this.bReset);
            this.tabPMain.Location = new System.Drawing.Point(4, 22);
            this.tabPMain.Name = "tabPMain";
            this.tabPMain.Padding = new System.Windows.Forms.Padding(3);
            this.tabPMain.Size = new System.Drawing.Size(857, 694);
            this.tabPMain.TabIndex = 0;
            this.tabPMain.Text = "Main";
            this.tabPMain.UseVisualStyleBackColor = true;
						this.tabPMain.Enter += new EventHandler(tabPMain_Enter);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.bExportSSRs);
            this.groupBox2.Controls.Add(this.rbDisplaySearchResults);
            this.groupBox2.Controls.Add(this.rbDisplayStatistics);
            this.groupBox2.Controls.Add(this.bDisplayStatistics);
            this.groupBox2.Controls.Add(this.bLoadSSRs);
            this.groupBox2.Location = new System.Drawing.Point(3, 244);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(132, 173);
            this.groupBox2.TabIndex = 8;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SSR-Statistics";
            // 
            // bExportSSRs
            // 
            this.bExportSSRs.Location = new System.Drawing.Point(11, 55);
            this.bExportSSRs.Name = "bExportSSRs";
            this.bExportSSRs.Size = new System.Drawing.Size(109, 30);
            this.bExportSSRs.TabIndex = 5;
            this.bExportSSRs.Text = "Export SSRs";
            this.bExportSSRs.UseVisualStyleBackColor = true;
            this.bExportSSRs.Click += new System.EventHandler(this.bExportSSRs_Click);
            // 
            // rbDisplaySearchResults
            // 
            this.rbDisplaySearchResults.AutoSize = true;
            this.rbDisplaySearchResults.Location = new System.Drawing.Point(11, 150);
            this.rbDisplaySearchResults.Name = "rbDisplaySearchResults";
            this.rbDisplaySearchResults.Size = new System.Drawing.Size(92, 17);
            this.rbDisplaySearchResults.TabIndex = 4;
            this.rbDisplaySearchResults.Text = "Search results";
            this.rbDisplaySearchResults.UseVisualStyleBackColor = true;
            // 
            // rbDisplayStatistics
            // 
            this.rbDisplayStatistics.AutoSize = true;
            this.rbDisplayStatistics.Checked = true;
            this.rbDisplayStatistics.Location = new System.Drawing.Point(11, 127);
            this.rbDisplayStatistics.Name = "rbDisplayStatistics";
            this.rbDisplayStatistics.Size = new System.Drawing.Size(67, 17);
            this.rbDisplayStatistics.TabIndex = 3;
            this.rbDisplayStatistics.TabStop = true;
            this.rbDisplayStatistics.Text = "Statistics";
            this.rbDisplayStatistics.UseVisualStyleBackColor = true;
            // 
            // bDisplayStatistics
            // 
            this.bDisplayStatistics.Location = new System.Drawing.Point(11, 91);
            this.bDisplayStatistics.Name = "bDisplayStatistics";
            this.bDisplayStatistics.Size = new System.Drawing.Size(109, 30);
            this.bDisplayStatistics.TabIndex = 2;
            this.bDisplayStatistics.Text = "Display Statistics";
            this.bDisplayStatistics.UseVisualStyleBackColor = true;
            this.bDisplayStatistics.Click += new System.EventHandler(this.bDisplayStatistics_Click);
            // 
            // bLoadSSRs
            // 
            this.bLoadSSRs.Location = new System.Drawing.Point(11, 19);
            this.bLoadSSRs.Name = "bLoadSSRs";
            this.bLoadSSRs.Size = new System.Drawing.Size(109, 30);
            this.bLoadSSRs.TabIndex = 1;
            this.bLoadSSRs.Text = "Load SSRs";
            this.bLoadSSRs.UseVisualStyleBackColor = true;
            this.bLoadSSRs.Click += new System.EventHandler(this.bLoadSSRs_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cBSearchIntoStatistic);
            this.groupBox1.Controls.Add(this.bStartSearch);
            this.groupBox1.Controls.Add(this.bLoadSequences);
            this.groupBox1.Controls.Add(this.bSaveSearchResults);
            this.groupBox1.Location = new System.Drawing.Point(3, 42);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(132, 170);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SSR Search";
            // 
            // cBSearchIntoStatistic
            // 
            this.cBSearchIntoStatistic.Location = new System.Drawing.Point(11, 126);
            this.cBSearchIntoStatistic.Name = "cBSearchIntoStatistic";
            this.cBSearchIntoStatistic.Size = new System.Drawing.Size(121, 37);
            this.cBSearchIntoStatistic.TabIndex = 3;
            this.cBSearchIntoStatistic.Text = "Load search results into statistic mode";
            this.cBSearchIntoStatistic.UseVisualStyleBackColor = true;
            // 
            // bStartSearch
            // 
            this.bStartSearch.Location = new System.Drawing.Point(11, 91);
            this.bStartSearch.Name = "bStartSearch";
            this.bStartSearch.Size = new System.Drawing.Size(109, 30);
            this.bStartSearch.TabIndex = 2;
            this.bStartSearch.Text = "Start search";
            this.bStartSearch.UseVisualStyleBackColor = true;
            this.bStartSearch.Click += new System.EventHandler(this.bStartSearch_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(141, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.label1);
            this.splitContainer1.Panel1.Controls.Add(this.rtbFileStatus);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.rtbAnalyzed);
            this.splitContainer1.Panel2.Controls.Add(this.label2);
            this.splitContainer1.Size = new System.Drawing.Size(713, 688);
            this.splitContainer1.SplitterDistance = 206;
            this.splitContainer1.TabIndex = 9;
            // 
            // tabPsettings
            // 
            this.tabPsettings.Controls.Add(this.gbSSRStat);
            this.tabPsettings.Controls.Add(this.groupBox4);
            this.tabPsettings.Controls.Add(this.groupBox3);
            this.tabPsettings.Controls.Add(this.label5);
            this.tabPsettings.Location = new System.Drawing.Point(4, 22);
            this.tabPsettings.Name = "tabPsettings";
            this.tabPsettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabPsettings.Size = new System.Drawing.Size(857, 694);
            this.tabPsettings.TabIndex = 1;
            this.tabPsettings.Text = "Settings";
            this.tabPsettings.UseVisualStyleBackColor = true;
            // 
            // gbSSRStat
            // 
            this.gbSSRStat.Controls.Add(this.groupBox8);
            this.gbSSRStat.Controls.Add(this.tbMinimumRequiredScore);
            this.gbSSRStat.Controls.Add(this.label18);
            this.gbSSRStat.Controls.Add(this.gbMotifStatistics);
            this.gbSSRStat.Controls.Add(this.tbMinCount);
            this.gbSSRStat.Controls.Add(this.label15);
            this.gbSSRStat.Controls.Add(this.groupBox9);
            this.gbSSRStat.Controls.Add(this.cbShowMotifAssociation);
            this.gbSSRStat.Controls.Add(this.cbShowInfo);
            this.gbSSRStat.Controls.Add(this.cbShowLengthInfo);
            this.gbSSRStat.Controls.Add(this.tBMotifAssociationMaxDistance);
            this.gbSSRStat.Controls.Add(this.label13);
            this.gbSSRStat.Controls.Add(this.gbSearchResultSorting);
            this.gbSSRStat.Controls.Add(this.tbLowerBoundary);
            this.gbSSRStat.Controls.Add(this.label12);
            this.gbSSRStat.Controls.Add(this.gbAnalyzeSettings);
            this.gbSSRStat.Controls.Add(this.tbUpperBoundary);
            this.gbSSRStat.Controls.Add(this.label4);
            this.gbSSRStat.Location = new System.Drawing.Point(8, 312);
            this.gbSSRStat.Name = "gbSSRStat";
            this.gbSSRStat.Size = new System.Drawing.Size(573, 275);
            this.gbSSRStat.TabIndex = 16;
            this.gbSSRStat.TabStop = false;
            this.gbSSRStat.Text = "SSR-Statistics Settings";
            // 
            // groupBox8
            // 
            this.groupBox8.Controls.Add(this.rbHomocouples);
            this.groupBox8.Controls.Add(this.rbHeterocouples);
            this.groupBox8.Controls.Add(this.rbAll);
            this.groupBox8.Location = new System.Drawing.Point(356, 42);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(204, 90);
            this.groupBox8.TabIndex = 27;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "SSR-Couple considerations";
            // 
            // rbHomocouples
            // 
            this.rbHomocouples.AutoSize = true;
            this.rbHomocouples.Location = new System.Drawing.Point(6, 65);
            this.rbHomocouples.Name = "rbHomocouples";
            this.rbHomocouples.Size = new System.Drawing.Size(93, 17);
            this.rbHomocouples.TabIndex = 10;
            this.rbHomocouples.Text = "Homocouples ";
            this.rbHomocouples.UseVisualStyleBackColor = true;
            // 
            // rbHeterocouples
            // 
            this.rbHeterocouples.AutoSize = true;
            this.rbHeterocouples.Location = new System.Drawing.Point(6, 42);
            this.rbHeterocouples.Name = "rbHeterocouples";
            this.rbHeterocouples.Size = new System.Drawing.Size(97, 17);
            this.rbHeterocouples.TabIndex = 9;
            this.rbHeterocouples.Text = "Heterocouples ";
            this.rbHeterocouples.UseVisualStyleBackColor = true;
            // 
            // rbAll
            // 
            this.rbAll.AutoSize = true;
            this.rbAll.Checked = true;
            this.rbAll.Location = new System.Drawing.Point(6, 19);
            this.rbAll.Name = "rbAll";
            this.rbAll.Size = new System.Drawing.Size(172, 17);
            this.rbAll.TabIndex = 8;
            this.rbAll.TabStop = true;
            this.rbAll.Text = "All (Homo-, and Heterocouples)";
            this.rbAll.UseVisualStyleBackColor = true;
            // 
            // tbMinimumRequiredScore
            // 
            this.tbMinimumRequiredScore.Location = new System.Drawing.Point(156, 71);
            this.tbMinimumRequiredScore.Name = "tbMinimumRequiredScore";
            this.tbMinimumRequiredScore.Size = new System.Drawing.Size(32, 20);
            this.tbMinimumRequiredScore.TabIndex = 26;
            this.tbMinimumRequiredScore.Text = "15";
            this.tbMinimumRequiredScore.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
						this.tbMinimumRequiredScore.TextChanged += new EventHandler(SubsetChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 74);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(121, 13);
            this.label18.TabIndex = 25;
            this.label18.Text = "Minimum required score:";
            // 
            // gbMotifStatistics
            // 
            this.gbMotifStatistics.Controls.Add(this.cbPartiallyStandardized);
            this.gbMotifStatistics.Controls.Add(this.cbFullyStandardized);
            this.gbMotifStatistics.Location = new System.Drawing.Point(200, 197);
            this.gbMotifStatistics.Name = "gbMotifStatistics";
            this.gbMotifStatistics.Size = new System.Drawing.Size(146, 67);
            this.gbMotifStatistics.TabIndex = 24;
            this.gbMotifStatistics.TabStop = false;
            this.gbMotifStatistics.Text = "Motif Statisitcs";
            // 
            // cbPartiallyStandardized
            // 
            this.cbPartiallyStandardized.AutoSize = true;
            this.cbPartiallyStandardized.Location = new System.Drawing.Point(6, 42);
            this.cbPartiallyStandardized.Name = "cbPartiallyStandardized";
            this.cbPartiallyStandardized.Size = new System.Drawing.Size(125, 17);
            this.cbPartiallyStandardized.TabIndex = 4;
            this.cbPartiallyStandardized.Text = "Partially standardized\r\n";
            this.cbPartiallyStandardized.UseVisualStyleBackColor = true;
            // 
            // cbFullyStandardized
            // 
            this.cbFullyStandardized.AutoSize = true;
            this.cbFullyStandardized.Checked = true;
            this.cbFullyStandardized.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbFullyStandardized.Location = new System.Drawing.Point(6, 19);
            this.cbFullyStandardized.Name = "cbFullyStandardized";
            this.cbFullyStandardized.Size = new System.Drawing.Size(110, 17);
            this.cbFullyStandardized.TabIndex = 3;
            this.cbFullyStandardized.Text = "Fully standardized";
            this.cbFullyStandardized.UseVisualStyleBackColor = true;
            // 
            // tbMinCount
            // 
            this.tbMinCount.Location = new System.Drawing.Point(156, 97);
            this.tbMinCount.Name = "tbMinCount";
            this.tbMinCount.Size = new System.Drawing.Size(32, 20);
            this.tbMinCount.TabIndex = 23;
            this.tbMinCount.Text = "3";
            this.tbMinCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(3, 100);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(81, 13);
            this.label15.TabIndex = 22;
            this.label15.Text = "Minimum count:";
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.label14);
            this.groupBox9.Controls.Add(this.cbType4);
            this.groupBox9.Controls.Add(this.cbType3);
            this.groupBox9.Controls.Add(this.cbType2);
            this.groupBox9.Controls.Add(this.cbType1);
            this.groupBox9.Location = new System.Drawing.Point(356, 138);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(204, 126);
            this.groupBox9.TabIndex = 21;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Motif Association";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 16);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(64, 13);
            this.label14.TabIndex = 5;
            this.label14.Text = "See Manual";
            // 
            // cbType4
            // 
            this.cbType4.AutoSize = true;
            this.cbType4.Location = new System.Drawing.Point(9, 101);
            this.cbType4.Name = "cbType4";
            this.cbType4.Size = new System.Drawing.Size(193, 17);
            this.cbType4.TabIndex = 4;
            this.cbType4.Text = "Partially standardized original strand";
            this.cbType4.UseVisualStyleBackColor = true;
            // 
            // cbType3
            // 
            this.cbType3.AutoSize = true;
            this.cbType3.Location = new System.Drawing.Point(9, 78);
            this.cbType3.Name = "cbType3";
            this.cbType3.Size = new System.Drawing.Size(186, 17);
            this.cbType3.TabIndex = 3;
            this.cbType3.Text = "Partially standardized both strands";
            this.cbType3.UseVisualStyleBackColor = true;
            // 
            // cbType2
            // 
            this.cbType2.AutoSize = true;
            this.cbType2.Location = new System.Drawing.Point(9, 55);
            this.cbType2.Name = "cbType2";
            this.cbType2.Size = new System.Drawing.Size(151, 17);
            this.cbType2.TabIndex = 2;
            this.cbType2.Text = "Conformation standardized";
            this.cbType2.UseVisualStyleBackColor = true;
            // 
            // cbType1
            // 
            this.cbType1.AutoSize = true;
            this.cbType1.Checked = true;
            this.cbType1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbType1.Location = new System.Drawing.Point(9, 32);
            this.cbType1.Name = "cbType1";
            this.cbType1.Size = new System.Drawing.Size(110, 17);
            this.cbType1.TabIndex = 0;
            this.cbType1.Text = "Fully standardized";
            this.cbType1.UseVisualStyleBackColor = true;
            // 
            // cbShowMotifAssociation
            // 
            this.cbShowMotifAssociation.AutoSize = true;
            this.cbShowMotifAssociation.Checked = true;
            this.cbShowMotifAssociation.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowMotifAssociation.Location = new System.Drawing.Point(200, 89);
            this.cbShowMotifAssociation.Name = "cbShowMotifAssociation";
            this.cbShowMotifAssociation.Size = new System.Drawing.Size(148, 17);
            this.cbShowMotifAssociation.TabIndex = 20;
            this.cbShowMotifAssociation.Text = "Display Motif Associations";
            this.cbShowMotifAssociation.UseVisualStyleBackColor = true;
            // 
            // cbShowInfo
            // 
            this.cbShowInfo.AutoSize = true;
            this.cbShowInfo.Location = new System.Drawing.Point(200, 61);
            this.cbShowInfo.Name = "cbShowInfo";
            this.cbShowInfo.Size = new System.Drawing.Size(131, 17);
            this.cbShowInfo.TabIndex = 19;
            this.cbShowInfo.Text = "Display Motif Statistics";
            this.cbShowInfo.UseVisualStyleBackColor = true;
            // 
            // cbShowLengthInfo
            // 
            this.cbShowLengthInfo.Checked = true;
            this.cbShowLengthInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowLengthInfo.Location = new System.Drawing.Point(200, 17);
            this.cbShowLengthInfo.Name = "cbShowLengthInfo";
            this.cbShowLengthInfo.Size = new System.Drawing.Size(147, 38);
            this.cbShowLengthInfo.TabIndex = 18;
            this.cbShowLengthInfo.Text = "Display Motif Length Statistics";
            this.cbShowLengthInfo.UseVisualStyleBackColor = true;
            // 
            // tBMotifAssociationMaxDistance
            // 
            this.tBMotifAssociationMaxDistance.Location = new System.Drawing.Point(519, 14);
            this.tBMotifAssociationMaxDistance.Name = "tBMotifAssociationMaxDistance";
            this.tBMotifAssociationMaxDistance.Size = new System.Drawing.Size(30, 20);
            this.tBMotifAssociationMaxDistance.TabIndex = 17;
            this.tBMotifAssociationMaxDistance.Text = "10";
            this.tBMotifAssociationMaxDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(353, 17);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(147, 13);
            this.label13.TabIndex = 16;
            this.label13.Text = "Max distance for associtation:";
            // 
            // gbSearchResultSorting
            // 
            this.gbSearchResultSorting.Controls.Add(this.rbScore);
            this.gbSearchResultSorting.Controls.Add(this.rbMotifLengthATCG);
            this.gbSearchResultSorting.Controls.Add(this.rbMismatchCount);
            this.gbSearchResultSorting.Controls.Add(this.rbFastaSSRStart);
            this.gbSearchResultSorting.Location = new System.Drawing.Point(6, 154);
            this.gbSearchResultSorting.Name = "gbSearchResultSorting";
            this.gbSearchResultSorting.Size = new System.Drawing.Size(171, 110);
            this.gbSearchResultSorting.TabIndex = 11;
            this.gbSearchResultSorting.TabStop = false;
            this.gbSearchResultSorting.Text = "Search results Sorting";
            // 
            // rbScore
            // 
            this.rbScore.AutoSize = true;
            this.rbScore.Location = new System.Drawing.Point(6, 87);
            this.rbScore.Name = "rbScore";
            this.rbScore.Size = new System.Drawing.Size(53, 17);
            this.rbScore.TabIndex = 11;
            this.rbScore.Text = "Score";
            this.rbScore.UseVisualStyleBackColor = true;
            // 
            // rbMotifLengthATCG
            // 
            this.rbMotifLengthATCG.AutoSize = true;
            this.rbMotifLengthATCG.Location = new System.Drawing.Point(6, 42);
            this.rbMotifLengthATCG.Name = "rbMotifLengthATCG";
            this.rbMotifLengthATCG.Size = new System.Drawing.Size(133, 17);
            this.rbMotifLengthATCG.TabIndex = 10;
            this.rbMotifLengthATCG.Text = "Motif length and ATCG";
            this.rbMotifLengthATCG.UseVisualStyleBackColor = true;
            // 
            // rbMismatchCount
            // 
            this.rbMismatchCount.AutoSize = true;
            this.rbMismatchCount.Location = new System.Drawing.Point(6, 65);
            this.rbMismatchCount.Name = "rbMismatchCount";
            this.rbMismatchCount.Size = new System.Drawing.Size(100, 17);
            this.rbMismatchCount.TabIndex = 9;
            this.rbMismatchCount.Text = "Mismatch count";
            this.rbMismatchCount.UseVisualStyleBackColor = true;
            // 
            // rbFastaSSRStart
            // 
            this.rbFastaSSRStart.AutoSize = true;
            this.rbFastaSSRStart.Checked = true;
            this.rbFastaSSRStart.Location = new System.Drawing.Point(6, 19);
            this.rbFastaSSRStart.Name = "rbFastaSSRStart";
            this.rbFastaSSRStart.Size = new System.Drawing.Size(122, 17);
            this.rbFastaSSRStart.TabIndex = 8;
            this.rbFastaSSRStart.TabStop = true;
            this.rbFastaSSRStart.Text = "Name and SSR-start";
            this.rbFastaSSRStart.UseVisualStyleBackColor = true;
            // 
            // tbLowerBoundary
            // 
            this.tbLowerBoundary.Location = new System.Drawing.Point(173, 45);
            this.tbLowerBoundary.Name = "tbLowerBoundary";
            this.tbLowerBoundary.Size = new System.Drawing.Size(15, 20);
            this.tbLowerBoundary.TabIndex = 15;
            this.tbLowerBoundary.Text = "1";
						this.tbLowerBoundary.TextChanged += new EventHandler(SubsetChanged);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 48);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(155, 13);
            this.label12.TabIndex = 14;
            this.label12.Text = "Lower boundary of motif length:";
            // 
            // gbAnalyzeSettings
            // 
            this.gbAnalyzeSettings.Controls.Add(this.rbDetailed);
            this.gbAnalyzeSettings.Controls.Add(this.rbBasic);
            this.gbAnalyzeSettings.Location = new System.Drawing.Point(200, 112);
            this.gbAnalyzeSettings.Name = "gbAnalyzeSettings";
            this.gbAnalyzeSettings.Size = new System.Drawing.Size(146, 75);
            this.gbAnalyzeSettings.TabIndex = 10;
            this.gbAnalyzeSettings.TabStop = false;
            this.gbAnalyzeSettings.Text = "Statistics Details";
            // 
            // rbDetailed
            // 
            this.rbDetailed.AutoSize = true;
            this.rbDetailed.Location = new System.Drawing.Point(6, 42);
            this.rbDetailed.Name = "rbDetailed";
            this.rbDetailed.Size = new System.Drawing.Size(64, 17);
            this.rbDetailed.TabIndex = 9;
            this.rbDetailed.Text = "Detailed";
            this.rbDetailed.UseVisualStyleBackColor = true;
            // 
            // rbBasic
            // 
            this.rbBasic.AutoSize = true;
            this.rbBasic.Checked = true;
            this.rbBasic.Location = new System.Drawing.Point(6, 19);
            this.rbBasic.Name = "rbBasic";
            this.rbBasic.Size = new System.Drawing.Size(51, 17);
            this.rbBasic.TabIndex = 8;
            this.rbBasic.TabStop = true;
            this.rbBasic.Text = "Basic";
            this.rbBasic.UseVisualStyleBackColor = true;
            // 
            // tbUpperBoundary
            // 
            this.tbUpperBoundary.Location = new System.Drawing.Point(173, 19);
            this.tbUpperBoundary.Name = "tbUpperBoundary";
            this.tbUpperBoundary.Size = new System.Drawing.Size(15, 20);
            this.tbUpperBoundary.TabIndex = 12;
            this.tbUpperBoundary.Text = "6";
						this.tbUpperBoundary.TextChanged += new EventHandler(SubsetChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 22);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(152, 13);
            this.label4.TabIndex = 11;
            this.label4.Text = "Upper bounday of motif length:";
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.groupBox7);
            this.groupBox4.Controls.Add(this.groupBox6);
            this.groupBox4.Controls.Add(this.groupBox5);
            this.groupBox4.Location = new System.Drawing.Point(8, 63);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(472, 243);
            this.groupBox4.TabIndex = 15;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "SSR-Search Settings";
            // 
            // groupBox7
            // 
            this.groupBox7.Controls.Add(this.tbMaxMismatchesAtOnce);
            this.groupBox7.Controls.Add(this.label11);
            this.groupBox7.Controls.Add(this.tbssrSeedRepeats);
            this.groupBox7.Controls.Add(this.label10);
            this.groupBox7.Controls.Add(this.tbMismatchPenalty);
            this.groupBox7.Controls.Add(this.labelMismatchPenalty);
            this.groupBox7.Controls.Add(this.tbRequiredScore);
            this.groupBox7.Controls.Add(this.label9);
            this.groupBox7.Controls.Add(this.tbSSRSeedLength);
            this.groupBox7.Controls.Add(this.label8);
            this.groupBox7.Location = new System.Drawing.Point(194, 93);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(266, 142);
            this.groupBox7.TabIndex = 2;
            this.groupBox7.TabStop = false;
            this.groupBox7.Text = "Mismatched Search Settings";
            // 
            // tbMaxMismatchesAtOnce
            // 
            this.tbMaxMismatchesAtOnce.Location = new System.Drawing.Point(221, 113);
            this.tbMaxMismatchesAtOnce.Name = "tbMaxMismatchesAtOnce";
            this.tbMaxMismatchesAtOnce.Size = new System.Drawing.Size(31, 20);
            this.tbMaxMismatchesAtOnce.TabIndex = 27;
            this.tbMaxMismatchesAtOnce.Text = "3";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(7, 116);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(130, 13);
            this.label11.TabIndex = 26;
            this.label11.Text = "Max. mismatches at once:";
            // 
            // tbssrSeedRepeats
            // 
            this.tbssrSeedRepeats.Location = new System.Drawing.Point(221, 87);
            this.tbssrSeedRepeats.Name = "tbssrSeedRepeats";
            this.tbssrSeedRepeats.Size = new System.Drawing.Size(31, 20);
            this.tbssrSeedRepeats.TabIndex = 25;
            this.tbssrSeedRepeats.Text = "3";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(7, 64);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(112, 13);
            this.label10.TabIndex = 24;
            this.label10.Text = "SSR seed min. length:";
            // 
            // tbMismatchPenalty
            // 
            this.tbMismatchPenalty.Location = new System.Drawing.Point(221, 35);
            this.tbMismatchPenalty.Name = "tbMismatchPenalty";
            this.tbMismatchPenalty.Size = new System.Drawing.Size(31, 20);
            this.tbMismatchPenalty.TabIndex = 23;
            this.tbMismatchPenalty.Text = "5";
            // 
            // labelMismatchPenalty
            // 
            this.labelMismatchPenalty.AutoSize = true;
            this.labelMismatchPenalty.Location = new System.Drawing.Point(7, 38);
            this.labelMismatchPenalty.Name = "labelMismatchPenalty";
            this.labelMismatchPenalty.Size = new System.Drawing.Size(180, 13);
            this.labelMismatchPenalty.TabIndex = 22;
            this.labelMismatchPenalty.Text = "Mismatch penalty: (Motif Length * X )";
            // 
            // tbRequiredScore
            // 
            this.tbRequiredScore.Location = new System.Drawing.Point(221, 9);
            this.tbRequiredScore.Name = "tbRequiredScore";
            this.tbRequiredScore.Size = new System.Drawing.Size(31, 20);
            this.tbRequiredScore.TabIndex = 21;
            this.tbRequiredScore.Text = "15";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(7, 16);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(82, 13);
            this.label9.TabIndex = 20;
            this.label9.Text = "Required score:";
            // 
            // tbSSRSeedLength
            // 
            this.tbSSRSeedLength.Location = new System.Drawing.Point(221, 61);
            this.tbSSRSeedLength.Name = "tbSSRSeedLength";
            this.tbSSRSeedLength.Size = new System.Drawing.Size(31, 20);
            this.tbSSRSeedLength.TabIndex = 19;
            this.tbSSRSeedLength.Text = "8";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(7, 90);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(212, 13);
            this.label8.TabIndex = 18;
            this.label8.Text = "SSR seed min. repeats: (recommended 2-3)";
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.tbRequirementPerfect);
            this.groupBox6.Controls.Add(this.labelRequiremPerfect);
            this.groupBox6.Controls.Add(this.tbMinRepeatsPerfect);
            this.groupBox6.Controls.Add(this.label7);
            this.groupBox6.Location = new System.Drawing.Point(194, 19);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(266, 68);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Perfect Search Settings";
            // 
            // tbRequirementPerfect
            // 
            this.tbRequirementPerfect.Location = new System.Drawing.Point(171, 42);
            this.tbRequirementPerfect.Name = "tbRequirementPerfect";
            this.tbRequirementPerfect.Size = new System.Drawing.Size(81, 20);
            this.tbRequirementPerfect.TabIndex = 19;
            this.tbRequirementPerfect.Text = "15";
            this.tbRequirementPerfect.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelRequiremPerfect
            // 
            this.labelRequiremPerfect.AutoSize = true;
            this.labelRequiremPerfect.Location = new System.Drawing.Point(7, 41);
            this.labelRequiremPerfect.Name = "labelRequiremPerfect";
            this.labelRequiremPerfect.Size = new System.Drawing.Size(106, 13);
            this.labelRequiremPerfect.TabIndex = 18;
            this.labelRequiremPerfect.Text = "Minimum total length:";
            // 
            // tbMinRepeatsPerfect
            // 
            this.tbMinRepeatsPerfect.Location = new System.Drawing.Point(221, 13);
            this.tbMinRepeatsPerfect.Name = "tbMinRepeatsPerfect";
            this.tbMinRepeatsPerfect.Size = new System.Drawing.Size(31, 20);
            this.tbMinRepeatsPerfect.TabIndex = 17;
            this.tbMinRepeatsPerfect.Text = "3";
            this.tbMinRepeatsPerfect.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(183, 13);
            this.label7.TabIndex = 16;
            this.label7.Text = "Minimum repeats: (recommended 2-3)";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.rbPerfectMISA);
            this.groupBox5.Controls.Add(this.rbMismatchedVariable);
            this.groupBox5.Controls.Add(this.rbMismatchedFixed);
            this.groupBox5.Controls.Add(this.rbPerfectLength);
            this.groupBox5.Controls.Add(this.rbPerfectRepeats);
            this.groupBox5.Location = new System.Drawing.Point(6, 19);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(182, 139);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Search Mode";
            // 
            // rbPerfectMISA
            // 
            this.rbPerfectMISA.AutoSize = true;
            this.rbPerfectMISA.Location = new System.Drawing.Point(6, 65);
            this.rbPerfectMISA.Name = "rbPerfectMISA";
            this.rbPerfectMISA.Size = new System.Drawing.Size(120, 17);
            this.rbPerfectMISA.TabIndex = 6;
            this.rbPerfectMISA.Text = "Perfect; MISA-mode";
            this.rbPerfectMISA.UseVisualStyleBackColor = true;
            this.rbPerfectMISA.Click += new System.EventHandler(this.rbClick_Click);
            // 
            // rbMismatchedVariable
            // 
            this.rbMismatchedVariable.AutoSize = true;
            this.rbMismatchedVariable.Location = new System.Drawing.Point(6, 111);
            this.rbMismatchedVariable.Name = "rbMismatchedVariable";
            this.rbMismatchedVariable.Size = new System.Drawing.Size(164, 17);
            this.rbMismatchedVariable.TabIndex = 4;
            this.rbMismatchedVariable.Text = "Mismatched; Variable Penalty";
            this.rbMismatchedVariable.UseVisualStyleBackColor = true;
            this.rbMismatchedVariable.Click += new System.EventHandler(this.rbClick_Click);
            // 
            // rbMismatchedFixed
            // 
            this.rbMismatchedFixed.AutoSize = true;
            this.rbMismatchedFixed.Checked = true;
            this.rbMismatchedFixed.Location = new System.Drawing.Point(6, 88);
            this.rbMismatchedFixed.Name = "rbMismatchedFixed";
            this.rbMismatchedFixed.Size = new System.Drawing.Size(151, 17);
            this.rbMismatchedFixed.TabIndex = 3;
            this.rbMismatchedFixed.TabStop = true;
            this.rbMismatchedFixed.Text = "Mismatched; Fixed Penalty";
            this.rbMismatchedFixed.UseVisualStyleBackColor = true;
            this.rbMismatchedFixed.Click += new System.EventHandler(this.rbClick_Click);
            // 
            // rbPerfectLength
            // 
            this.rbPerfectLength.AutoSize = true;
            this.rbPerfectLength.Location = new System.Drawing.Point(6, 42);
            this.rbPerfectLength.Name = "rbPerfectLength";
            this.rbPerfectLength.Size = new System.Drawing.Size(121, 17);
            this.rbPerfectLength.TabIndex = 2;
            this.rbPerfectLength.Text = "Perfect; Total length";
            this.rbPerfectLength.UseVisualStyleBackColor = true;
            this.rbPerfectLength.Click += new System.EventHandler(this.rbClick_Click);
            // 
            // rbPerfectRepeats
            // 
            this.rbPerfectRepeats.AutoSize = true;
            this.rbPerfectRepeats.Location = new System.Drawing.Point(6, 19);
            this.rbPerfectRepeats.Name = "rbPerfectRepeats";
            this.rbPerfectRepeats.Size = new System.Drawing.Size(105, 17);
            this.rbPerfectRepeats.TabIndex = 1;
            this.rbPerfectRepeats.Text = "Perfect; Repeats";
            this.rbPerfectRepeats.UseVisualStyleBackColor = true;
            this.rbPerfectRepeats.Click += new System.EventHandler(this.rbClick_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.bSelectPath);
            this.groupBox3.Controls.Add(this.lStartUpPath);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Location = new System.Drawing.Point(8, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(472, 51);
            this.groupBox3.TabIndex = 14;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "General Settings:";
            // 
            // bSelectPath
            // 
            this.bSelectPath.Location = new System.Drawing.Point(6, 19);
            this.bSelectPath.Name = "bSelectPath";
            this.bSelectPath.Size = new System.Drawing.Size(75, 23);
            this.bSelectPath.TabIndex = 16;
            this.bSelectPath.Text = "Select Path";
            this.bSelectPath.UseVisualStyleBackColor = true;
            this.bSelectPath.Click += new System.EventHandler(this.bSelectPath_Click);
            // 
            // lStartUpPath
            // 
            this.lStartUpPath.AutoSize = true;
            this.lStartUpPath.Location = new System.Drawing.Point(162, 24);
            this.lStartUpPath.Name = "lStartUpPath";
            this.lStartUpPath.Size = new System.Drawing.Size(59, 13);
            this.lStartUpPath.TabIndex = 15;
            this.lStartUpPath.Text = "default text";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(87, 24);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(69, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Startup Path:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(486, 241);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 65);
            this.label5.TabIndex = 13;
            this.label5.Text = "Copyright:\r\nDI Jane Doe\r\nSample Lane 1\r\n0000 Sampletown\r\njane.doe@mail.example";
            // 
            // tabHelper
            // 
            this.tabHelper.Controls.Add(this.label19);
            this.tabHelper.Controls.Add(this.gbFlanking);
            this.tabHelper.Controls.Add(this.gbDigest);
            this.tabHelper.Location = new System.Drawing.Point(4, 22);
            this.tabHelper.Name = "tabHelper";
            this.tabHelper.Size = new System.Drawing.Size(857, 694);
            this.tabHelper.TabIndex = 2;
            this.tabHelper.Text = "GalteVio\'s Little Helper";
            this.tabHelper.UseVisualStyleBackColor = true;
            // 
						// label19
						// 
						this.label19.AutoSize = true;
						this.label19.Location = new System.Drawing.Point(20, 285);
						this.label19.Name = "label19";
						this.label19.Size = new System.Drawing.Size(120, 65);
						this.label19.TabIndex = 29;
						this.label19.Text = "Copyright:\r\nDI Jane Doe\r\nSample Lane 1\r\n0000 Sampletown\r\njane.doe@mail.example";
            // 
            // gbFlanking
            // 
            this.gbFlanking.Controls.Add(this.label21);
            this.gbFlanking.Controls.Add(this.bExtractFlanking);
            this.gbFlanking.Location = new System.Drawing.Point(23, 21);
            this.gbFlanking.Name = "gbFlanking";
            this.gbFlanking.Size = new System.Drawing.Size(196, 243);
            this.gbFlanking.TabIndex = 28;
            this.gbFlanking.TabStop = false;
            this.gbFlanking.Text = "Extract flanking sequences";
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(6, 25);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(190, 176);
            this.label21.TabIndex = 29;
            this.label21.Text = resources.GetString("label21.Text");
            // 
            // bExtractFlanking
            // 
            this.bExtractFlanking.Location = new System.Drawing.Point(9, 204);
            this.bExtractFlanking.Name = "bExtractFlanking";
            this.bExtractFlanking.Size = new System.Drawing.Size(181, 24);
            this.bExtractFlanking.TabIndex = 22;
            this.bExtractFlanking.Text = "Extract flanking sequences";
            this.bExtractFlanking.UseVisualStyleBackColor = true;
            this.bExtractFlanking.Click += new System.EventHandler(this.bExtractFlanking_Click);
            // 
            // gbDigest
            // 
            this.gbDigest.Controls.Add(this.button1);
            this.gbDigest.Controls.Add(this.tbPretreatmentOverhead);
            this.gbDigest.Controls.Add(this.label16);
            this.gbDigest.Controls.Add(this.label17);
            this.gbDigest.Controls.Add(this.tbPretreatmentSize);
            this.gbDigest.Location = new System.Drawing.Point(236, 21);
            this.gbDigest.Name = "gbDigest";
            this.gbDigest.Size = new System.Drawing.Size(196, 122);
            this.gbDigest.TabIndex = 27;
            this.gbDigest.TabStop = false;
            this.gbDigest.Text = "Predigest large genomes into chunks";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(6, 19);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(143, 24);
            this.button1.TabIndex = 22;
            this.button1.Text = "Chose files";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.bDigestSequences_Click);
            // 
            // tbPretreatmentOverhead
            // 
            this.tbPretreatmentOverhead.Location = new System.Drawing.Point(71, 79);
            this.tbPretreatmentOverhead.Name = "tbPretreatmentOverhead";
            this.tbPretreatmentOverhead.Size = new System.Drawing.Size(78, 20);
            this.tbPretreatmentOverhead.TabIndex = 26;
            this.tbPretreatmentOverhead.Text = "0";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(3, 56);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(62, 13);
            this.label16.TabIndex = 23;
            this.label16.Text = "Chunk size:";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(3, 82);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(57, 13);
            this.label17.TabIndex = 25;
            this.label17.Text = "Overhead:";
            // 
            // tbPretreatmentSize
            // 
            this.tbPretreatmentSize.Location = new System.Drawing.Point(71, 53);
            this.tbPretreatmentSize.Name = "tbPretreatmentSize";
            this.tbPretreatmentSize.Size = new System.Drawing.Size(78, 20);
            this.tbPretreatmentSize.TabIndex = 24;
            this.tbPretreatmentSize.Text = "50000000";
            // 
            // fbdSelectFolder
            // 
            this.fbdSelectFolder.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // GalteVio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ClientSize = new System.Drawing.Size(865, 720);
            this.Controls.Add(this.tabCGalteVio);
            this.Name = "GalteVio";
            this.Text = "GalteVio - SSR Classification and Investigation by Jane Doe";
            this.Load += new System.EventHandler(this.SequenzeAnalyzerMain_Load);
            this.tabCGalteVio.ResumeLayout(false);
            this.tabPMain.ResumeLayout(false);
            this.tabPMain.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.tabPsettings.ResumeLayout(false);
            this.tabPsettings.PerformLayout();
            this.gbSSRStat.ResumeLayout(false);
            this.gbSSRStat.PerformLayout();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.gbMotifStatistics.ResumeLayout(false);
            this.gbMotifStatistics.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.gbSearchResultSorting.ResumeLayout(false);
            this.gbSearchResultSorting.PerformLayout();
            this.gbAnalyzeSettings.ResumeLayout(false);
            this.gbAnalyzeSettings.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabHelper.ResumeLayout(false);
						this.tabHelper.PerformLayout();
            this.gbFlanking.ResumeLayout(false);
            this.gbDigest.ResumeLayout(false);
            this.gbDigest.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Wired to the form's Load event and empty, so the starting state comes from the
        /// constructor and the controller.
        /// </summary>
        private void SequenzeAnalyzerMain_Load(object sender, System.EventArgs e)
        {   
            
        }

        public GalteVio()
        {
            // Controls must exist before the controller is built, so that any view property it
            // touches already refers to a real control.
            InitializeComponent();


            // The TextChanged handlers are attached after the default texts "15", "1" and "6" are
            // assigned, so startup does not mark the subset as changed.
            subsetChanged = false;

			            control = new GalteVioControl(this);
			
        }
	
        ~GalteVio()
        {                		
            				
        }
        
        

		#region IGalteVioView Members

		/// <summary>
		/// Each Enabled property passes straight through to one control, so the controller can lock
		/// or unlock actions without knowing the control types.
		/// </summary>
		public bool Button_LoadSequencesEnabled {
			get { return bLoadSequences.Enabled; }
			set { bLoadSequences.Enabled = value; }
		}
		
		public bool Button_SaveSearchResultsEnabled {
			get { return bSaveSearchResults.Enabled; }
			set { bSaveSearchResults.Enabled = value; }
		}
		
		public bool Button_StartSearchEnabled {
			get { return bStartSearch.Enabled; }
			set { bStartSearch.Enabled = value; }
		}
		
		public bool Button_ExtractFlankingSequenceEnabled {
			get { return bExtractFlanking.Enabled; }
			set { bExtractFlanking.Enabled = value; }
		}	
		

		public bool Button_LoadSSRsEnabled {
			get { return bLoadSSRs.Enabled; }
			set { bLoadSSRs.Enabled = value; }
		}
		
		public bool Button_ExportSSRsEnabled {
			get {return bExportSSRs.Enabled;}
			set {bExportSSRs.Enabled = value; }			
		}
		
		public bool Button_DisplayStatisticsEnabled {
			get { return bDisplayStatistics.Enabled; }
			set { bDisplayStatistics.Enabled = value; }
		}
		
		public bool TextBox_MotifAssociationMaxDistanceEnabled {
			get { return tBMotifAssociationMaxDistance.Enabled; }
			set { tBMotifAssociationMaxDistance.Enabled = value; }
		}
			
		public bool GroupBox_MotifStatisticsEnabled {
			get { return gbMotifStatistics.Enabled; }
			set { gbMotifStatistics.Enabled = value; }
		}		
		
		public bool CheckBox_ShowInfoEnabled {
			get { return cbShowInfo.Enabled; }
			set { cbShowInfo.Enabled = value; }
		}
				
		public bool CheckBox_ShowLengthInfoEnabled {
			get { return cbShowLengthInfo.Enabled; }
			set { cbShowLengthInfo.Enabled = value; }
		}		
		
		public bool GroupBox_SearchResultSortingEnabled {
			get { return gbSearchResultSorting.Enabled; }
			set { gbSearchResultSorting.Enabled = value; }
		}		
		
		public bool TextBox_MinimumRequiredScoreEnabled {
			get { return tbMinimumRequiredScore.Enabled; }
			set { tbMinimumRequiredScore.Enabled = value; }
		}

		public bool TextBox_LowerBoundaryEnabled {
			get { return tbLowerBoundary.Enabled; }
			set { tbLowerBoundary.Enabled = value; }
		}
		
		public bool TextBox_UpperBoundaryEnabled {
			get { return tbUpperBoundary.Enabled; }
			set { tbUpperBoundary.Enabled = value; }
		}
		
		public bool RadioButton_DisplayStatisticsEnabled {
			get { return rbDisplayStatistics.Enabled; }
			set { rbDisplayStatistics.Enabled = value; }
		}
		
		public bool RadioButton_DisplaySearchResultsEnabled {
			get { return rbDisplaySearchResults.Enabled; }
			set { rbDisplaySearchResults.Enabled = value; }
		}
						
		/// <summary>
		/// Setting this to true also unchecks rbDisplaySearchResults, because both radio buttons
		/// sit in groupBox2 and auto-check keeps one per container.
		/// </summary>
		public bool RadioButton_DisplayStatitsticsChecked {
			get { return rbDisplayStatistics.Checked; }
			set { rbDisplayStatistics.Checked = value; }
		}

		/// <summary>
		/// Write-only: replaces the whole results text, and the view offers no getter to read it
		/// back.
		/// </summary>
		public string RichTextBox_AnalyzedText {			
			set {  rtbAnalyzed.Text = value;  }
		}
		
		/// <summary>
		/// Converts the builder once with ToString and replaces the whole text; a null value throws
		/// NullReferenceException.
		/// </summary>
		public StringBuilder RichTextBox_Analyzed_StringBuilder {
			set {  rtbAnalyzed.Text = value.ToString();  }
		}
		
		public string RichTextBox_FileStatusText {
			set { rtbFileStatus.Text = value; }
		}
		
		
		/// <summary>
		/// rbClick_Click calls control.SearchModeChanged after a search-mode click, and these
		/// setters let the controller enable only the boxes the chosen mode reads.
		/// </summary>
		public bool TextBox_RequirementPerfectEnabled {
			get { return tbRequirementPerfect.Enabled; }
			set { tbRequirementPerfect.Enabled = value; }
		}
		
		public bool TextBox_MinRepeatsEnabled {
			get { return tbMinRepeatsPerfect.Enabled; }
			set { tbMinRepeatsPerfect.Enabled = value; }	
		}
		
		public bool TextBox_MismatchPenaltyEnabled {
			get { return tbMismatchPenalty.Enabled; }
			set { tbMismatchPenalty.Enabled = value; }						
		}
		
		public bool TextBox_RequiredScoreEnabled {
			get { return tbRequiredScore.Enabled; }
			set { tbRequiredScore.Enabled = value; }
						
		}
		
		public bool TextBox_SSRSeedLengthEnabled {
			get { return tbSSRSeedLength.Enabled; }
			set { tbSSRSeedLength.Enabled = value; }			
		}
		
		public bool TextBox_SSRSeedRepeatsEnabled {
			get { return tbssrSeedRepeats.Enabled; }
			set { tbssrSeedRepeats.Enabled = value; }
		}
		
		public bool TextBox_MaxMismatchesAtOnceEnabled{
			get { return tbMaxMismatchesAtOnce.Enabled; }
			set { tbMaxMismatchesAtOnce.Enabled = value; }
		}
				
		/// <summary>
		/// Since tbRequirementPerfect changes meaning with the search mode, these setters let its
		/// label and value follow the mode.
		/// </summary>
		public string Label_MismatchPenaltyText {
			set { labelMismatchPenalty.Text = value; }
		}
		
		public string Label_RequirementPerfectText {
			set { labelRequiremPerfect.Text = value; }
		}		
		
		public string TextBox_MismatchPenaltyText {
			set { tbMismatchPenalty.Text = value; }
		}
		
		public string TextBox_RequirementPerfectText {
			set { tbRequirementPerfect.Text = value; }
		}		
		
		public bool CheckBox_LoadSearchIntoStatisticCheck {
			get { return cBSearchIntoStatistic.Checked; }
		}
		
		/// <summary>
		/// Builds a new SSRSubsetBoundary on every read. With the designer defaults this gives
		/// lower 1, upper 6 and minimum score 15. Text that is not an integer makes Convert.ToInt32
		/// throw FormatException, and a value outside the Int32 range throws OverflowException;
		/// both leave the getter.
		/// </summary>
		public SSRSubsetBoundary SubsetBoundaries {
			get {
				SSRSubsetBoundary boundary = new SSRSubsetBoundary();
				boundary.lowerBoundary = Convert.ToInt32(tbLowerBoundary.Text);
				boundary.upperBoundary = Convert.ToInt32(tbUpperBoundary.Text);
				boundary.minimumScore = Convert.ToInt32(tbMinimumRequiredScore.Text);
				return boundary;
			}
		}
		
		/// <summary>
		/// Snapshot of all statistics settings, rebuilt on each read. The designer checks rbAll,
		/// rbFastaSSRStart and rbBasic at start, so each final else branch is reached only if code
		/// unchecks every button of its group.
		/// </summary>
		public SSRStatisticParameters StatisticParameters {
			get {
				SSRStatisticParameters p = new SSRStatisticParameters();
				p.displayMotifAssociationStatistics = cbShowMotifAssociation.Checked;
				if(rbHomocouples.Checked) {
					p.couplesSubtype = SSRStatisticParameters.CoupleSubtype.Homocouples;
				} else if(rbHeterocouples.Checked) {
					p.couplesSubtype = SSRStatisticParameters.CoupleSubtype.Heterocouples;					
				} else if(rbAll.Checked) {
					p.couplesSubtype = SSRStatisticParameters.CoupleSubtype.All;
				}   else {
					throw new Exception("Unconsidered state happen during determination of the SSR-statistic paramters");
				}
				
				
				p.displayMotifLengthStatistics = cbShowLengthInfo.Checked;
				p.displayMotifStatistics = cbShowInfo.Checked;
				// Designer defaults are 10 for the association distance and 3 for the minimum
				// count; non-integer text throws here.
				p.maxDistanceForAssociation = Convert.ToInt32(tBMotifAssociationMaxDistance.Text);
				p.minimumFrequencyInCount = Convert.ToInt32(tbMinCount.Text);
				// The type check boxes map by caption, not by number: cbType1 goes to FS, cbType2
				// to CS, cbType3 to PSB and cbType4 to PSS.
				p.motifAssoc_CS = cbType2.Checked;
				p.motifAssoc_FS = cbType1.Checked;
				p.motifAssoc_PSS = cbType4.Checked;
				p.motifAssoc_PSB = cbType3.Checked;
				p.motifStat_FS = cbFullyStandardized.Checked;
				p.motifStat_PS = cbPartiallyStandardized.Checked;
				if (rbFastaSSRStart.Checked) {
					p.ssrSortMode = SSRSort.SSRSortMode.FastaSSRStart;
				} else if (rbMotifLengthATCG.Checked) {
					p.ssrSortMode = SSRSort.SSRSortMode.MotifLengthAndATCG;
				} else if(rbMismatchCount.Checked) {
					p.ssrSortMode = SSRSort.SSRSortMode.MismatchCount;
				} else if(rbScore.Checked) {
					p.ssrSortMode = SSRSort.SSRSortMode.Score;
				}   else {
					throw new Exception("Unconsidered state happen during determination of the SSR-statistic paramters");
				}
				if (rbDetailed.Checked) {
					p.statisticDetailLevel = Bio.Repetitive.Microsat.Statistics.SSRStatistics_DetailLevel.Detailed;
				} else if (rbBasic.Checked) {
					p.statisticDetailLevel = Bio.Repetitive.Microsat.Statistics.SSRStatistics_DetailLevel.Basic;
				}   else {
					throw new Exception("Unconsidered state happen during determination of the SSR-statistic paramters");
				}
				
				return p;
			}		
		}		
		
		public string LabelStartupPathText {
			set { lStartUpPath.Text = value; }
		}
		
		
		/// <summary>
		/// Returns the first checked of the five mode buttons. They share groupBox5, so only one
		/// can be checked, and rbMismatchedFixed is checked by default; the exception is reached
		/// only if none is checked.
		/// </summary>
		public SSRSearchMode SelectedSSRSearchMode {
			get { 
				if (rbPerfectLength.Checked) 
					return SSRSearchMode.PerfectLength;			

				if (rbPerfectRepeats.Checked)
					return SSRSearchMode.PerfectRepeats;

				if (rbPerfectMISA.Checked)
					return SSRSearchMode.PerfectMISA;
				
				if (rbMismatchedVariable.Checked)
					return SSRSearchMode.MisMatchVariablePenalty;
				
				if (rbMismatchedFixed.Checked)
					return SSRSearchMode.MisMatchFixedPenalty;

				
				throw new Exception("Invalid search mode");
				
			}
		}		

		#endregion
		#region code for control -event handling
        private void bReset_Click(object sender, System.EventArgs e)
        {
            control.ButtonResetClick();
        }

        /// <summary>
        /// Filter and Multiselect are set again on each call because the same dialog is reused by
        /// bLoadSSRs_Click and bDigestSequences_Click with other filters.
        /// </summary>
        private void bLoadSequences_Click(object sender, System.EventArgs e)
        {
            ofDLoadFiles.InitialDirectory = control.StartupPath;
            ofDLoadFiles.Filter = "Sequences in fasta (.fa .fasta .txt) |*.fa;*.txt;*.fasta";
            ofDLoadFiles.Multiselect = true;

            if (ofDLoadFiles.ShowDialog() == DialogResult.OK)
            {
                // Nothing happens on Cancel; on OK all selected paths go to the controller as one
                // array.
                control.ButtonLoadSequencesClick(ofDLoadFiles.FileNames);
            }
        }

        private void bSaveSearchResults_Click(object sender, System.EventArgs e)
        {
            sfdSaveFiles.InitialDirectory = control.StartupPath;
            // Only the file name is forwarded, not FilterIndex, so the chosen entry reaches the
            // controller only through the extension in the name.
            sfdSaveFiles.Filter = "GalteVio-Format Recommended (.sciRo) |*.sciRo|Tab delimited (.td)|*.td";            

            if (sfdSaveFiles.ShowDialog() == DialogResult.OK)
            {
                control.ButtonOutputFileClick(sfdSaveFiles.FileName);
            }
        }

        private void bLoadSSRs_Click(object sender, System.EventArgs e)
        {
            ofDLoadFiles.InitialDirectory = control.StartupPath;
            // Six filter entries; the same dialog is then set back to the fasta filter by the
            // sequence loaders.
            ofDLoadFiles.Filter = "SSRs in GalteVio (.sciRo) |*.sciRo|Tab delimited (.td)|*.td|SSRs in Sputnik (.sput)|*.sput|SSRs in Modified Sputnik I (*.m1sput)|*.m1sput|SSRs in Modified Sputnik II (*.m2sput)|*.m2sput|SSR-Couples(*.ssrCou)|*.ssrCou";
            ofDLoadFiles.Multiselect = true;
            if (ofDLoadFiles.ShowDialog() == DialogResult.OK)
            {
                control.ButtonLoadSSRsClick(ofDLoadFiles.FileNames);
            }
        }

        private void bExportSSRs_Click(object sender, System.EventArgs e)
        {
            sfdSaveFiles.InitialDirectory = control.StartupPath;
            sfdSaveFiles.Filter = "SSRs in GalteVio-Format (.sciRo) |*.sciRo|SSRs in Sputnik-Format (.sput) |*.sput|Tab delimited (.td)|*.td|SSRs in Modified Sputnik I (*.m1sput)|*.m1sput|SSRs in Modified Sputnik II (*.m2sput)|*.m2sput|SSR-Couples (*.ssrCou)|*.ssrCou";

            if (sfdSaveFiles.ShowDialog() == DialogResult.OK)
            {
                control.ButtonExportSSRsClick(sfdSaveFiles.FileName);
            }
            
        }

        private void bStartSearch_Click(object sender, System.EventArgs e)
        {

            // Collects every search option into one SSRSearchSettings before anything is passed
            // on, so a parse error stops the search before the controller is called.
            GalteVioSearchSupport.SSRSearchSettings searchSettings = new GalteVioSearchSupport.SSRSearchSettings();
            
            searchSettings.searchMode = SelectedSSRSearchMode;
            // tbRequirementPerfect is read by mode. For PerfectMISA its raw text becomes
            // misaDefinition. For PerfectLength it is minLength, with minRep from
            // tbMinRepeatsPerfect; the defaults give minRep 3 and minLength 15. For PerfectRepeats
            // it is minRep. The mismatched modes leave these fields unset here.
            if (searchSettings.searchMode == SSRSearchMode.PerfectMISA)
            {
                searchSettings.misaDefinition = tbRequirementPerfect.Text;
            }
            else if (searchSettings.searchMode == SSRSearchMode.PerfectLength)
            {
                searchSettings.minRep = Convert.ToInt32(tbMinRepeatsPerfect.Text);
                searchSettings.minLength = Convert.ToInt32(tbRequirementPerfect.Text);
            }
            else if (searchSettings.searchMode == SSRSearchMode.PerfectRepeats)
            {
                searchSettings.minRep = Convert.ToInt32(tbRequirementPerfect.Text);
            }

            // Parsed in every mode; the defaults give requiredScore 15, mismatchPenalty 5,
            // seedMinLength 8, seedMinRep 3 and mmao 3. A non-integer entry in any of these boxes
            // throws FormatException even when a perfect mode is selected.
            searchSettings.requiredScore = Convert.ToInt32(tbRequiredScore.Text);
            searchSettings.mismatchPenalty = Convert.ToInt32(tbMismatchPenalty.Text);
            searchSettings.seedMinLength = Convert.ToInt32(tbSSRSeedLength.Text);
            searchSettings.seedMinRep = Convert.ToInt32(tbssrSeedRepeats.Text);
            searchSettings.mmao =  Convert.ToInt32(tbMaxMismatchesAtOnce.Text);

            control.ButtonStartSearchClick(searchSettings);     
            
        }

        private void bDisplayStatistics_Click(object sender, System.EventArgs e)
        {
            // Called with no arguments; the controller reads the display choice and settings back
            // through the view properties.
            control.ButtonDisplayStatisticClick();
        }

        /// <summary>
        /// Shared Click handler for all five search-mode radio buttons. Click fires once per user
        /// click, even when the button was already selected, unlike CheckedChanged, which would
        /// fire for both the button losing the check and the one gaining it.
        /// </summary>
        private void rbClick_Click(object sender, System.EventArgs e)
        {
            control.SearchModeChanged();
        }

        private void bSelectPath_Click(object sender, System.EventArgs e)
        {
            // Only a confirmed folder choice reaches the controller; Cancel leaves the startup
            // path as it is.
            if (fbdSelectFolder.ShowDialog() == DialogResult.OK)
            {
                control.Button_PathSelectedClick(fbdSelectFolder.SelectedPath);
            }
        }
    	
    	/// <summary>
    	/// Attached to TextChanged of the lower and upper boundary and minimum score boxes, so it
    	/// fires on every keystroke; it only records the change and does not call the controller.
    	/// </summary>
    	void SubsetChanged(object sender, EventArgs e) {
    		subsetChanged = true;
    	}
		#region helper tools
		
		private void bDigestSequences_Click(object sender, System.EventArgs e)
		{
			// Reuses ofDLoadFiles with the fasta filter, overwriting whatever filter the last
			// loader left.
			ofDLoadFiles.InitialDirectory = control.StartupPath;
			ofDLoadFiles.Filter = "Sequences in fasta (.fa .fasta .txt) |*.fa;*.txt;*.fasta";
			ofDLoadFiles.Multiselect = true;
			
			if (ofDLoadFiles.ShowDialog() == DialogResult.OK)
			{
				// The chunk size and overhead are parsed only after files are chosen, so bad
				// numbers throw after the dialog closes. With the defaults, digestToSize is
				// 50000000 and overhead is 0.
				DigestionSettings settings = new DigestionSettings();
				settings.digestToSize =  Convert.ToInt32(tbPretreatmentSize.Text);
				settings.overhead = Convert.ToInt32(tbPretreatmentOverhead.Text);
				control.Button_DigestSequencesClick(ofDLoadFiles.FileNames, settings);
			}
		}
		#endregion
		#endregion
		void tabPMain_Enter(object sender, EventArgs e)
		{
			// Runs when focus enters the Main tab page. The flag is cleared only after
			// control.SubsetChanged returns, so if that call throws, the flag stays set and the
			// next entry tries again.
			if (subsetChanged) {
				control.SubsetChanged();
				subsetChanged = false;
			}
		}
		void bExtractFlanking_Click(object sender, EventArgs e)
		{
			// Takes no input from the form; extraction works from whatever state the controller
			// already holds.
			control.Button_ExtractFlankingSequencesClick();
		}


    }
}
