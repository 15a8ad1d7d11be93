/*
 * Holds the melody editor's tool choices as public state on a fixed tool window of image buttons.
 * Length buttons store their number in Divider, and the rotate button turns the note icons and
 * toggles Direction. The public toggle buttons keep their own Checked state because they check on
 * click. Nothing here raises events, so the current values are only there to be read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Guitar
{
    public partial class IMelodyEditToolbox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Either 0 or 1. It starts at 0 with the icons as loaded from resources and flips together
        /// with them, so it matches the icons as long as only btnRotate_Click changes it.
        /// </summary>
        public int Direction = 0;
        /// <summary>
        /// The number of the last length button clicked, from 1 to 64. It is 4 before any click.
        /// </summary>
        public int Divider = 4;

        public IMelodyEditToolbox()
        {
            InitializeComponent();

            // Position toolbox at the bottom center of the primary screen
            int width = this.PreferredSize.Width;
            int height = this.PreferredSize.Height;
            // Centers the window horizontally and sets its top two of its own heights above the
            // screen's bottom edge. On a 1920x1080 screen with a preferred size of 835x39, x = 960
            // - 417 = 543 and y = 1080 - 78 = 1002.
            int x = Screen.PrimaryScreen.Bounds.Width / 2 - width / 2;
            int y = Screen.PrimaryScreen.Bounds.Height - (height * 2);
            // StartPosition is Manual in the designer, so these bounds are not replaced by a
            // default placement.
            this.SetDesktopBounds(x, y, width, height);
        }

        /// <summary>
        /// RotateFlip turns each Image object in place, so a second click restores the original
        /// orientation. btn1 and btn2x keep their icons unchanged.
        /// </summary>
        private void btnRotate_Click(object sender, EventArgs e)
        {
            // Rotate the note icons 180 degrees
            btn64.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            btn32.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            btn16.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            btn8.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            btn4.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            btn2.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
            // The ToolStrip is not told that its images changed, so it has to be repainted by
            // hand.
            toolBar1.Refresh();
            
            // Toggle direction
            if (Direction == 0) Direction = 1;
            else Direction = 0;
        }

        /// <summary>
        /// Each length handler only stores the number. These buttons do not check on click, so the
        /// toolbar never marks which length is active.
        /// </summary>
        private void btn1_Click(object sender, EventArgs e)
        {
            Divider = 1;
        }

        private void btn2_Click(object sender, EventArgs e)
        {
            Divider = 2;
        }

        private void btn4_Click(object sender, EventArgs e)
        {
            Divider = 4;
        }

        private void btn8_Click(object sender, EventArgs e)
        {
            Divider = 8;
        }

        private void btn16_Click(object sender, EventArgs e)
        {
            Divider = 16;
        }

        private void btn32_Click(object sender, EventArgs e)
        {
            Divider = 32;
        }

        private void btn64_Click(object sender, EventArgs e)
        {
            Divider = 64;
        }

        private void IMelodyEditToolbox_Load(object sender, EventArgs e)
        {
        }

        // Toolbar controls
        private System.Windows.Forms.ToolStrip toolBar1;
        private System.Windows.Forms.ToolStripButton btn64;
        private System.Windows.Forms.ToolStripButton btn32;
        private System.Windows.Forms.ToolStripButton btn16;
        private System.Windows.Forms.ToolStripButton btn8;
        private System.Windows.Forms.ToolStripButton btn4;
        private System.Windows.Forms.ToolStripButton btn2;
        private System.Windows.Forms.ToolStripButton btn1;
        private System.Windows.Forms.ToolStripButton btn2x;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnRotate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.ToolStripButton toolStripButton5;
        private System.Windows.Forms.ToolStripButton toolStripButton6;
        private System.Windows.Forms.ToolStripButton toolStripButton7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        /// <summary>
        /// These toggles are public and CheckOnClick, so each click flips Checked and the choice is
        /// read from that property. This form attaches no handlers to them, and sharp and flat can
        /// both be checked at once.
        /// </summary>
        public System.Windows.Forms.ToolStripButton btnDel;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        public System.Windows.Forms.ToolStripButton btnTactLine;
        public System.Windows.Forms.ToolStripButton btnDiez;
        public System.Windows.Forms.ToolStripButton btnBemol;
        public System.Windows.Forms.ToolStripButton btnStep1;
        public System.Windows.Forms.ToolStripButton btnStep2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        public System.Windows.Forms.ToolStripButton btnStepMove;
    }
}
