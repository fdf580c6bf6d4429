/*
 * Draws a schedule as a Gantt-style chart: one row per resource, with each task box placed at its
 * start time and scaled so the makespan fills the form's width. The toolbar buttons call Schedule
 * methods that rearrange tasks, then repaint, and Write Out hands the schedule to the
 * frmCheck1Cathe form. Callers set sch, and f1 for Write Out, before showing the form; while sch
 * is null, painting draws nothing. The R-IDX box chooses the resource passed to rotate and move,
 * and the number typed there is 1-based.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace MSRCPSP
{
    public class frmVe : System.Windows.Forms.Form
    {
        /// <summary>
        /// This schedule is both drawn and changed by the buttons; painting reads makespan, rcount,
        /// svector_last (task indexes for each resource row) and data.tasks.
        /// </summary>
        public MSRCPSP.Schedule sch;
        public frmCheck1Cathe f1;
        private System.Windows.Forms.Button cmdVelai;
        private System.Windows.Forms.Button cmdMove;
        private System.Windows.Forms.Button cmdrotate;
        private System.Windows.Forms.Label lbmp;
        private System.Windows.Forms.Button cmduutien;
        private System.Windows.Forms.Button cmdmoveright;
        private System.Windows.Forms.TextBox txtridx;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button cmdMoveLeft;
        private System.Windows.Forms.Button cmdWrite;
        private System.ComponentModel.IContainer components = null;

        public frmVe()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        /// <summary>
        /// Every Refresh after a button action redraws the whole chart from the current state of
        /// sch.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);
            // Get device context.
            VeBieudo(e.Graphics);

        }

        /// <summary>
        /// The time axis starts at x = 70 and ends at the form width minus 50; hs is pixels per
        /// time unit. For example, a width of 1068 and a makespan of 400 give (1018 - 70) / 400 =
        /// 2.
        /// </summary>
        private void VeBieudo(System.Drawing.Graphics g)
        {
            if (sch == null) return;
            int x = 0, y;
            int x1, x2, y1;
            int st, et = 0, dt = 0;
            System.Drawing.Pen pRed = new System.Drawing.Pen(System.Drawing.Color.Red);
            System.Drawing.Pen pGreen = new System.Drawing.Pen(System.Drawing.Color.Green);
            System.Drawing.Pen pBlack = new System.Drawing.Pen(System.Drawing.Color.Black, 2f);

            System.Drawing.Font myFont = new System.Drawing.Font("Arial", 10);
            System.Drawing.SolidBrush mySolidBrushb = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.DisplayFormatControl;
            int width = this.Width - 50; // Width of client area.
            int height = this.Height - 70; // Height of client area.

            int lm = 20;
            int bm = height;
            int rm = lm + 50;
            int rmr = width;
            // makespan and rcount must be positive here, since both are integer divisors.
            int hs = (rmr - rm) / sch.makespan;
            // hs has a floor of 2, so a very long makespan can draw past the right edge.
            if (hs < 2) hs = 2;
            int h = (bm) / (sch.rcount);
            g.DrawLine(new Pen(Color.Red), new Point(rm, bm - 0), new Point(rm, 20));
            g.DrawLine(new Pen(Color.Gray), new Point(rmr, bm), new Point(rmr, 20));
            for (int j1 = 1; j1 < sch.makespan; j1++)
            {
                // A light gridline and a time label are drawn every 50 time units, with the labels
                // placed below the last row.
                if ((j1 % 50 == 0))
                {
                    x1 = rm + (j1) * hs;
                    g.DrawLine(new Pen(Color.LightGray), new Point(x1, bm - 0), new Point(x1, 20));
                    x1 = x1 - 10; y = 30 + h * sch.rcount;
                    g.DrawString(j1.ToString(), myFont, mySolidBrushb, x1, y - 10, sf);
                }
            }
            for (int IJ = 0; IJ < sch.rcount; IJ++)
            {
                // Row IJ spans y from 30 + h*IJ to 30 + h*(IJ+1); the label and boxes sit at its
                // midpoint.
                y = 30 + h * (IJ + 1);
                x1 = lm;
                x2 = width;

                g.DrawLine(new Pen(Color.LightGray), new Point(x1, y), new Point(x2, y));
                y = y - (h) / 2;
                // Shows the 1-based resource number and how many tasks that row holds.
                g.DrawString("R" + (IJ + 1).ToString() + ":" + sch.svector_last[IJ].Count.ToString(), myFont, mySolidBrushb, x1, y, sf);
                for (int IJI = 0; IJI < sch.svector_last[IJ].Count; IJI++)
                {
                    int t = sch.svector_last[IJ][IJI];
                    st = sch.data.tasks[t].starttime;
                    et = sch.data.tasks[t].endtime;
                    dt = sch.data.tasks[t].duration;
                    y1 = y - 10;
                    x = rm + (st) * hs;
                    int dl = 20;
                    // The width is hs*duration minus 1, so boxes that touch still show a gap;
                    // boxes are 20 px tall, centred on the row.
                    System.Drawing.Rectangle myRectangle = new System.Drawing.Rectangle(x, y1, hs * dt - 1, dl);
                    // Tasks with predecessors get a thick black outline; the others alternate
                    // green and red by their position in the row.
                    if (sch.data.tasks[t].predecessors.Count > 0) g.DrawRectangle(pBlack, myRectangle);
                    else
                        if (IJI % 2 == 0) g.DrawRectangle(pGreen, myRectangle);
                    else g.DrawRectangle(pRed, myRectangle);


                    g.DrawString((t + 1).ToString(), myFont, mySolidBrushb, x + (hs * dt) / 2 - 10, y1 + 3, sf);

                }
                // x is still the start of the row's last box, so adding its duration marks where
                // the row ends, and that task's end time is printed there.
                x = x + dt * hs;
                y1 = 30 + h * (IJ + 1);
                g.DrawLine(new Pen(Color.BlueViolet), new Point(x, 30 + h * (IJ)), new Point(x, y1));
                g.DrawString(et.ToString(), myFont, mySolidBrushb, x, y - 10, sf);
            }
            lbmp.Text = "Makespan: " + sch.makespan.ToString() + " - R:" + sch.makespanResourceIndex.ToString();
            // The box is filled only when empty, so a value the user typed stays across repaints.
            if (txtridx.Text.Trim() == "") txtridx.Text = sch.makespanResourceIndex.ToString();
        }
        private void frmVe_Load(object sender, System.EventArgs e)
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
            // Each action changes sch in place, then Refresh repaints it.
            sch.New_FindAndMove(-1);
            this.Refresh();
        }
        /* R-IDX tính từ 1; ô trống hoặc không phải số cho -1: tài nguyên kết thúc cuối cùng */
        private int ResourceIndex()
        {
            int ridx;
            int.TryParse(txtridx.Text, out ridx);
            // For example, 3 entered gives resource index 2.
            return ridx - 1;
        }
        private void cmdrotate_Click(object sender, System.EventArgs e)
        {
            sch.New_Rotate(ResourceIndex());
            this.Refresh();
        }
        private void cmduutien_Click(object sender, System.EventArgs e)
        {
            sch.New_PhanLoaiUuTien();
            this.Refresh();
        }
        private void cmdmoveright_Click(object sender, System.EventArgs e)
        {
            sch.New_MoveTask(false, ResourceIndex());
            this.Refresh();
        }
        private void cmdMoveLeft_Click(object sender, System.EventArgs e)
        {
            sch.New_MoveTask(true, ResourceIndex());
            this.Refresh();
        }
        private void cmdWrite_Click(object sender, System.EventArgs e)
        {
            // f1 must already be assigned by the code that opened this form.
            f1.WriteOutFromVe(sch);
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

        /// <summary>
        /// The buttons are anchored top-right, so they stay on the right edge when the form is
        /// maximized.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdVelai = new System.Windows.Forms.Button();
            this.cmdMove = new System.Windows.Forms.Button();
            this.cmdrotate = new System.Windows.Forms.Button();
            this.lbmp = new System.Windows.Forms.Label();
            this.cmduutien = new System.Windows.Forms.Button();
            this.cmdmoveright = new System.Windows.Forms.Button();
            this.txtridx = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cmdMoveLeft = new System.Windows.Forms.Button();
            this.cmdWrite = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cmdVelai
            // 
            this.cmdVelai.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdVelai.Location = new System.Drawing.Point(941, 3);
            this.cmdVelai.Name = "cmdVelai";
            this.cmdVelai.Size = new System.Drawing.Size(56, 23);
            this.cmdVelai.TabIndex = 0;
            this.cmdVelai.Text = "Refresh";
            this.cmdVelai.UseVisualStyleBackColor = true;
            this.cmdVelai.Click += new System.EventHandler(this.cmdVelai_Click);
            // 
            // cmdMove
            // 
            this.cmdMove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdMove.Location = new System.Drawing.Point(889, 3);
            this.cmdMove.Name = "cmdMove";
            this.cmdMove.Size = new System.Drawing.Size(46, 23);
            this.cmdMove.TabIndex = 1;
            this.cmdMove.Text = "Move";
            this.cmdMove.UseVisualStyleBackColor = true;
            this.cmdMove.Click += new System.EventHandler(this.cmdMove_Click);
            // 
            // cmdrotate
            // 
            this.cmdrotate.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdrotate.Location = new System.Drawing.Point(758, 3);
            this.cmdrotate.Name = "cmdrotate";
            this.cmdrotate.Size = new System.Drawing.Size(53, 23);
            this.cmdrotate.TabIndex = 1;
            this.cmdrotate.Text = "Rotate";
            this.cmdrotate.UseVisualStyleBackColor = true;
            this.cmdrotate.Click += new System.EventHandler(this.cmdrotate_Click);
            // 
            // lbmp
            // 
            this.lbmp.AutoSize = true;
            this.lbmp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbmp.ForeColor = System.Drawing.Color.Red;
            this.lbmp.Location = new System.Drawing.Point(12, 5);
            this.lbmp.Name = "lbmp";
            this.lbmp.Size = new System.Drawing.Size(34, 20);
            this.lbmp.TabIndex = 2;
            this.lbmp.Text = "MP";
            // 
            // cmduutien
            // 
            this.cmduutien.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmduutien.Location = new System.Drawing.Point(1003, 3);
            this.cmduutien.Name = "cmduutien";
            this.cmduutien.Size = new System.Drawing.Size(53, 23);
            this.cmduutien.TabIndex = 1;
            this.cmduutien.Text = "Ưu tiên";
            this.cmduutien.UseVisualStyleBackColor = true;
            this.cmduutien.Click += new System.EventHandler(this.cmduutien_Click);
            // 
            // cmdmoveright
            // 
            this.cmdmoveright.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdmoveright.Location = new System.Drawing.Point(699, 3);
            this.cmdmoveright.Name = "cmdmoveright";
            this.cmdmoveright.Size = new System.Drawing.Size(53, 23);
            this.cmdmoveright.TabIndex = 1;
            this.cmdmoveright.Text = "M.Right";
            this.cmdmoveright.UseVisualStyleBackColor = true;
            this.cmdmoveright.Click += new System.EventHandler(this.cmdmoveright_Click);
            // 
            // txtridx
            // 
            this.txtridx.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtridx.Location = new System.Drawing.Point(593, 4);
            this.txtridx.Name = "txtridx";
            this.txtridx.Size = new System.Drawing.Size(41, 20);
            this.txtridx.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(548, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "R-IDX:";
            // 
            // cmdMoveLeft
            // 
            this.cmdMoveLeft.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdMoveLeft.Location = new System.Drawing.Point(640, 3);
            this.cmdMoveLeft.Name = "cmdMoveLeft";
            this.cmdMoveLeft.Size = new System.Drawing.Size(53, 23);
            this.cmdMoveLeft.TabIndex = 1;
            this.cmdMoveLeft.Text = "M.Left";
            this.cmdMoveLeft.UseVisualStyleBackColor = true;
            this.cmdMoveLeft.Click += new System.EventHandler(this.cmdMoveLeft_Click);
            // 
            // cmdWrite
            // 
            this.cmdWrite.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdWrite.Location = new System.Drawing.Point(817, 3);
            this.cmdWrite.Name = "cmdWrite";
            this.cmdWrite.Size = new System.Drawing.Size(66, 23);
            this.cmdWrite.TabIndex = 1;
            this.cmdWrite.Text = "Write Out";
            this.cmdWrite.UseVisualStyleBackColor = true;
            this.cmdWrite.Click += new System.EventHandler(this.cmdWrite_Click);
            // 
            // frmVe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ClientSize = new System.Drawing.Size(1068, 465);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtridx);
            this.Controls.Add(this.lbmp);
            this.Controls.Add(this.cmdWrite);
            this.Controls.Add(this.cmdMoveLeft);
            this.Controls.Add(this.cmdmoveright);
            this.Controls.Add(this.cmduutien);
            this.Controls.Add(this.cmdrotate);
            this.Controls.Add(this.cmdMove);
            this.Controls.Add(this.cmdVelai);
            this.Name = "frmVe";
            this.Text = "Chart";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmVe_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
