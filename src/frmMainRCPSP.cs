/*
 * The main window loads an instance file into MSRCPSPIO, runs one of three schedulers on a fresh
 * Schedule built from it, and writes the results to the output box. data is replaced only after a
 * read that reports success and has been validated. sch holds the most recent run. schDothi holds
 * the most recent run that recorded lstdothi and feeds the Graph window. Loading clears both. The
 * Check window receives the last run's schedule, or an unrun one when nothing has run yet.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace MSRCPSP
{
    public class frmMainRCPSP : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until a load succeeds; the run and Check buttons refuse to act without it.
        /// </summary>
        MSRCPSPIO data;
        Schedule sch;
        /// <summary>
        /// Last run whose lstdothi was non-null; the Graph button shows only this one.
        /// </summary>
        Schedule schDothi;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtFile;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.Button cmdLoad;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPopSize;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSothehe;
        private System.Windows.Forms.CheckBox chkTienXuly;
        private System.Windows.Forms.Button cmdCSM;
        private System.Windows.Forms.Button cmdCSMCaiTien;
        private System.Windows.Forms.Button cmdGA;
        private System.Windows.Forms.Button cmdPopulation;
        private System.Windows.Forms.Button cmdGraph;
        private System.Windows.Forms.Button cmdCheck;
        private System.Windows.Forms.RichTextBox rtbOutput;
        private System.ComponentModel.IContainer components = null;

        public frmMainRCPSP()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        public void writeOutput(string s, bool bClear, bool bNewLine)
        {
            if (bClear) rtbOutput.Clear();
            rtbOutput.AppendText(bNewLine ? s + "\n" : s);
        }

        /// <summary>
        /// Each run starts from a new Schedule, so nothing carries over from an earlier run.
        /// Generations and population size are read with int.Parse, which throws on non-numeric
        /// text. fmain and sothehe are set before the population is created and the algorithm runs.
        /// Output order is the name header, whatever the run writes, the best makespan, the
        /// makespan changes, then the schedule.
        /// </summary>
        private void RunAlgorithm(string sName, Action<Schedule> algorithm)
        {
            if (data == null) { writeOutput("Load an instance first", false, true); return; }
            sch = new Schedule(data);
            sch.fmain = this;
            sch.sothehe = int.Parse(txtSothehe.Text);
            writeOutput("\n" + sName + ":", false, false);
            sch.RandomInitPopulation(int.Parse(txtPopSize.Text), chkTienXuly.Checked);
            algorithm(sch);
            // A run without convergence data leaves the earlier graph source in place.
            if (sch.lstdothi != null) schDothi = sch;
            writeOutput("\nBest makespan: " + sch.makespan, false, true);
            writeOutput("Makespan change: " + sch.sMakespanChange, false, true);
            writeOutput(sch.sScheduleResourceTasks, false, true);
        }

        private void cmdBrowse_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "iMOPSE (*.def)|*.def";
            if (dlg.ShowDialog() == DialogResult.OK) txtFile.Text = dlg.FileName;
        }
        private void cmdLoad_Click(object sender, System.EventArgs e)
        {
            string msg = "";
            MSRCPSPIO io = new MSRCPSPIO();
            io.readDefinition(txtFile.Text, ref msg);
            // The reader signals success by leaving "100" in msg. Any other text is shown as the
            // error, and the previously loaded instance stays in data.
            if (msg != "100")
            {
                writeOutput(msg, true, true);
                return;
            }
            io.validateData();
            data = io;
            // Schedules built from the previous instance are dropped so Population, Graph and
            // Check cannot use them with the new data.
            sch = schDothi = null;
            writeOutput("Tasks: " + data.tasks.Count + "\tResources: " + data.resources.Count, true, true);
        }
        private void cmdCSM_Click(object sender, System.EventArgs e)
        {
            RunAlgorithm("CSM", s => s.CSM());
        }
        private void cmdCSMCaiTien_Click(object sender, System.EventArgs e)
        {
            RunAlgorithm("CSM cải tiến", s => s.Dynamic_CSM_CaiTien());
        }
        private void cmdGA_Click(object sender, System.EventArgs e)
        {
            RunAlgorithm("GA", s => s.Dynamic_GA());
        }
        private void cmdPopulation_Click(object sender, System.EventArgs e)
        {
            // Appends the last run's individuals and fitness values; a trailing empty line
            // separates repeated presses.
            if (sch == null) { writeOutput("Run an algorithm first", false, true); return; }
            sch.PrintPopulation();
            sch.PrintFitness();
            writeOutput("", false, true);
        }
        private void cmdGraph_Click(object sender, System.EventArgs e)
        {
            if (schDothi == null) { writeOutput("Run CSM first", false, true); return; }
            frmVeDothi f = new frmVeDothi();
            f.sch = schDothi;
            f.Show();
        }
        private void cmdCheck_Click(object sender, System.EventArgs e)
        {
            if (data == null) { writeOutput("Load an instance first", false, true); return; }
            frmCheck1Cathe f = new frmCheck1Cathe();
            // After a run, the Check window shares the very Schedule object, so its changes are
            // what Population later prints; before any run it gets a fresh, unrun schedule. fmain1
            // gives the schedule a reference back to the new window.
            f.sch = sch ?? new Schedule(data);
            f.sch.fmain1 = f;
            f.Show();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.cmdLoad = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPopSize = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSothehe = new System.Windows.Forms.TextBox();
            this.chkTienXuly = new System.Windows.Forms.CheckBox();
            this.cmdCSM = new System.Windows.Forms.Button();
            this.cmdCSMCaiTien = new System.Windows.Forms.Button();
            this.cmdGA = new System.Windows.Forms.Button();
            this.cmdPopulation = new System.Windows.Forms.Button();
            this.cmdGraph = new System.Windows.Forms.Button();
            this.cmdCheck = new System.Windows.Forms.Button();
            this.rtbOutput = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(26, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "File:";
            // 
            // txtFile
            // 
            this.txtFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtFile.Location = new System.Drawing.Point(44, 6);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(720, 20);
            this.txtFile.TabIndex = 1;
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdBrowse.Location = new System.Drawing.Point(770, 4);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(30, 23);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.Text = "...";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // cmdLoad
            // 
            this.cmdLoad.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdLoad.Location = new System.Drawing.Point(806, 4);
            this.cmdLoad.Name = "cmdLoad";
            this.cmdLoad.Size = new System.Drawing.Size(66, 23);
            this.cmdLoad.TabIndex = 3;
            this.cmdLoad.Text = "Load";
            this.cmdLoad.UseVisualStyleBackColor = true;
            this.cmdLoad.Click += new System.EventHandler(this.cmdLoad_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Population:";
            // 
            // txtPopSize
            // 
            this.txtPopSize.Location = new System.Drawing.Point(78, 35);
            this.txtPopSize.Name = "txtPopSize";
            this.txtPopSize.Size = new System.Drawing.Size(41, 20);
            this.txtPopSize.TabIndex = 5;
            this.txtPopSize.Text = "20";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(125, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Generations:";
            // 
            // txtSothehe
            // 
            this.txtSothehe.Location = new System.Drawing.Point(195, 35);
            this.txtSothehe.Name = "txtSothehe";
            this.txtSothehe.Size = new System.Drawing.Size(41, 20);
            this.txtSothehe.TabIndex = 7;
            this.txtSothehe.Text = "100";
            // 
            // chkTienXuly
            // 
            this.chkTienXuly.AutoSize = true;
            this.chkTienXuly.Location = new System.Drawing.Point(250, 37);
            this.chkTienXuly.Name = "chkTienXuly";
            this.chkTienXuly.Size = new System.Drawing.Size(96, 17);
            this.chkTienXuly.TabIndex = 8;
            this.chkTienXuly.Text = "Pre-processing";
            this.chkTienXuly.UseVisualStyleBackColor = true;
            // 
            // cmdCSM
            // 
            this.cmdCSM.Location = new System.Drawing.Point(360, 33);
            this.cmdCSM.Name = "cmdCSM";
            this.cmdCSM.Size = new System.Drawing.Size(53, 23);
            this.cmdCSM.TabIndex = 9;
            this.cmdCSM.Text = "CSM";
            this.cmdCSM.UseVisualStyleBackColor = true;
            this.cmdCSM.Click += new System.EventHandler(this.cmdCSM_Click);
            // 
            // cmdCSMCaiTien
            // 
            this.cmdCSMCaiTien.Location = new System.Drawing.Point(419, 33);
            this.cmdCSMCaiTien.Name = "cmdCSMCaiTien";
            this.cmdCSMCaiTien.Size = new System.Drawing.Size(90, 23);
            this.cmdCSMCaiTien.TabIndex = 10;
            this.cmdCSMCaiTien.Text = "CSM cải tiến";
            this.cmdCSMCaiTien.UseVisualStyleBackColor = true;
            this.cmdCSMCaiTien.Click += new System.EventHandler(this.cmdCSMCaiTien_Click);
            // 
            // cmdGA
            // 
            this.cmdGA.Location = new System.Drawing.Point(515, 33);
            this.cmdGA.Name = "cmdGA";
            this.cmdGA.Size = new System.Drawing.Size(53, 23);
            this.cmdGA.TabIndex = 11;
            this.cmdGA.Text = "GA";
            this.cmdGA.UseVisualStyleBackColor = true;
            this.cmdGA.Click += new System.EventHandler(this.cmdGA_Click);
            // 
            // cmdPopulation
            // 
            this.cmdPopulation.Location = new System.Drawing.Point(574, 33);
            this.cmdPopulation.Name = "cmdPopulation";
            this.cmdPopulation.Size = new System.Drawing.Size(70, 23);
            this.cmdPopulation.TabIndex = 12;
            this.cmdPopulation.Text = "Population";
            this.cmdPopulation.UseVisualStyleBackColor = true;
            this.cmdPopulation.Click += new System.EventHandler(this.cmdPopulation_Click);
            // 
            // cmdGraph
            // 
            this.cmdGraph.Location = new System.Drawing.Point(650, 33);
            this.cmdGraph.Name = "cmdGraph";
            this.cmdGraph.Size = new System.Drawing.Size(53, 23);
            this.cmdGraph.TabIndex = 13;
            this.cmdGraph.Text = "Graph";
            this.cmdGraph.UseVisualStyleBackColor = true;
            this.cmdGraph.Click += new System.EventHandler(this.cmdGraph_Click);
            // 
            // cmdCheck
            // 
            this.cmdCheck.Location = new System.Drawing.Point(709, 33);
            this.cmdCheck.Name = "cmdCheck";
            this.cmdCheck.Size = new System.Drawing.Size(53, 23);
            this.cmdCheck.TabIndex = 14;
            this.cmdCheck.Text = "Check";
            this.cmdCheck.UseVisualStyleBackColor = true;
            this.cmdCheck.Click += new System.EventHandler(this.cmdCheck_Click);
            // 
            // rtbOutput
            // 
            this.rtbOutput.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rtbOutput.Location = new System.Drawing.Point(12, 62);
            this.rtbOutput.Name = "rtbOutput";
            this.rtbOutput.Size = new System.Drawing.Size(860, 487);
            this.rtbOutput.TabIndex = 15;
            this.rtbOutput.Text = "";
            // 
            // frmMainRCPSP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.rtbOutput);
            this.Controls.Add(this.cmdCheck);
            this.Controls.Add(this.cmdGraph);
            this.Controls.Add(this.cmdPopulation);
            this.Controls.Add(this.cmdGA);
            this.Controls.Add(this.cmdCSMCaiTien);
            this.Controls.Add(this.cmdCSM);
            this.Controls.Add(this.chkTienXuly);
            this.Controls.Add(this.txtSothehe);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPopSize);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cmdLoad);
            this.Controls.Add(this.cmdBrowse);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.label1);
            this.Name = "frmMainRCPSP";
            this.Text = "MSRCPSP";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
