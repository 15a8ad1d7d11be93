namespace Guitar
{
    partial class IMelodyEditToolbox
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IMelodyEditToolbox));
            this.toolBar1 = new System.Windows.Forms.ToolStrip();
            this.btn64 = new System.Windows.Forms.ToolStripButton();
            this.btn32 = new System.Windows.Forms.ToolStripButton();
            this.btn16 = new System.Windows.Forms.ToolStripButton();
            this.btn8 = new System.Windows.Forms.ToolStripButton();
            this.btn4 = new System.Windows.Forms.ToolStripButton();
            this.btn2 = new System.Windows.Forms.ToolStripButton();
            this.btn1 = new System.Windows.Forms.ToolStripButton();
            this.btn2x = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRotate = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDiez = new System.Windows.Forms.ToolStripButton();
            this.btnBemol = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDel = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.btnTactLine = new System.Windows.Forms.ToolStripButton();
            this.btnStep1 = new System.Windows.Forms.ToolStripButton();
            this.btnStep2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.btnStepMove = new System.Windows.Forms.ToolStripButton();
            this.toolBar1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn64,
            this.btn32,
            this.btn16,
            this.btn8,
            this.btn4,
            this.btn2,
            this.btn1,
            this.btn2x,
            this.toolStripSeparator1,
            this.btnRotate,
            this.toolStripSeparator2,
            this.btnDiez,
            this.btnBemol,
            this.toolStripButton3,
            this.toolStripSeparator3,
            this.toolStripButton4,
            this.toolStripButton5,
            this.toolStripButton6,
            this.toolStripButton7,
            this.toolStripSeparator4,
            this.btnDel,
            this.toolStripSeparator5,
            this.btnTactLine,
            this.btnStep1,
            this.btnStep2,
            this.toolStripSeparator6,
            this.btnStepMove});
            this.toolBar1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.Size = new System.Drawing.Size(835, 39);
            this.toolBar1.TabIndex = 0;
            this.toolBar1.Text = "toolStrip1";
            // 
            // btn64
            // 
            this.btn64.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn64.Image = ((System.Drawing.Image)(resources.GetObject("btn64.Image")));
            this.btn64.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn64.Name = "btn64";
            this.btn64.Size = new System.Drawing.Size(36, 36);
            this.btn64.Text = "toolStripButton1";
            this.btn64.Click += new System.EventHandler(this.btn64_Click);
            // 
            // btn32
            // 
            this.btn32.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn32.Image = ((System.Drawing.Image)(resources.GetObject("btn32.Image")));
            this.btn32.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn32.Name = "btn32";
            this.btn32.Size = new System.Drawing.Size(36, 36);
            this.btn32.Text = "toolStripButton3";
            this.btn32.Click += new System.EventHandler(this.btn32_Click);
            // 
            // btn16
            // 
            this.btn16.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn16.Image = ((System.Drawing.Image)(resources.GetObject("btn16.Image")));
            this.btn16.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn16.Name = "btn16";
            this.btn16.Size = new System.Drawing.Size(36, 36);
            this.btn16.Text = "toolStripButton4";
            this.btn16.Click += new System.EventHandler(this.btn16_Click);
            // 
            // btn8
            // 
            this.btn8.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn8.Image = ((System.Drawing.Image)(resources.GetObject("btn8.Image")));
            this.btn8.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn8.Name = "btn8";
            this.btn8.Size = new System.Drawing.Size(36, 36);
            this.btn8.Text = "toolStripButton5";
            this.btn8.Click += new System.EventHandler(this.btn8_Click);
            // 
            // btn4
            // 
            this.btn4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn4.Image = ((System.Drawing.Image)(resources.GetObject("btn4.Image")));
            this.btn4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn4.Name = "btn4";
            this.btn4.Size = new System.Drawing.Size(36, 36);
            this.btn4.Text = "toolStripButton6";
            this.btn4.Click += new System.EventHandler(this.btn4_Click);
            // 
            // btn2
            // 
            this.btn2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn2.Image = ((System.Drawing.Image)(resources.GetObject("btn2.Image")));
            this.btn2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(36, 36);
            this.btn2.Text = "toolStripButton10";
            this.btn2.Click += new System.EventHandler(this.btn2_Click);
            // 
            // btn1
            // 
            this.btn1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn1.Image = ((System.Drawing.Image)(resources.GetObject("btn1.Image")));
            this.btn1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(36, 36);
            this.btn1.Text = "toolStripButton11";
            this.btn1.Click += new System.EventHandler(this.btn1_Click);
            // 
            // btn2x
            // 
            this.btn2x.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn2x.Image = ((System.Drawing.Image)(resources.GetObject("btn2x.Image")));
            this.btn2x.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn2x.Name = "btn2x";
            this.btn2x.Size = new System.Drawing.Size(36, 36);
            this.btn2x.Text = "toolStripButton12";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // btnRotate
            // 
            this.btnRotate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRotate.Image = ((System.Drawing.Image)(resources.GetObject("btnRotate.Image")));
            this.btnRotate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRotate.Name = "btnRotate";
            this.btnRotate.Size = new System.Drawing.Size(36, 36);
            this.btnRotate.Text = "toolStripButton2";
            this.btnRotate.Click += new System.EventHandler(this.btnRotate_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
            // 
            // btnDiez
            // 
            this.btnDiez.CheckOnClick = true;
            this.btnDiez.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDiez.Image = ((System.Drawing.Image)(resources.GetObject("btnDiez.Image")));
            this.btnDiez.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDiez.Name = "btnDiez";
            this.btnDiez.Size = new System.Drawing.Size(36, 36);
            this.btnDiez.Text = "toolStripButton1";
            // 
            // btnBemol
            // 
            this.btnBemol.CheckOnClick = true;
            this.btnBemol.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnBemol.Image = ((System.Drawing.Image)(resources.GetObject("btnBemol.Image")));
            this.btnBemol.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBemol.Name = "btnBemol";
            this.btnBemol.Size = new System.Drawing.Size(36, 36);
            this.btnBemol.Text = "toolStripButton2";
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton3.Image")));
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton3.Text = "toolStripButton3";
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton4.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4.Image")));
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton4.Text = "toolStripButton4";
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton5.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton5.Image")));
            this.toolStripButton5.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton5.Text = "toolStripButton5";
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton6.Text = "toolStripButton6";
            // 
            // toolStripButton7
            // 
            this.toolStripButton7.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton7.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton7.Image")));
            this.toolStripButton7.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton7.Name = "toolStripButton7";
            this.toolStripButton7.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton7.Text = "toolStripButton7";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 39);
            // 
            // btnDel
            // 
            this.btnDel.CheckOnClick = true;
            this.btnDel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnDel.Image = ((System.Drawing.Image)(resources.GetObject("btnDel.Image")));
            this.btnDel.ImageTransparentColor = System.Drawing.Color.White;
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(36, 36);
            this.btnDel.Text = "toolStripButton8";
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 39);
            // 
            // btnTactLine
            // 
            this.btnTactLine.CheckOnClick = true;
            this.btnTactLine.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnTactLine.Image = ((System.Drawing.Image)(resources.GetObject("btnTactLine.Image")));
            this.btnTactLine.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnTactLine.Name = "btnTactLine";
            this.btnTactLine.Size = new System.Drawing.Size(36, 36);
            this.btnTactLine.Text = "toolStripButton8";
            // 
            // btnStep1
            // 
            this.btnStep1.CheckOnClick = true;
            this.btnStep1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStep1.Image = ((System.Drawing.Image)(resources.GetObject("btnStep1.Image")));
            this.btnStep1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStep1.Name = "btnStep1";
            this.btnStep1.Size = new System.Drawing.Size(36, 36);
            this.btnStep1.Text = "toolStripButton1";
            // 
            // btnStep2
            // 
            this.btnStep2.CheckOnClick = true;
            this.btnStep2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStep2.Image = ((System.Drawing.Image)(resources.GetObject("btnStep2.Image")));
            this.btnStep2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStep2.Name = "btnStep2";
            this.btnStep2.Size = new System.Drawing.Size(36, 36);
            this.btnStep2.Text = "toolStripButton1";
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 39);
            // 
            // btnStepMove
            // 
            this.btnStepMove.CheckOnClick = true;
            this.btnStepMove.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnStepMove.Image = ((System.Drawing.Image)(resources.GetObject("btnStepMove.Image")));
            this.btnStepMove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStepMove.Name = "btnStepMove";
            this.btnStepMove.Size = new System.Drawing.Size(36, 36);
            this.btnStepMove.Text = "toolStripButton1";
            // 
            // IMelodyEditToolbox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(829, 37);
            this.ControlBox = false;
            this.Controls.Add(this.toolBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "IMelodyEditToolbox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Toolbox";
            this.Load += new System.EventHandler(this.IMelodyEditToolbox_Load);
            this.toolBar1.ResumeLayout(false);
            this.toolBar1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
