/*
 * Draws a guitar fretboard onto a Graphics surface: a filled board, shadowed fret lines, position
 * dots, strings of growing thickness and highlight circles on chosen frets. All geometry comes
 * from FretBoardWidth and NumFrets: every fret has equal width, and the board height is one fret
 * width times FretToHeight. Callers set offsX/offsY and the highlight arrays, then call DrawToBmp;
 * ResetHighlight zeroes both highlight arrays.
 */
using System.Drawing;

namespace IFretBoard
{
    public class FretBoard
    {

        public int NumStrings = 6;
        public int NumFrets;
        public float FretBoardWidth;
        public float offsX;
        public float offsY;
        public float FretToHeight = 2;
        public int[] FretDots = { 5, 7, 9, 12 };
        public float DotRadiusPerc = 0.08f;
        public float PitchWidthPerc = 0.02f;
        public float HighlightPerc = 0.18f;
        public Color clFredBoard = Color.FromArgb(255, 120, 90, 20);
        public Color clPitch = Color.FromArgb(192, 222, 222, 222);
        public Color clDots = Color.FromArgb(255, 255, 255, 255);
        public Color clString = Color.FromArgb(255, 240, 230, 200);
        public Color clHighlight = Color.FromArgb(192, 255, 96, 96);
        public Color clHighlightString = Color.FromArgb(255, 255, 0, 0);
        public Color clShadow = Color.FromArgb(192, 20, 20, 20);
        public Brush brFredBoard;
        public Brush brDots;
        public Brush brHighlight;
        public Pen pPitchPen;
        public Pen pStringPen;
        public Pen pHighlight;
        /// <summary>
        /// Indexed by string number. A 1 in HiglitedStrings draws that string in clHighlightString,
        /// and a nonzero HiglitedFret entry circles that fret on the string. Only the first
        /// NumStrings entries are read.
        /// </summary>
        public int[] HiglitedStrings = new int[32];
        public int[] HiglitedFret = new int[32];

        /// <summary>
        /// Width 700 with the default 7 frets gives frets 100 wide and a board 200 high.
        /// </summary>
        public FretBoard(int tWidth, int tNumFrets = 7)
        {
            FretBoardWidth = tWidth;
            NumFrets = tNumFrets;
        }

        public void DrawToBmp(Graphics gBMP)
        {
            gBMP.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            float FretBoardHeight = GetFretboardHeight();
            float FretWidth = GetFretWidth();

            float PitchWidth = FretBoardHeight * PitchWidthPerc;

            // Brushes and pens are rebuilt from the color fields on every call and disposed at the
            // end, so color changes show on the next draw.
            this.brFredBoard = new SolidBrush(clFredBoard);
            this.brDots = new SolidBrush(clDots);
            this.brHighlight = new SolidBrush(clHighlight);
            this.pPitchPen = new Pen(clPitch, PitchWidth);
            this.pStringPen = new Pen(clString, 2);
            this.pHighlight = new Pen(clHighlight, 5);

            gBMP.FillRectangle(brFredBoard, offsX, offsY, FretBoardWidth, FretBoardHeight);


            //pitches  

            for (int tfret = 0; tfret < NumFrets; tfret++)
            {
                // Each fret line is drawn twice, first in the shadow color one pixel to the left
                // and then in clPitch. Lines fall at fret indices 0 to NumFrets-1, so none is
                // drawn at the right edge.
                pPitchPen.Color = clShadow;
                gBMP.DrawLine(pPitchPen, offsX + tfret * FretWidth - 1, offsY + 1, offsX + tfret * FretWidth - 1, offsY + FretBoardHeight - 1);
                pPitchPen.Color = clPitch;
                gBMP.DrawLine(pPitchPen, offsX + tfret * FretWidth, offsY + 1, offsX + tfret * FretWidth, offsY + FretBoardHeight - 1);
            }

            //dots
            float x, y, r, hr;
            // Dots beyond NumFrets are skipped; with 7 frets the dot at 12 is left out. Each dot
            // sits at its fret's center, halfway down the board.
            foreach (int tfret in FretDots)
                if (tfret <= NumFrets)
                {
                    x = GetFretCenterX(tfret);
                    y = offsY + FretBoardHeight / 2;
                    r = FretWidth * DotRadiusPerc;
                    gBMP.FillEllipse(brDots, x - r, y - r, r * 2, r * 2);
                }



            //strings
            for (int tstring = 0; tstring < NumStrings; tstring++)
            {
                // Thickness grows with string index, from 0 for string 0 to about 3.3 for string
                // 5. A highlighted string is drawn one unit wider, and its shadow copy is drawn 2
                // pixels above.
                pStringPen.Width = tstring / 1.5f;
                pStringPen.Color = clShadow;
                gBMP.DrawLine(pStringPen, offsX + 0, GetStringYPos(tstring) - 2, offsX + FretBoardWidth, GetStringYPos(tstring) - 2);
                if (HiglitedStrings[tstring] == 1)
                {
                    pStringPen.Color = clHighlightString;
                    pStringPen.Width += 1;
                }
                else pStringPen.Color = clString;
                    gBMP.DrawLine(pStringPen, offsX + 0, GetStringYPos(tstring), offsX + FretBoardWidth, GetStringYPos(tstring));

                // Fret 0 means no highlight, and frets past NumFrets are not drawn.
                if (HiglitedFret[tstring] != 0 && HiglitedFret[tstring] <= NumFrets)
                {
                    hr = FretWidth * HighlightPerc;
                    gBMP.FillEllipse(brHighlight, GetFretCenterX(HiglitedFret[tstring]) - hr, GetStringYPos(tstring) - hr, hr * 2, hr * 2);
                }
            }

            brFredBoard.Dispose();
            brDots.Dispose();
            brHighlight.Dispose();
            pPitchPen.Dispose();
            pStringPen.Dispose();
            pHighlight.Dispose();
        }

        private float GetStringYPos(int gstring)
        {
            // Each string sits in the middle of its own equal band. A 200-high board with 6
            // strings gives bands of 33.3, so string 0 lies at offsY+16.7 and string 5 at
            // offsY+183.3.
            float StringInterval = GetFretboardHeight() / (NumStrings * 2);
            return offsY + (gstring * StringInterval * 2 + StringInterval);
        }

        public float GetFretboardHeight()
        {
            return FretBoardWidth / NumFrets * FretToHeight;
        }

        public float GetFretCenterX(int fret)
        {
            // Fret numbers start at 1: fret 1's center lies half a fret width from offsX, which is
            // offsX+50 for 100-wide frets.
            return offsX + (fret * GetFretWidth() - GetFretWidth() / 2);
        }

        public float GetFretWidth()
        {
            return FretBoardWidth / NumFrets;
        }

        public void ResetHighlight()
        {
            for (int i = 0; i < HiglitedStrings.Length; i++)
            {
                HiglitedStrings[i] = 0;
                HiglitedFret[i] = 0;
            }
        }


    }
}
