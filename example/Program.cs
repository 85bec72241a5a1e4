/*
 * Runs the placement end to end. The exchange file named by the first argument is read into one
 * data object, and its interior and exterior outlines become two shells. The generator places
 * anchors over the shells, and the anchors plus one point at the net area's centre of gravity are
 * written back into the same file. A failed read ends with exit code 1 before any shell is built;
 * the write's errorID is only printed.
 */
using System;
using System.Drawing;
using TA1_Arrange;
using TA1_FENSAREX;

namespace TA1_Example
{
    /// <summary>
    /// Reads one wall from an exchange file, places the anchors over its two shells and writes
    /// them back into the same file.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            FENSAREX_Strakon_data data = new FENSAREX_Strakon_data();
            data.XML_File = args[0];
            data.get_data_from_XML();
            if (data.errorID != 0)
            {
                Console.WriteLine("errorID " + data.errorID);
                return 1;
            }

            // Both shells are disposed when this block ends, after the write.
            using (Schale schaleIn = gibSchale(data.InteriorPoly, data.InteriorOpenings))
            using (Schale schaleAus = gibSchale(data.ExteriorPoly, data.ExteriorOpenings))
            {
                PointF[] anker = IxlavioAnkerGenerator.GetAnkerPosition(schaleIn, schaleAus);
                foreach (PointF p in anker)
                    Console.WriteLine("Anker " + p.X + " " + p.Y + " mm");
                // SchNettoFlaeche and its centre hold results of the GetAnkerPosition call above,
                // so they are read only after it.
                PointF center = IxlavioAnkerGenerator.SchNettoFlaecheCenter;
                Console.WriteLine("Netto " + IxlavioAnkerGenerator.SchNettoFlaeche + " mm2, Schwerpunkt " + center.X + " " + center.Y + " mm");

                // The file takes centimetres in the shifted frame.
                data.NameTAH = new string[anker.Length];
                data.Points_TAH = new PointF[anker.Length];
                for (int i = 0; i < anker.Length; i++)
                {
                    data.NameTAH[i] = "TA-H " + (i + 1);
                    // For example, an anchor at 400, 700 mm is stored as 40, 70.
                    data.Points_TAH[i] = new PointF(anker[i].X / 10, anker[i].Y / 10);
                }
                data.NameTAD = new[] { "TA-D 1" };
                data.Points_TAD = new[] { new PointF(center.X / 10, center.Y / 10) };
                data.set_data_to_XML();
                Console.WriteLine("errorID " + data.errorID);
            }
            return 0;
        }

        /// <summary>
        /// Copies each row x, y of poly into a corner and cuts each opening row as a rectangle from
        /// columns x, y, width and height. A further column is not passed on, and null openings add
        /// none. The caller owns and disposes the returned shell.
        /// </summary>
        private static Schale gibSchale(int[,] poly, int[,] oeffnungen)
        {
            PointF[] ecken = new PointF[poly.GetLength(0)];
            for (int i = 0; i < ecken.Length; i++)
                ecken[i] = new PointF(poly[i, 0], poly[i, 1]);
            Schale schale = new Schale(ecken);
            for (int i = 0; oeffnungen != null && i < oeffnungen.GetLength(0); i++)
                schale.AddRechteck(oeffnungen[i, 0], oeffnungen[i, 1], oeffnungen[i, 2], oeffnungen[i, 3]);
            return schale;
        }
    }
}
