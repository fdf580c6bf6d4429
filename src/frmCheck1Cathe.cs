/*
 * A window that runs one individual, typed as integers, through a shared Schedule and shows its
 * makespan and per-resource task lists. Check parses the box and calls Check1Cathe. The Ưu tiên
 * and Chart buttons first re-run Check when the box no longer matches the last checked text. The
 * chart window gets this form and the schedule, and it can push a changed schedule back through
 * WriteOutFromVe. sch must be assigned before the form loads, because Load reads its
 * makespanSolution.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace MSRCPSP
{
    public class frmCheck1Cathe : System.Windows.Forms.Form
    {
        public MSRCPSP.Schedule sch;
        /// <summary>
        /// Text of the box when it was last scheduled; it stays null until Check runs or
        /// WriteOutFromVe sets it.
        /// </summary>
        private string sChecked;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtCathe;
        private System.Windows.Forms.Button cmdCheck;
        private System.Windows.Forms.Button cmdDefault;
        private System.Windows.Forms.Button cmduutien;
        private System.Windows.Forms.Button cmdVe;
        private System.Windows.Forms.RichTextBox rtbOutput;
        private System.ComponentModel.IContainer components = null;

        public frmCheck1Cathe()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        private void WriteMakespan()
        {
            // The resource index is printed right after "R:", and the schedule text follows with
            // no separator, as in "Makespan: 12 - R:2".
            rtbOutput.AppendText("\nMakespan: " + sch.makespan + " - R:" + sch.makespanResourceIndex + sch.sScheduleResourceTasks + "\n");
        }
        public void WriteOutFromVe(Schedule sch)
        {
            this.sch = sch;
            // Setting sChecked to the same text means the next Ưu tiên or Chart press does not
            // re-check what the chart just produced.
            txtCathe.Text = sChecked = string.Join(" ", sch.makespanSolution);
            rtbOutput.Clear();
            WriteMakespan();
        }
        private void frmCheck1Cathe_Load(object sender, System.EventArgs e)
        {
            txtCathe.Text = string.Join(" ", sch.makespanSolution);
        }
        private void cmdCheck_Click(object sender, System.EventArgs e)
        {
            List<int> cathe = new List<int>();
            // Splitting on spaces, tabs and line breaks with empty entries removed lets the
            // multiline box hold any spacing; a token that is not an integer makes int.Parse throw
            // before anything is scheduled.
            foreach (string s in txtCathe.Text.Split(new char[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                cathe.Add(int.Parse(s));
            sch.Check1Cathe(cathe);
            sChecked = txtCathe.Text;
            rtbOutput.Clear();
            WriteMakespan();
            rtbOutput.AppendText("\nKhoảng trống:" + sch.CheckResourceHaveEmpty() + "\n");
        }
        private void cmdDefault_Click(object sender, System.EventArgs e)
        {
            sch.checkMp();
            rtbOutput.Clear();
            rtbOutput.AppendText(sch.sScheduleResourceTasks + "\n");
        }
        private void cmduutien_Click(object sender, System.EventArgs e)
        {
            // After Load, sChecked is still null, so the first press always runs Check. The
            // makespan line is then appended without clearing the output, so the schedule appears
            // twice.
            if (txtCathe.Text != sChecked) cmdCheck_Click(sender, e);
            sch.New_XulyUutien();
            WriteMakespan();
        }
        private void cmdVe_Click(object sender, System.EventArgs e)
        {
            // The chart is opened on the schedule of the text currently in the box.
            if (txtCathe.Text != sChecked) cmdCheck_Click(sender, e);
            frmVe f = new frmVe();
            f.sch = sch;
            f.f1 = this;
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
            this.txtCathe = new System.Windows.Forms.TextBox();
            this.cmdCheck = new System.Windows.Forms.Button();
            this.cmdDefault = new System.Windows.Forms.Button();
            this.cmduutien = new System.Windows.Forms.Button();
            this.cmdVe = new System.Windows.Forms.Button();
            this.rtbOutput = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Cá thể:";
            // 
            // txtCathe
            // 
            this.txtCathe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtCathe.Location = new System.Drawing.Point(56, 6);
            this.txtCathe.Multiline = true;
            this.txtCathe.Name = "txtCathe";
            this.txtCathe.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtCathe.Size = new System.Drawing.Size(816, 46);
            this.txtCathe.TabIndex = 1;
            // 
            // cmdCheck
            // 
            this.cmdCheck.Location = new System.Drawing.Point(56, 58);
            this.cmdCheck.Name = "cmdCheck";
            this.cmdCheck.Size = new System.Drawing.Size(56, 23);
            this.cmdCheck.TabIndex = 2;
            this.cmdCheck.Text = "Check";
            this.cmdCheck.UseVisualStyleBackColor = true;
            this.cmdCheck.Click += new System.EventHandler(this.cmdCheck_Click);
            // 
            // cmdDefault
            // 
            this.cmdDefault.Location = new System.Drawing.Point(118, 58);
            this.cmdDefault.Name = "cmdDefault";
            this.cmdDefault.Size = new System.Drawing.Size(56, 23);
            this.cmdDefault.TabIndex = 3;
            this.cmdDefault.Text = "Default";
            this.cmdDefault.UseVisualStyleBackColor = true;
            this.cmdDefault.Click += new System.EventHandler(this.cmdDefault_Click);
            // 
            // cmduutien
            // 
            this.cmduutien.Location = new System.Drawing.Point(180, 58);
            this.cmduutien.Name = "cmduutien";
            this.cmduutien.Size = new System.Drawing.Size(56, 23);
            this.cmduutien.TabIndex = 4;
            this.cmduutien.Text = "Ưu tiên";
            this.cmduutien.UseVisualStyleBackColor = true;
            this.cmduutien.Click += new System.EventHandler(this.cmduutien_Click);
            // 
            // cmdVe
            // 
            this.cmdVe.Location = new System.Drawing.Point(242, 58);
            this.cmdVe.Name = "cmdVe";
            this.cmdVe.Size = new System.Drawing.Size(56, 23);
            this.cmdVe.TabIndex = 5;
            this.cmdVe.Text = "Chart";
            this.cmdVe.UseVisualStyleBackColor = true;
            this.cmdVe.Click += new System.EventHandler(this.cmdVe_Click);
            // 
            // rtbOutput
            // 
            this.rtbOutput.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.rtbOutput.Location = new System.Drawing.Point(12, 87);
            this.rtbOutput.Name = "rtbOutput";
            this.rtbOutput.Size = new System.Drawing.Size(860, 462);
            this.rtbOutput.TabIndex = 6;
            this.rtbOutput.Text = "";
            // 
            // frmCheck1Cathe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.rtbOutput);
            this.Controls.Add(this.cmdVe);
            this.Controls.Add(this.cmduutien);
            this.Controls.Add(this.cmdDefault);
            this.Controls.Add(this.cmdCheck);
            this.Controls.Add(this.txtCathe);
            this.Controls.Add(this.label1);
            this.Name = "frmCheck1Cathe";
            this.Text = "Check 1 cá thể";
            this.Load += new System.EventHandler(this.frmCheck1Cathe_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
