/*
 * A Windows Forms front end collects trace and substrate dimensions and writes them to an input
 * file in the working directory. It then runs an external solver executable, waits for that
 * solver's results file, loads the field and voltage data into the DorsaNo display control and
 * repaints it. The two file paths are fixed in the constructor and shared by every step.
 * CreateImpFile must run before ExecuteProgramAS, which must run before
 * ReadInteraloutFileCalcEVData. The display's strComment travels from CreateImpFile to the title
 * label at the end of each run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using PolarUsefulForms;
using DorsaNo;
using DorsaNo.EFieldVoltage;
using QuaneVex;

namespace FieldDrawForm
{
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Form1_Load copies these defaults into the text boxes, replacing the designer's text
		/// values; for example, W1's "310" becomes "6".
		/// </summary>
		const double dTRACKWIDTHW1 = 6;
		const double dTRACKWIDTHW2 = 5.5;
		const double dTRACKTHICKNESS = 2.1;
		const double dTRACKSEPARATION = 8;
		const double dDIELECTRICHT1 = 5;
		const double dDIELECTRICER1 = 4.2;

		private System.Windows.Forms.Button buttonRun;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.RadioButton rbSurfaceMicrostrip;
		private System.Windows.Forms.RadioButton rbDiffSurfaceMicrostrip;
		private System.Windows.Forms.PictureBox pictureBoxBorder;
		private DorsaNo.TGFieldDisplay tgFieldDisplay1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.RadioButton radioButtonOdd;
		private System.Windows.Forms.RadioButton radioButtonEven;
		private System.Windows.Forms.PictureBox pictureBoxPolarLogo;
		private System.Windows.Forms.Label labelS1;
		private System.Windows.Forms.TextBox textBoxS1;
		private System.Windows.Forms.TextBox textBoxEr1;
		private System.Windows.Forms.TextBox textBoxW1;
		private System.Windows.Forms.TextBox textBoxW2;
		private System.Windows.Forms.TextBox textBoxT1;
		private System.Windows.Forms.Label labelEr1;
		private System.Windows.Forms.Label labelW1;
		private System.Windows.Forms.Label labelW2;
		private System.Windows.Forms.Label labelT1;
		private System.Windows.Forms.Label labelH1;
		private System.Windows.Forms.TextBox textBoxH1;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.LinkLabel linkLabelwwwPolar;
		private System.Windows.Forms.MenuItem menuHelpAbout;
		private System.Windows.Forms.MenuItem menuHelpLicense;
		private System.Windows.Forms.RadioButton radioButtonVDots;
		private System.Windows.Forms.RadioButton radioButtonERainbow;
		private System.Windows.Forms.Label lblDorsaNoHelp;
		private System.Windows.Forms.GroupBox grbStructure;
		private System.Windows.Forms.GroupBox grbParameters;
		private System.Windows.Forms.GroupBox grbDisplayOptions;
		private System.Windows.Forms.Label labelStructureTitle;
		private System.Windows.Forms.Label labelPolarblurb;

		/// <summary>
		/// Set once in the constructor from the working directory at startup, so a later change of
		/// directory does not move these files.
		/// </summary>
		string m_strCurrentDirectory;
		string m_strInputFile;
		string m_strResultsFile;

		string strEPD100;
		string strPROGRAMDESCRIPTION;
		string strDIFFEDGECOUPLEDSURFACEMICROSTRIP1B;
		string strSURFACEMICROSTRIP1B;

		/// <summary>
		/// Compared with DateTime.Today before each calculation and shown as remaining days in the
		/// About box.
		/// </summary>
		DateTime m_dtExpiryDate;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public Form1()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			strEPD100 = "EPD100";
			strPROGRAMDESCRIPTION = "Electric Field and Voltage Display";
			// Taken from the radio button captions so the title shown after a run always matches
			// the button text.
			strSURFACEMICROSTRIP1B = rbSurfaceMicrostrip.Text;
			strDIFFEDGECOUPLEDSURFACEMICROSTRIP1B = rbDiffSurfaceMicrostrip.Text;

			// The solver reads and writes these two files in this folder.
			m_strCurrentDirectory = Directory.GetCurrentDirectory();
			m_strInputFile = m_strCurrentDirectory + @"\BEMImpDatain.txt";
			m_strResultsFile = m_strCurrentDirectory + @"\Interalout.txt";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.pictureBoxBorder = new System.Windows.Forms.PictureBox();
			this.buttonRun = new System.Windows.Forms.Button();
			this.labelStatus = new System.Windows.Forms.Label();
			this.rbSurfaceMicrostrip = new System.Windows.Forms.RadioButton();
			this.rbDiffSurfaceMicrostrip = new System.Windows.Forms.RadioButton();
			this.grbStructure = new System.Windows.Forms.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.radioButtonOdd = new System.Windows.Forms.RadioButton();
			this.radioButtonEven = new System.Windows.Forms.RadioButton();
			this.tgFieldDisplay1 = new DorsaNo.TGFieldDisplay();
			this.pictureBoxPolarLogo = new System.Windows.Forms.PictureBox();
			this.grbParameters = new System.Windows.Forms.GroupBox();
			this.labelS1 = new System.Windows.Forms.Label();
			this.textBoxS1 = new System.Windows.Forms.TextBox();
			this.textBoxEr1 = new System.Windows.Forms.TextBox();
			this.textBoxW1 = new System.Windows.Forms.TextBox();
			this.textBoxW2 = new System.Windows.Forms.TextBox();
			this.textBoxT1 = new System.Windows.Forms.TextBox();
			this.labelEr1 = new System.Windows.Forms.Label();
			this.labelW1 = new System.Windows.Forms.Label();
			this.labelW2 = new System.Windows.Forms.Label();
			this.labelT1 = new System.Windows.Forms.Label();
			this.labelH1 = new System.Windows.Forms.Label();
			this.textBoxH1 = new System.Windows.Forms.TextBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuHelpLicense = new System.Windows.Forms.MenuItem();
			this.menuHelpAbout = new System.Windows.Forms.MenuItem();
			this.linkLabelwwwPolar = new System.Windows.Forms.LinkLabel();
			this.grbDisplayOptions = new System.Windows.Forms.GroupBox();
			this.radioButtonERainbow = new System.Windows.Forms.RadioButton();
			this.radioButtonVDots = new System.Windows.Forms.RadioButton();
			this.lblDorsaNoHelp = new System.Windows.Forms.Label();
			this.labelStructureTitle = new System.Windows.Forms.Label();
			this.labelPolarblurb = new System.Windows.Forms.Label();
			this.grbStructure.SuspendLayout();
			this.panel1.SuspendLayout();
			this.grbParameters.SuspendLayout();
			this.grbDisplayOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBoxBorder
			// 
			this.pictureBoxBorder.BackColor = System.Drawing.Color.Teal;
			this.pictureBoxBorder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBoxBorder.Location = new System.Drawing.Point(8, 8);
			this.pictureBoxBorder.Name = "pictureBoxBorder";
			this.pictureBoxBorder.Size = new System.Drawing.Size(552, 344);
			this.pictureBoxBorder.TabIndex = 1;
			this.pictureBoxBorder.TabStop = false;
			// 
			// buttonRun
			// 
			this.buttonRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonRun.Location = new System.Drawing.Point(735, 409);
			this.buttonRun.Name = "buttonRun";
			this.buttonRun.TabIndex = 15;
			this.buttonRun.Text = "Calculate";
			this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
			// 
			// labelStatus
			// 
			this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelStatus.Location = new System.Drawing.Point(567, 417);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(160, 16);
			this.labelStatus.TabIndex = 16;
			// 
			// rbSurfaceMicrostrip
			// 
			this.rbSurfaceMicrostrip.Location = new System.Drawing.Point(16, 16);
			this.rbSurfaceMicrostrip.Name = "rbSurfaceMicrostrip";
			this.rbSurfaceMicrostrip.Size = new System.Drawing.Size(120, 16);
			this.rbSurfaceMicrostrip.TabIndex = 17;
			this.rbSurfaceMicrostrip.Text = "Surface Microstrip 1B";
			this.rbSurfaceMicrostrip.CheckedChanged += new System.EventHandler(this.rbSurfaceMicrostrip_CheckedChanged);
			// 
			// rbDiffSurfaceMicrostrip
			// 
			this.rbDiffSurfaceMicrostrip.Location = new System.Drawing.Point(16, 40);
			this.rbDiffSurfaceMicrostrip.Name = "rbDiffSurfaceMicrostrip";
			this.rbDiffSurfaceMicrostrip.Size = new System.Drawing.Size(208, 16);
			this.rbDiffSurfaceMicrostrip.TabIndex = 18;
			this.rbDiffSurfaceMicrostrip.Text = "Edge-Coupled Surface Microstrip 1B";
			this.rbDiffSurfaceMicrostrip.CheckedChanged += new System.EventHandler(this.rbDiffSurfaceMicrostrip_CheckedChanged);
			// 
			// grbStructure
			// 
			this.grbStructure.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grbStructure.Controls.Add(this.panel1);
			this.grbStructure.Controls.Add(this.rbSurfaceMicrostrip);
			this.grbStructure.Controls.Add(this.rbDiffSurfaceMicrostrip);
			this.grbStructure.Location = new System.Drawing.Point(567, 3);
			this.grbStructure.Name = "grbStructure";
			this.grbStructure.Size = new System.Drawing.Size(248, 88);
			this.grbStructure.TabIndex = 21;
			this.grbStructure.TabStop = false;
			this.grbStructure.Text = "Structure";
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.radioButtonOdd);
			this.panel1.Controls.Add(this.radioButtonEven);
			this.panel1.Location = new System.Drawing.Point(48, 64);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(192, 16);
			this.panel1.TabIndex = 20;
			// 
			// radioButtonOdd
			// 
			this.radioButtonOdd.Location = new System.Drawing.Point(8, 0);
			this.radioButtonOdd.Name = "radioButtonOdd";
			this.radioButtonOdd.Size = new System.Drawing.Size(72, 16);
			this.radioButtonOdd.TabIndex = 1;
			this.radioButtonOdd.Text = "odd mode";
			this.radioButtonOdd.CheckedChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// radioButtonEven
			// 
			this.radioButtonEven.Location = new System.Drawing.Point(104, 0);
			this.radioButtonEven.Name = "radioButtonEven";
			this.radioButtonEven.Size = new System.Drawing.Size(80, 16);
			this.radioButtonEven.TabIndex = 2;
			this.radioButtonEven.Text = "even mode";
			this.radioButtonEven.CheckedChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// tgFieldDisplay1
			// 
			this.tgFieldDisplay1.bShowLines = false;
			this.tgFieldDisplay1.ePotDisplay = DorsaNo.TGFieldDisplay.eDisplayMethod.VLines;
			this.tgFieldDisplay1.fCoatAboveSubs = 0F;
			this.tgFieldDisplay1.fCoatAboveTrace = 0F;
			this.tgFieldDisplay1.fCoatBetweenTraces = 0F;
			this.tgFieldDisplay1.fCoplanarGndTraceSep = 0F;
			this.tgFieldDisplay1.fCoplanarWidth = 0F;
			this.tgFieldDisplay1.fHorizScaling = 2F;
			this.tgFieldDisplay1.fPlaneA1 = 0F;
			this.tgFieldDisplay1.fPlaneB1 = 30.5F;
			this.tgFieldDisplay1.fSubstrateA1 = 0F;
			this.tgFieldDisplay1.fSubstrateA2 = 0F;
			this.tgFieldDisplay1.fSubstrateB1 = 216F;
			this.tgFieldDisplay1.fSubstrateB2 = 0F;
			this.tgFieldDisplay1.fTrace1Width1 = 178F;
			this.tgFieldDisplay1.fTrace1Width2 = 152F;
			this.tgFieldDisplay1.fTrace2Width1 = 0F;
			this.tgFieldDisplay1.fTrace2Width2 = 0F;
			this.tgFieldDisplay1.fTraceHt = 30.5F;
			this.tgFieldDisplay1.fTraceSeparation = 5F;
			this.tgFieldDisplay1.fVerticalScaling = 2F;
			this.tgFieldDisplay1.fWidthOfInfinitePlane = 50F;
			this.tgFieldDisplay1.Location = new System.Drawing.Point(32, 64);
			this.tgFieldDisplay1.Name = "tgFieldDisplay1";
			this.tgFieldDisplay1.nRotationAngle = 0;
			this.tgFieldDisplay1.Size = new System.Drawing.Size(422, 226);
			this.tgFieldDisplay1.TabIndex = 22;
			this.tgFieldDisplay1.Text = "tgFieldDisplay1";
			// 
			// pictureBoxPolarLogo
			// 
			this.pictureBoxPolarLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pictureBoxPolarLogo.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxPolarLogo.Image")));
			this.pictureBoxPolarLogo.Location = new System.Drawing.Point(9, 366);
			this.pictureBoxPolarLogo.Name = "pictureBoxPolarLogo";
			this.pictureBoxPolarLogo.Size = new System.Drawing.Size(272, 62);
			this.pictureBoxPolarLogo.TabIndex = 23;
			this.pictureBoxPolarLogo.TabStop = false;
			// 
			// grbParameters
			// 
			this.grbParameters.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grbParameters.Controls.Add(this.labelS1);
			this.grbParameters.Controls.Add(this.textBoxS1);
			this.grbParameters.Controls.Add(this.textBoxEr1);
			this.grbParameters.Controls.Add(this.textBoxW1);
			this.grbParameters.Controls.Add(this.textBoxW2);
			this.grbParameters.Controls.Add(this.textBoxT1);
			this.grbParameters.Controls.Add(this.labelEr1);
			this.grbParameters.Controls.Add(this.labelW1);
			this.grbParameters.Controls.Add(this.labelW2);
			this.grbParameters.Controls.Add(this.labelT1);
			this.grbParameters.Controls.Add(this.labelH1);
			this.grbParameters.Controls.Add(this.textBoxH1);
			this.grbParameters.Location = new System.Drawing.Point(567, 99);
			this.grbParameters.Name = "grbParameters";
			this.grbParameters.Size = new System.Drawing.Size(248, 216);
			this.grbParameters.TabIndex = 25;
			this.grbParameters.TabStop = false;
			this.grbParameters.Text = "Enter dimensions in consistent units";
			// 
			// labelS1
			// 
			this.labelS1.Location = new System.Drawing.Point(8, 184);
			this.labelS1.Name = "labelS1";
			this.labelS1.Size = new System.Drawing.Size(128, 23);
			this.labelS1.TabIndex = 26;
			this.labelS1.Text = "Trace Separation (S1)";
			// 
			// textBoxS1
			// 
			this.textBoxS1.Location = new System.Drawing.Point(168, 184);
			this.textBoxS1.Name = "textBoxS1";
			this.textBoxS1.Size = new System.Drawing.Size(72, 20);
			this.textBoxS1.TabIndex = 25;
			this.textBoxS1.Text = "110";
			this.textBoxS1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// textBoxEr1
			// 
			this.textBoxEr1.Location = new System.Drawing.Point(168, 56);
			this.textBoxEr1.Name = "textBoxEr1";
			this.textBoxEr1.Size = new System.Drawing.Size(72, 20);
			this.textBoxEr1.TabIndex = 24;
			this.textBoxEr1.Text = "4.2";
			this.textBoxEr1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// textBoxW1
			// 
			this.textBoxW1.Location = new System.Drawing.Point(168, 88);
			this.textBoxW1.Name = "textBoxW1";
			this.textBoxW1.Size = new System.Drawing.Size(72, 20);
			this.textBoxW1.TabIndex = 23;
			this.textBoxW1.Text = "310";
			this.textBoxW1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// textBoxW2
			// 
			this.textBoxW2.Location = new System.Drawing.Point(168, 120);
			this.textBoxW2.Name = "textBoxW2";
			this.textBoxW2.Size = new System.Drawing.Size(72, 20);
			this.textBoxW2.TabIndex = 22;
			this.textBoxW2.Text = "300";
			this.textBoxW2.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// textBoxT1
			// 
			this.textBoxT1.Location = new System.Drawing.Point(168, 152);
			this.textBoxT1.Name = "textBoxT1";
			this.textBoxT1.Size = new System.Drawing.Size(72, 20);
			this.textBoxT1.TabIndex = 21;
			this.textBoxT1.Text = "30.5";
			this.textBoxT1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// labelEr1
			// 
			this.labelEr1.Location = new System.Drawing.Point(8, 56);
			this.labelEr1.Name = "labelEr1";
			this.labelEr1.Size = new System.Drawing.Size(144, 23);
			this.labelEr1.TabIndex = 20;
			this.labelEr1.Text = "Substrate 1 Dielectric (Er1)";
			// 
			// labelW1
			// 
			this.labelW1.Location = new System.Drawing.Point(8, 88);
			this.labelW1.Name = "labelW1";
			this.labelW1.Size = new System.Drawing.Size(128, 23);
			this.labelW1.TabIndex = 19;
			this.labelW1.Text = "Lower Trace Width (W1)";
			// 
			// labelW2
			// 
			this.labelW2.Location = new System.Drawing.Point(8, 120);
			this.labelW2.Name = "labelW2";
			this.labelW2.Size = new System.Drawing.Size(128, 23);
			this.labelW2.TabIndex = 18;
			this.labelW2.Text = "Upper Trace Width (W2)";
			// 
			// labelT1
			// 
			this.labelT1.Location = new System.Drawing.Point(8, 152);
			this.labelT1.Name = "labelT1";
			this.labelT1.Size = new System.Drawing.Size(128, 23);
			this.labelT1.TabIndex = 17;
			this.labelT1.Text = "Trace Thickness (T1)";
			// 
			// labelH1
			// 
			this.labelH1.Location = new System.Drawing.Point(8, 24);
			this.labelH1.Name = "labelH1";
			this.labelH1.Size = new System.Drawing.Size(128, 23);
			this.labelH1.TabIndex = 16;
			this.labelH1.Text = "Substrate 1 Height (H1)";
			// 
			// textBoxH1
			// 
			this.textBoxH1.Location = new System.Drawing.Point(168, 24);
			this.textBoxH1.Name = "textBoxH1";
			this.textBoxH1.Size = new System.Drawing.Size(72, 20);
			this.textBoxH1.TabIndex = 15;
			this.textBoxH1.Text = "500";
			this.textBoxH1.TextChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuHelpLicense,
																					  this.menuHelpAbout});
			this.menuItem1.Text = "Help";
			// 
			// menuHelpLicense
			// 
			this.menuHelpLicense.Index = 0;
			this.menuHelpLicense.Text = "License Agreement";
			this.menuHelpLicense.Click += new System.EventHandler(this.menuHelpLicense_Click);
			// 
			// menuHelpAbout
			// 
			this.menuHelpAbout.Index = 1;
			this.menuHelpAbout.Text = "About EPD100";
			this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
			// 
			// linkLabelwwwPolar
			// 
			this.linkLabelwwwPolar.AutoSize = true;
			this.linkLabelwwwPolar.BackColor = System.Drawing.Color.Teal;
			this.linkLabelwwwPolar.ForeColor = System.Drawing.Color.White;
			this.linkLabelwwwPolar.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.linkLabelwwwPolar.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabelwwwPolar.LinkColor = System.Drawing.Color.White;
			this.linkLabelwwwPolar.Location = new System.Drawing.Point(318, 296);
			this.linkLabelwwwPolar.Name = "linkLabelwwwPolar";
			this.linkLabelwwwPolar.Size = new System.Drawing.Size(140, 16);
			this.linkLabelwwwPolar.TabIndex = 27;
			this.linkLabelwwwPolar.TabStop = true;
			this.linkLabelwwwPolar.Text = "www.contosodesign.example";
			this.linkLabelwwwPolar.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelwwwPolar_LinkClicked);
			// 
			// grbDisplayOptions
			// 
			this.grbDisplayOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.grbDisplayOptions.Controls.Add(this.radioButtonERainbow);
			this.grbDisplayOptions.Controls.Add(this.radioButtonVDots);
			this.grbDisplayOptions.Location = new System.Drawing.Point(567, 315);
			this.grbDisplayOptions.Name = "grbDisplayOptions";
			this.grbDisplayOptions.Size = new System.Drawing.Size(248, 37);
			this.grbDisplayOptions.TabIndex = 28;
			this.grbDisplayOptions.TabStop = false;
			this.grbDisplayOptions.Text = "Display options";
			this.grbDisplayOptions.Visible = false;
			// 
			// radioButtonERainbow
			// 
			this.radioButtonERainbow.Location = new System.Drawing.Point(128, 16);
			this.radioButtonERainbow.Name = "radioButtonERainbow";
			this.radioButtonERainbow.Size = new System.Drawing.Size(104, 16);
			this.radioButtonERainbow.TabIndex = 1;
			this.radioButtonERainbow.Text = "EField Rainbow";
			this.radioButtonERainbow.CheckedChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// radioButtonVDots
			// 
			this.radioButtonVDots.Checked = true;
			this.radioButtonVDots.Location = new System.Drawing.Point(8, 16);
			this.radioButtonVDots.Name = "radioButtonVDots";
			this.radioButtonVDots.Size = new System.Drawing.Size(112, 16);
			this.radioButtonVDots.TabIndex = 0;
			this.radioButtonVDots.TabStop = true;
			this.radioButtonVDots.Text = "Voltage Contours";
			this.radioButtonVDots.CheckedChanged += new System.EventHandler(this.textBox_TextChanged);
			// 
			// lblDorsaNoHelp
			// 
			this.lblDorsaNoHelp.BackColor = System.Drawing.Color.Teal;
			this.lblDorsaNoHelp.ForeColor = System.Drawing.Color.White;
			this.lblDorsaNoHelp.Location = new System.Drawing.Point(32, 296);
			this.lblDorsaNoHelp.Name = "lblDorsaNoHelp";
			this.lblDorsaNoHelp.Size = new System.Drawing.Size(224, 16);
			this.lblDorsaNoHelp.TabIndex = 29;
			this.lblDorsaNoHelp.Text = "Zoom In - Left Click, Zoom Out - Right Click";
			// 
			// labelStructureTitle
			// 
			this.labelStructureTitle.BackColor = System.Drawing.Color.Navy;
			this.labelStructureTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelStructureTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelStructureTitle.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(128)));
			this.labelStructureTitle.Location = new System.Drawing.Point(31, 35);
			this.labelStructureTitle.Name = "labelStructureTitle";
			this.labelStructureTitle.Size = new System.Drawing.Size(426, 260);
			this.labelStructureTitle.TabIndex = 30;
			this.labelStructureTitle.Text = "Surface Microstrip 1B";
			this.labelStructureTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelPolarblurb
			// 
			this.labelPolarblurb.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.labelPolarblurb.Font = new System.Drawing.Font("Arial Rounded MT Bold", 12.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPolarblurb.ForeColor = System.Drawing.Color.Navy;
			this.labelPolarblurb.Location = new System.Drawing.Point(330, 356);
			this.labelPolarblurb.Name = "labelPolarblurb";
			this.labelPolarblurb.Size = new System.Drawing.Size(224, 88);
			this.labelPolarblurb.TabIndex = 31;
			this.labelPolarblurb.Text = "Design and Test Tools for Controlled Impedance      and Signal Integrity";
			this.labelPolarblurb.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(824, 445);
			this.Controls.Add(this.labelPolarblurb);
			this.Controls.Add(this.lblDorsaNoHelp);
			this.Controls.Add(this.grbDisplayOptions);
			this.Controls.Add(this.linkLabelwwwPolar);
			this.Controls.Add(this.grbParameters);
			this.Controls.Add(this.pictureBoxPolarLogo);
			this.Controls.Add(this.tgFieldDisplay1);
			this.Controls.Add(this.grbStructure);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.buttonRun);
			this.Controls.Add(this.labelStructureTitle);
			this.Controls.Add(this.pictureBoxBorder);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Menu = this.mainMenu1;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Resize += new System.EventHandler(this.Form1_Resize);
			this.Load += new System.EventHandler(this.Form1_Load);
			this.grbStructure.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.grbParameters.ResumeLayout(false);
			this.grbDisplayOptions.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Windows Forms needs the UI thread to be a single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new Form1());
		}

		/// <summary>
		/// Runs one calculation: check the licence date, write the input file, run the solver, read
		/// its results, then repaint.
		/// </summary>
		private void buttonRun_Click(object sender, System.EventArgs e)
		{
			// Once today is later than m_dtExpiryDate, every click stops here and nothing is
			// calculated.
			if(DateTime.Today>m_dtExpiryDate)
			{
				MessageBox.Show("License is not valid ",strEPD100,MessageBoxButtons.OK,MessageBoxIcon.Information);
				return;
			}

			try
			{
				// The display-options group is hidden, so Voltage Contours stays checked and this
				// normally draws voltage dots, overriding the designer's VLines.
				if(radioButtonERainbow.Checked)
					tgFieldDisplay1.ePotDisplay = TGFieldDisplay.eDisplayMethod.ERainbow;
				else
					tgFieldDisplay1.ePotDisplay = TGFieldDisplay.eDisplayMethod.VDots;

				if(!CreateImpFile(m_strInputFile))
				{
					labelStatus.Text = "cannot create input file";
					return;
				}

				labelStatus.Text = "calculating...";
				// The old results file is removed first so the wait in
				// ReadInteraloutFileCalcEVData can only be satisfied by a file this run's solver
				// wrote. FileInfo.Delete does not throw when the file is absent.
				FileInfo fTemp = new FileInfo(m_strResultsFile);
				fTemp.Delete();

				ExecuteProgramAS();
			
				if(!ReadInteraloutFileCalcEVData(m_strResultsFile))
				{
					labelStatus.Text = "cannot process results";		
					tgFieldDisplay1.strComment = "";
					return;
				}
				labelStatus.Text = "";

				
				tgFieldDisplay1.Invalidate();
			}
			finally
			{
				// This runs on every exit, including the early returns. It removes both files and
				// copies strComment to the title, so a parse failure still shows the structure
				// name, while a results failure shows an empty title.
				FileInfo fTemp = new FileInfo(m_strInputFile);
				FileInfo fTemp2 = new FileInfo(m_strResultsFile);
				fTemp2.Delete();
				fTemp.Delete();

				labelStructureTitle.Text = tgFieldDisplay1.strComment;
			}
		}

		/// <summary>
		/// Blocks the UI thread until the solver process exits and always returns true. The status
		/// label and the wait form are refreshed by hand because no messages are pumped while it
		/// waits.
		/// </summary>
		private bool ExecuteProgramAS()
		{
			labelStatus.Text =  "Calculating...";
			labelStatus.Refresh();

			CWaitForm cWait = new CWaitForm();
			cWait.Text = strEPD100;
			cWait.Show();
			cWait.Refresh();

			try
			{
				System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

				
				using(Process p = new Process()) 
				{
					p.EnableRaisingEvents = false; 
					p.StartInfo.FileName =  m_strCurrentDirectory + @"\ASFieldCalculation.exe";

					p.Start(); 

					// Polls HasExited in a tight loop with no sleep and no timeout, so a solver
					// that never exits keeps the form frozen.
					do
					{
					}
					while(!p.HasExited);
				}


			}
			finally
			{
				cWait.Close();
				System.Windows.Forms.Cursor.Current = Cursors.Default;
			}

			return true;

		}

		/// <summary>
		/// Polls for the results file for up to 10 seconds, then parses it into a CEVCollection and
		/// hands that to the display. It returns false on timeout or on a parse failure, leaving
		/// the display's previous data in place.
		/// </summary>
		private bool ReadInteraloutFileCalcEVData(string sFilename)
		{
			FileInfo fTemp = new FileInfo(sFilename);
			
			DateTime startTime = DateTime.Now;
			bool bExists = false;
			TimeSpan tsLoopTime;
			int nWaitms;

			do
			{
				fTemp.Refresh();
				bExists = fTemp.Exists; 

				// Find the time span for the operation.
				tsLoopTime = DateTime.Now - startTime;

				// The cast truncates, so 10000.7 ms becomes 10000; that is not over the limit, so
				// the loop makes one more pass.
				nWaitms = (int)tsLoopTime.TotalMilliseconds;

				if(nWaitms>10000)
					return false;
			}while(bExists==false);

			CEVCollection seData = new CEVCollection();
			CInteraloutFile infoutFile = new CInteraloutFile();
			if(!infoutFile.ReadForEVData(sFilename,ref seData))
				return false;
			// m_EVData must be assigned before TGFieldDisplay_PreCalcPoints, which works from the
			// data just loaded.
			tgFieldDisplay1.m_EVData = seData;

			tgFieldDisplay1.TGFieldDisplay_PreCalcPoints();
			return true;
		}

		/// <summary>
		/// Builds the solver input from the radio buttons and text boxes, then copies the resulting
		/// geometry into the display, then writes the file. It returns false on the first field
		/// that fails to parse.
		/// </summary>
		private bool CreateImpFile(string sFilename)
		{
	
			CBEMImpDatain cBEMImpDatain = new CBEMImpDatain();
			
			cBEMImpDatain.BEMCalcData.InitBEMCalcData();
			cBEMImpDatain.BEMCalcData.nTRConfig = GetConfigFromRadioButtons();
			if(cBEMImpDatain.BEMCalcData.nTRConfig==CBEMCalcData.nSURFACEMICROSTRIP1B)
				tgFieldDisplay1.strComment = strSURFACEMICROSTRIP1B;
			else
				tgFieldDisplay1.strComment = strDIFFEDGECOUPLEDSURFACEMICROSTRIP1B;

			// nMode is 1 for odd mode, 2 for even mode, and 0 whenever bDifferential is false.
			if(cBEMImpDatain.BEMCalcData.bDifferential)
			{
				cBEMImpDatain.BEMCalcData.nMode = (radioButtonOdd.Checked?1:2);
			}
			else
			{
				cBEMImpDatain.BEMCalcData.nMode = 0;
			}

			// double.TryParse uses the current culture; empty or non-numeric text writes no file.
			if(!double.TryParse(textBoxW1.Text,out cBEMImpDatain.BEMCalcData.dTRWidthL)
				|| !double.TryParse(textBoxW2.Text,out cBEMImpDatain.BEMCalcData.dTRWidthU)
				|| !double.TryParse(textBoxT1.Text,out cBEMImpDatain.BEMCalcData.dTRThickness)
				|| !double.TryParse(textBoxS1.Text,out cBEMImpDatain.BEMCalcData.dTRSeparation))
				return false;

			// Only one substrate is described, held in element 0 of both arrays.
			cBEMImpDatain.BEMCalcData.nSubstrates = 1;
			if(!double.TryParse(textBoxEr1.Text,out cBEMImpDatain.BEMCalcData.SubstrateErArr[0])
				|| !double.TryParse(textBoxH1.Text,out cBEMImpDatain.BEMCalcData.SubstrateThArr[0]))
				return false;

			// Called after the substrate arrays are filled and before the geometry fields below
			// are read back from cBEMImpDatain.
			cBEMImpDatain.RedistributeSubsDataIntoAB();

			// Copy data to and from cBEMImpDatain object into graphic
			tgFieldDisplay1.fTrace1Width1 = cBEMImpDatain.fTr1WL;
			tgFieldDisplay1.fTrace1Width2 = cBEMImpDatain.fTr1WU;

			tgFieldDisplay1.fTrace2Width1 = cBEMImpDatain.fTr2WL;
			tgFieldDisplay1.fTrace2Width2 = cBEMImpDatain.fTr2WU;

			tgFieldDisplay1.fTraceSeparation = cBEMImpDatain.fSeparation;
			// Unlike the other fields, trace height comes straight from the parsed thickness, cast
			// to float.
			tgFieldDisplay1.fTraceHt = (float) cBEMImpDatain.BEMCalcData.dTRThickness;

			tgFieldDisplay1.fPlaneA1 = cBEMImpDatain.fPlaneA1;
			tgFieldDisplay1.fPlaneB1 = cBEMImpDatain.fPlaneB1;
	
	
			tgFieldDisplay1.fSubstrateA1 = cBEMImpDatain.fSubA1;
			tgFieldDisplay1.fSubstrateA2 = cBEMImpDatain.fSubA2;
	
			tgFieldDisplay1.fSubstrateB1 = cBEMImpDatain.fSubB1;
			tgFieldDisplay1.fSubstrateB2 = cBEMImpDatain.fSubB2;

			// Uses the display's own maximum view width, the same value Form1_Load sets.
			tgFieldDisplay1.fWidthOfInfinitePlane = tgFieldDisplay1.fMaxWidthOfView;
	
			// The file is written last, so the display geometry has already changed even when
			// writing fails.
			return cBEMImpDatain.CreateBEMImpDatain(sFilename);
		}

		/// <summary>
		/// Busy-waits on the system clock; dividing ticks (100 ns each) by 10000 gives
		/// milliseconds, so 25,000,000 ticks is 2500 ms.
		/// </summary>
		private void Delay(int nDelayms)
		{
			int nWaitms = 0;

			DateTime startTime = DateTime.Now;

			// Find the time span for the operation.
			do
			{
				TimeSpan tsLoopTime = DateTime.Now - startTime;
				long lTicks = tsLoopTime.Ticks;
				lTicks = lTicks/10000;

				nWaitms = (int)lTicks;
			}while(nWaitms<nDelayms);
		}

		private int GetConfigFromRadioButtons()
		{
			if(rbDiffSurfaceMicrostrip.Checked)
				return CBEMCalcData.nDIFFEDGECOUPLEDSURFACEMICROSTRIP1B;
			else
				return CBEMCalcData.nSURFACEMICROSTRIP1B;
		}

		/// <summary>
		/// CheckedChanged is also raised when a button is unchecked, so each structure handler runs
		/// on either transition.
		/// </summary>
		private void rbDiffSurfaceMicrostrip_CheckedChanged(object sender, System.EventArgs e)
		{
			ShowDifferentialOptions(true);
			textBox_TextChanged(sender,e);
		}

		private void rbSurfaceMicrostrip_CheckedChanged(object sender, System.EventArgs e)
		{
			ShowDifferentialOptions(false);
			textBox_TextChanged(sender,e);
		}

		/// <summary>
		/// Also checks odd mode on every call, so switching structure always resets the mode to
		/// odd.
		/// </summary>
		private void ShowDifferentialOptions(bool bShow)
		{
			labelS1.Visible = bShow;
			textBoxS1.Visible = bShow;
			radioButtonOdd.Visible = bShow;
			radioButtonOdd.Checked = true;
			radioButtonEven.Visible = bShow;
		}

		private void menuHelpAbout_Click(object sender, System.EventArgs e)
		{
			// Writes the expiry date to the trace listeners only; nothing is shown to the user
			// here.
			Trace.WriteLine("Expiry Date " + m_dtExpiryDate.ToString("dd MMMM yyyy"));
			CAboutForm cAboutForm1 = new CAboutForm();
			if(m_dtExpiryDate>DateTime.Today)
			{
				// An expiry ten days after today gives 10; an expiry of today or earlier gives 0.
				TimeSpan tsDays = new TimeSpan((m_dtExpiryDate-DateTime.Today).Ticks);
				cAboutForm1.nLicenseDaysRemaining = tsDays.Days;
			}
			else
			{
				cAboutForm1.nLicenseDaysRemaining = 0;
			}

			cAboutForm1.strLicenseEndDate = m_dtExpiryDate.ToString("dd MMMM yyyy");
			cAboutForm1.m_strLicenseeName = "Evaluation Demo";
			cAboutForm1.strProgramDescription = strPROGRAMDESCRIPTION;
			cAboutForm1.strProgramName = strEPD100;

			cAboutForm1.ShowNameAndVersionOfObject1(this.tgFieldDisplay1);
			cAboutForm1.ShowNameAndVersionOfObject2(cAboutForm1);
			cAboutForm1.ShowDialog(this);
			cAboutForm1.Dispose();
		}

		private void linkLabelwwwPolar_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Starts the IExplore executable with the site address as its argument.
			System.Diagnostics.Process.Start("IExplore", " http://www.contosodesign.example");
		
		}

		private void menuHelpLicense_Click(object sender, System.EventArgs e)
		{
			using(CLicenceAgreementForm cLicenceAgreementForm = new CLicenceAgreementForm(strEPD100))
				cLicenceAgreementForm.ShowLicenceAgreementForm();
		}

		/// <summary>
		/// Shared by the parameter boxes and the mode and display radio buttons; it only prompts
		/// the user and does not recalculate.
		/// </summary>
		private void textBox_TextChanged(object sender, System.EventArgs e)
		{
			labelStatus.Text = "Press Calculate to see result";

		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			
			this.Text = strPROGRAMDESCRIPTION + " - " + strEPD100;

			// The limits are set before the scaling values so those values fall inside the 1 to 4
			// range.
			tgFieldDisplay1.fMaxHorizScaling = 4;
			tgFieldDisplay1.fMinHorizScaling = 1;

			tgFieldDisplay1.fMaxVerticalScaling = 4;
			tgFieldDisplay1.fMinVerticalScaling = 1;

			// The designer's scaling of 2 was clamped to 0 before these limits existed.
			tgFieldDisplay1.fHorizScaling = 2;
			tgFieldDisplay1.fVerticalScaling = 2;

			tgFieldDisplay1.fWidthOfInfinitePlane = tgFieldDisplay1.fMaxWidthOfView;

			tgFieldDisplay1.strComment = "Contoso Design Ltd";

			// ToString uses the current culture, matching the culture double.TryParse uses in
			// CreateImpFile.
			textBoxW1.Text = dTRACKWIDTHW1.ToString();
			textBoxW2.Text = dTRACKWIDTHW2.ToString();
			textBoxT1.Text = dTRACKTHICKNESS.ToString();
			textBoxS1.Text = dTRACKSEPARATION.ToString();
			textBoxH1.Text = dDIELECTRICHT1.ToString();
			textBoxEr1.Text = dDIELECTRICER1.ToString();

			// Changing this button from unchecked to checked raises its handler, which hides the
			// separation and mode controls at startup.
			rbSurfaceMicrostrip.Checked = true;

		}

		/// <summary>
		/// Fits the border to the space left of the structure group and above the blurb, then nests
		/// the title and display inside it with a 28 px indent. With the designer layout, the
		/// border is 567 - 16 = 551 wide and the title is 551 - 56 = 495 wide.
		/// </summary>
		private void Form1_Resize(object sender, System.EventArgs e)
		{
			pictureBoxBorder.Width = grbStructure.Left - pictureBoxBorder.Left*2;
			pictureBoxBorder.Height = labelPolarblurb.Top - pictureBoxBorder.Top;

			int nIndent = 28;

			labelStructureTitle.Left = pictureBoxBorder.Left + nIndent;
			labelStructureTitle.Width = pictureBoxBorder.Width - nIndent*2;
			labelStructureTitle.Top = pictureBoxBorder.Top + nIndent;
			labelStructureTitle.Height = pictureBoxBorder.Height - nIndent*2;


			tgFieldDisplay1.Left = labelStructureTitle.Left+1;
			tgFieldDisplay1.Width = labelStructureTitle.Width-2;
			tgFieldDisplay1.Top = labelStructureTitle.Top +34;
			tgFieldDisplay1.Height = labelStructureTitle.Height-36;

			lblDorsaNoHelp.Left = tgFieldDisplay1.Left;
			// Top is measured from the border's height, not its bottom, so with the border at Top
			// 8 the label sits 22 px above the border's lower edge.
			lblDorsaNoHelp.Top = pictureBoxBorder.Height - nIndent/2;

			linkLabelwwwPolar.Left =  tgFieldDisplay1.Left + tgFieldDisplay1.Width - linkLabelwwwPolar.Width;
			linkLabelwwwPolar.Top = pictureBoxBorder.Height - nIndent/2;
		}
	}
}
