/*
 * Plots the values in sch.lstdothi as a red line graph, averaging each block of five consecutive
 * values into one point. The graph is scaled so that the groups span the form's width. Painting
 * does nothing until a caller sets sch, and the Refresh button redraws from the current list.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MSRCPSP
{
    public class frmVeDothi : System.Windows.Forms.Form
    {
        public Schedule sch;
        private System.Windows.Forms.Button cmdVelai;
        private System.Windows.Forms.Label lbmp;
        private System.ComponentModel.IContainer components = null;

        public frmVeDothi()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // Get device context.
            VeBieudo(e.Graphics);

        }

        private void VeBieudo(System.Drawing.Graphics g)
        {
            // lstdothi must be non-empty for Max and the first element to work.
            if (sch == null) return;
            int x, y;
            int ymax = sch.lstdothi.Max() + 50;
            // t is the number of whole groups of five; with 100 values t is 20, and at a width of
            // 1018 each group advances x by 1008 / 20 = 50 px.
            int t = sch.lstdothi.Count / 5;
            int width = this.Width - 50; // Width of client area.
            int height = this.Height - 70; // Height of client area.
            int bm = height;
            int bkc = 5;
            // When the largest value plus 50 exceeds the drawable height, every value is halved so
            // the line fits.
            int MpH = (ymax > bm) ? 2 : 1;
            int Sx = 10;
            int SY = 10;

            g.DrawLine(new Pen(Color.Red), new Point(Sx, bm), new Point(Sx, SY));
            g.DrawLine(new Pen(Color.Red), new Point(Sx, bm), new Point(width, bm));
            // The line starts at the first value on the y-axis, and sum starts with element 0, so
            // the first group covers elements 0 to 4.
            int sum = sch.lstdothi[0]; int x1 = Sx;
            int y1 = bm - sch.lstdothi[0] / MpH;
            for (int II = 1; II < sch.lstdothi.Count; II++)
            {
                if (II % bkc == 0)
                {
                    // At each multiple of five, sum holds the previous five values; for example,
                    // 10, 20, 30, 40 and 50 average to 30. That point is plotted, and then the
                    // current value starts the next group, so values after the last full group are
                    // not drawn.
                    sum /= bkc;
                    x = Sx + (II / bkc) * (width - Sx) / t;
                    y = bm - sum / MpH;
                    g.DrawLine(new Pen(Color.Red), new Point(x1, y1), new Point(x, y));
                    x1 = x;
                    y1 = y;
                    sum = 0;

                }
                sum = sum + sch.lstdothi[II];

            }
        }
        private void frmVeDothi_Load(object sender, System.EventArgs e)
        {

        }
        #region "Du lieu"



        #endregion
        private void cmdVelai_Click(object sender, System.EventArgs e)
        {
            this.Refresh();
        }
        private void cmdMove_Click(object sender, System.EventArgs e)
        {
        }
        private void cmdrotate_Click(object sender, System.EventArgs e)
        {
        }
        private void cmduutien_Click(object sender, System.EventArgs e)
        {
        }
        private void cmdmoveright_Click(object sender, System.EventArgs e)
        {
        }
        private void cmdMoveLeft_Click(object sender, System.EventArgs e)
        {
        }
        private void cmdWrite_Click(object sender, System.EventArgs e)
        {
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
            this.cmdVelai = new System.Windows.Forms.Button();
            this.lbmp = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmdVelai
            // 
            this.cmdVelai.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdVelai.Location = new System.Drawing.Point(941, 2);
            this.cmdVelai.Name = "cmdVelai";
            this.cmdVelai.Size = new System.Drawing.Size(56, 23);
            this.cmdVelai.TabIndex = 0;
            this.cmdVelai.Text = "Refresh";
            this.cmdVelai.UseVisualStyleBackColor = true;
            this.cmdVelai.Click += new System.EventHandler(this.cmdVelai_Click);
            // 
            // lbmp
            // 
            this.lbmp.AutoSize = true;
            this.lbmp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbmp.ForeColor = System.Drawing.Color.Red;
            this.lbmp.Location = new System.Drawing.Point(818, 5);
            this.lbmp.Name = "lbmp";
            this.lbmp.Size = new System.Drawing.Size(34, 20);
            this.lbmp.TabIndex = 2;
            this.lbmp.Text = "MP";
            // 
            // frmVeDothi
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(1068, 465);
            this.Controls.Add(this.lbmp);
            this.Controls.Add(this.cmdVelai);
            this.Name = "frmVeDothi";
            this.Text = "GRAPH";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmVeDothi_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
