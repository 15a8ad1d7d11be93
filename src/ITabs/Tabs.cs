/*
 * Draws six-line tablature: six evenly spaced horizontal lines, and a text label placed against
 * one of them, both using the same sizeY / 6 spacing.
 */
using System.Drawing;
using IMelody;

namespace ITabs
{
    public class Tabs
    {
        public void DrawToBMP(Graphics gBMP, float sizeX, int sizeY, float offsX, int offsY)
        {
            int space = sizeY / 6;
            for (int i = 0; i < 6; i++)
                gBMP.DrawLine(Pens.Black, offsX, offsY + i * space, offsX + sizeX, offsY + i * space);
        }

        public void DrawTab(Graphics gBMP, float sizeX, int sizeY, float offsX, int offsY,
            int posX, int gstring, string str, Brush br, int fnsize = 12)
        { 
            int space = sizeY / 6;
            Font fn = new Font("Arial", fnsize);
            // gstring 1 is the top line; the text is lifted 10 pixels so it sits over its line.
            gBMP.DrawString(str, fn, br, offsX + posX, offsY + (gstring - 1) * space - 10);
            fn.Dispose();
        }

    }
}
