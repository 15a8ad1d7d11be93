namespace Guitar
{
    partial class MelodyEditMainForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MelodyEditMainForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnMelodyEditSave = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnEditPlay = new System.Windows.Forms.ToolStripButton();
            this.btnEditPause = new System.Windows.Forms.ToolStripButton();
            this.btnEditStop = new System.Windows.Forms.ToolStripButton();
            this.PlayProgessLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.LabelStaffNum = new System.Windows.Forms.ToolStripLabel();
            this.btnStaffUp = new System.Windows.Forms.ToolStripButton();
            this.btnStaffDown = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.TransparencyBar = new System.Windows.Forms.TrackBar();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.MelodySize1 = new System.Windows.Forms.NumericUpDown();
            this.MelodySize2 = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.btnEndPostprocess = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TransparencyBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MelodySize1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MelodySize2)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnMelodyEditSave,
            this.toolStripSeparator1,
            this.btnEditPlay,
            this.btnEditPause,
            this.btnEditStop,
            this.PlayProgessLabel,
            this.toolStripSeparator2,
            this.LabelStaffNum,
            this.btnStaffUp,
            this.btnStaffDown,
            this.toolStripSeparator3,
            this.toolStripButton1,
            this.btnEndPostprocess});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(612, 25);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnMelodyEditSave
            // 
            this.btnMelodyEditSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMelodyEditSave.Image = ((System.Drawing.Image)(resources.GetObject("btnMelodyEditSave.Image")));
            this.btnMelodyEditSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnMelodyEditSave.Name = "btnMelodyEditSave";
            this.btnMelodyEditSave.Size = new System.Drawing.Size(23, 22);
            this.btnMelodyEditSave.Text = "toolStripButton1";
            this.btnMelodyEditSave.Click += new System.EventHandler(this.btnMelodyEditSave_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnEditPlay
            // 
            this.btnEditPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEditPlay.Image = ((System.Drawing.Image)(resources.GetObject("btnEditPlay.Image")));
            this.btnEditPlay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEditPlay.Name = "btnEditPlay";
            this.btnEditPlay.Size = new System.Drawing.Size(23, 22);
            this.btnEditPlay.Text = "toolStripButton1";
            this.btnEditPlay.Click += new System.EventHandler(this.btnEditPlay_Click);
            // 
            // btnEditPause
            // 
            this.btnEditPause.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEditPause.Image = ((System.Drawing.Image)(resources.GetObject("btnEditPause.Image")));
            this.btnEditPause.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEditPause.Name = "btnEditPause";
            this.btnEditPause.Size = new System.Drawing.Size(23, 22);
            this.btnEditPause.Text = "toolStripButton2";
            // 
            // btnEditStop
            // 
            this.btnEditStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEditStop.Image = ((System.Drawing.Image)(resources.GetObject("btnEditStop.Image")));
            this.btnEditStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEditStop.Name = "btnEditStop";
            this.btnEditStop.Size = new System.Drawing.Size(23, 22);
            this.btnEditStop.Text = "toolStripButton1";
            // 
            // PlayProgessLabel
            // 
            this.PlayProgessLabel.Name = "PlayProgessLabel";
            this.PlayProgessLabel.Size = new System.Drawing.Size(49, 22);
            this.PlayProgessLabel.Text = "00:00:00";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // LabelStaffNum
            // 
            this.LabelStaffNum.Name = "LabelStaffNum";
            this.LabelStaffNum.Size = new System.Drawing.Size(89, 22);
            this.LabelStaffNum.Text = "Current Staff : 1";
            // 
            // btnStaffUp
            // 
            this.btnStaffUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStaffUp.Image = ((System.Drawing.Image)(resources.GetObject("btnStaffUp.Image")));
            this.btnStaffUp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStaffUp.Name = "btnStaffUp";
            this.btnStaffUp.Size = new System.Drawing.Size(23, 22);
            this.btnStaffUp.Text = "toolStripButton1";
            this.btnStaffUp.Click += new System.EventHandler(this.btnStaffUp_Click);
            // 
            // btnStaffDown
            // 
            this.btnStaffDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStaffDown.Image = ((System.Drawing.Image)(resources.GetObject("btnStaffDown.Image")));
            this.btnStaffDown.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStaffDown.Name = "btnStaffDown";
            this.btnStaffDown.Size = new System.Drawing.Size(23, 22);
            this.btnStaffDown.Text = "toolStripButton2";
            this.btnStaffDown.Click += new System.EventHandler(this.btnStaffDown_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton1.Text = "Begin Postprocess";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // TransparencyBar
            // 
            this.TransparencyBar.AutoSize = false;
            this.TransparencyBar.LargeChange = 1;
            this.TransparencyBar.Location = new System.Drawing.Point(517, 0);
            this.TransparencyBar.Maximum = 100;
            this.TransparencyBar.Minimum = 20;
            this.TransparencyBar.Name = "TransparencyBar";
            this.TransparencyBar.Size = new System.Drawing.Size(95, 25);
            this.TransparencyBar.TabIndex = 1;
            this.TransparencyBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.TransparencyBar.Value = 100;
            this.TransparencyBar.ValueChanged += new System.EventHandler(this.TransparencyBar_ValueChanged);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "ml";
            // 
            // MelodySize1
            // 
            this.MelodySize1.Location = new System.Drawing.Point(432, 3);
            this.MelodySize1.Name = "MelodySize1";
            this.MelodySize1.Size = new System.Drawing.Size(32, 20);
            this.MelodySize1.TabIndex = 2;
            this.MelodySize1.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.MelodySize1.ValueChanged += new System.EventHandler(this.MelodySize1_ValueChanged);
            // 
            // MelodySize2
            // 
            this.MelodySize2.Location = new System.Drawing.Point(479, 3);
            this.MelodySize2.Name = "MelodySize2";
            this.MelodySize2.Size = new System.Drawing.Size(32, 20);
            this.MelodySize2.TabIndex = 3;
            this.MelodySize2.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.MelodySize2.ValueChanged += new System.EventHandler(this.MelodySize2_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(465, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(12, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "/";
            // 
            // btnEndPostprocess
            // 
            this.btnEndPostprocess.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnEndPostprocess.Image = ((System.Drawing.Image)(resources.GetObject("btnEndPostprocess.Image")));
            this.btnEndPostprocess.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEndPostprocess.Name = "btnEndPostprocess";
            this.btnEndPostprocess.Size = new System.Drawing.Size(23, 22);
            this.btnEndPostprocess.Text = "End Postprocess";
            this.btnEndPostprocess.Click += new System.EventHandler(this.btnEndPostprocess_Click);
            // 
            // MelodyEditMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(612, 26);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.MelodySize2);
            this.Controls.Add(this.MelodySize1);
            this.Controls.Add(this.TransparencyBar);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "MelodyEditMainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Melody Edit";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MelodyEditMainForm_FormClosing);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TransparencyBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MelodySize1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MelodySize2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnMelodyEditSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnEditPlay;
        private System.Windows.Forms.ToolStripButton btnEditPause;
        private System.Windows.Forms.ToolStripButton btnEditStop;
        private System.Windows.Forms.ToolStripLabel PlayProgessLabel;
        private System.Windows.Forms.TrackBar TransparencyBar;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel LabelStaffNum;
        private System.Windows.Forms.ToolStripButton btnStaffUp;
        private System.Windows.Forms.ToolStripButton btnStaffDown;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripButton btnEndPostprocess;
        public System.Windows.Forms.NumericUpDown MelodySize1;
        public System.Windows.Forms.NumericUpDown MelodySize2;
    }
}
