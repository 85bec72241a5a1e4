using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace TA1_Arrange
{
    #region class Schale
    /// <summary>
    /// Repräsentiert eine schwimmende Box die geöffnet und geschlossen (überlappt) werden kann.
    /// </summary>
    public class Schale : IDisposable
    {
        internal GraphicsPath gpSch;
        internal GraphicsPath gpOffn;

        /// <summary>
        /// Generiert eine Box aus einem oder mehrern Geschlossenen Polygonen <b><i>(PointF)</i></b>.
        /// </summary>
        /// <param name="polygons"></param>
        public Schale(params PointF[][] polygons)
        {
            // All polygons go into one path. With the path's default alternate fill mode, a
            // polygon nested inside another becomes a hole.
            gpSch = new GraphicsPath();
            foreach (PointF[] p in polygons)
                gpSch.AddPolygon(p);

            // Openings are kept in a separate path and subtracted from the shell wherever regions
            // are built.
            gpOffn = new GraphicsPath();
        }
        /// <summary>
        /// Generiert einen Kreis in die geöffnete box
        /// </summary>
        /// <param name="center_x"></param>
        /// <param name="center_y"></param>
        /// <param name="durchmesser"></param>
        public void AddKreis(float center_x, float center_y, float durchmesser)
        {
            // AddEllipse expects the top-left corner of the bounding square, so the centre is
            // shifted by half the diameter.
            gpOffn.AddEllipse(center_x - durchmesser * 0.5f, center_y - durchmesser * 0.5f, durchmesser, durchmesser);
        }
        /// <summary>
        /// Generiert ein Rechteck von geöffnete box
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void AddRechteck(float x, float y, float width, float height)
        {
            RectangleF rec = new RectangleF(x, y, width, height);
            AddRechteck(rec);
        }
        /// <summary>
        /// Generiert ein Rechteck von geöffnete box
        /// </summary>
        /// <param name="rec"></param>
        public void AddRechteck(RectangleF rec)
        {
            gpOffn.AddRectangle(rec);
        }
        /// <summary>
        /// Generiert ein beliebiges Vieleck <b><i>(PointF)</i></b> von geöffnete box
        /// </summary>
        /// <param name="polygon"></param>
        public void AddVieleck(PointF[] polygon)
        {
            gpOffn.AddPolygon(polygon);
        }

        public void Dispose()
        {
            gpSch.Dispose();
            gpOffn.Dispose();
        }
    }

    #endregion

    #region class IxlavioAnkerGenerator

    /// <summary>
    /// Werkzeug um Ankerpunkte von Überlagernden "Schafen" zu generieren.
    /// Die Algorithmen sind allgemein gehalten und können zur generierung von 2,3,4 oder mehr "Schalen" verwendet werden.
    /// </summary>
    public class IxlavioAnkerGenerator
    {
        /// <summary>
        /// Die Mindest-Entfernung zwischen zwei Befesigungspunkten
        /// </summary>
        public const int MIN_PIN_ABST = 200;

        /// <summary>
        /// Schrittweite bei der Suche nach Ersatzpunkten
        /// </summary>
        private const int SCHRITT = 10;

        /// <summary>
        /// Minimale Groesse des Rasters in X Richtung [mm]
        /// </summary>
        private static int rastX = 400;
        /// <summary>
        /// Minimale Groesse des Rasters in Y Richtung [mm]
        /// </summary>
        private static int rastY = 400;

        /// <summary>
        /// Minimaler Abstand der Öffnungen vom originalen Rand des Schafes in X Richtung
        /// </summary>
        private static int minRandAbstandX = 100;
        /// <summary>
        /// Minimaler Abstand der Öffnungen vom originalen Rand des Schafes in Y Richtung
        /// </summary>
        private static int minRandAbstandY = 100;


        /// <summary>
        /// Minimaler Rand um die Öffnungsform in X Richtung
        /// </summary>
        private static int minOeffnRandAbstandX = 100;
        /// <summary>
        /// Minimaler Rand um die Öffnungsform in Y Richtung
        /// </summary>
        private static int minOeffnRandAbstandY = 100;
        /// <summary>
        /// Maximaler Abstand der Öffnungen wenn es sein muss
        /// </summary>
        private static int maxOeffnAbstand = 300;


        /// <summary>
        /// Minimale Groesse des Rasters [mm]
        /// </summary>
        public static float RastX
        {
            get { return rastX; }
            // Stored as a whole number; fractional input is rounded.
            set { rastX = (int)Math.Round(value); }
        }
        /// <summary>
        /// Effektvive Groesse des Raster's; wird vom Algoritmus festgelegt. Ueblicherweise groesser wie Raster!
        /// </summary>
        public static float RealRastX { get; private set; }
        /// <summary>
        /// Minimale Groesse des Rasters [mm]
        /// </summary>
        public static float RastY
        {
            get { return rastY; }
            set { rastY = (int)Math.Round(value); }
        }
        /// <summary>
        /// Effektvive Groesse des Raster's in Y Richtung; wird vom Algoritmus festgelegt. Ueblicherweise groesser wie Raster!
        /// </summary>
        public static float RealRastY { get; private set; }
        /// <summary>
        /// Minimaler Abstand vom originalen Rand des Schafes in X Richtung
        /// </summary>
        public static float MinRandAbstandX
        {
            get { return minRandAbstandX; }
            set { minRandAbstandX = (int)Math.Round(value); }
        }
        /// <summary>
        /// Minimaler Abstand vom originalen Rand des Schafes in Y Richtung
        /// </summary>
        public static float MinRandAbstandY
        {
            get { return minRandAbstandY; }
            set { minRandAbstandY = (int)Math.Round(value); }
        }

        /// <summary>
        /// Minimaler Abstand um die Öffnungsform in X Richtung
        /// </summary>
        public static float MinOeffnRandAbstandX
        {
            get { return minOeffnRandAbstandX; }
            set { minOeffnRandAbstandX = (int)Math.Round(value); }
        }
        /// <summary>
        /// Minimaler Abstand um die Öffnungsform in Y Richtung
        /// </summary>
        public static float MinOeffnRandAbstandY
        {
            get { return minOeffnRandAbstandY; }
            set { minOeffnRandAbstandY = (int)Math.Round(value); }
        }
        /// <summary>
        /// Maximaler Abstand der Öffnungen wenn es sein muss
        /// </summary>
        public static float MaxOeffnRandAbstand
        {
            get
            {
                // The getter enforces that the maximum is at least 100 above the larger opening
                // distance and writes the raised value back. Example: with opening distances 150
                // and 250, the value becomes at least 350. The default 300 with distances 100
                // stays 300.
                int newVal = ValidatorMaxOffnAbst();
                if (newVal != maxOeffnAbstand)
                    MaxOeffnRandAbstand = newVal;
                return maxOeffnAbstand;
            }
            set
            {
                int newVal = (int)Math.Round(value);
                if (newVal != maxOeffnAbstand)
                {
                    maxOeffnAbstand = newVal;
                }
            }
        }
        /// <summary>
        /// Stellt sicher, dass der Wert maxOeffnAbstand immer größer zu der y-Richtung des Minimalen Randabstandes ist
        /// </summary>
        /// <returns></returns>
        static int ValidatorMaxOffnAbst()
        {
            // Only the larger of the X and Y opening distances counts, so one limit covers both
            // directions.
            int minOAb = Math.Max(minOeffnRandAbstandX, minOeffnRandAbstandY);
            return Math.Max(maxOeffnAbstand, 100 + minOAb);
        }

        /// <summary>
        /// gibt an, ob das ganze Raster übergeben werden kann oder soll (entspricht nicht dem Raster das der Algorismus letztendlich generiert!)
        /// </summary>
        public static bool PassRaster { get; set; }

        /// <summary>
        /// Die Gesamtfläche des inneren Schafes
        /// </summary>
        public static float SchInFlaeche { get; private set; }
        /// <summary>
        /// Das Gewichtszentrum des inneren Schafes
        /// </summary>
        public static PointF SchInCenter { get; private set; }
        /// <summary>
        /// Die Gesamtfläche des äußerem Schafes
        /// </summary>
        public static float SchAusFlaeche { get; private set; }
        /// <summary>
        /// Das Gewichtszentrum des äußerem Schafes
        /// </summary>
        public static PointF SchAusCenter { get; private set; }
        /// <summary>
        /// Die berechnete Fläche des Schafes bei ausgesandertem Material
        /// </summary>
        public static float SchNettoFlaeche { get; private set; }
        /// <summary>
        /// Das Gewichtszentrum der  berechneten Fläche des Schafes bei ausgesandertem Material
        /// </summary>
        public static PointF SchNettoFlaecheCenter { get; private set; }

        /// <summary>
        /// Das erforderlichen Rand roh zu berechnen.
        /// </summary>
        /// <param name="aktVal">Aktueller Koordinate</param>
        /// <param name="nextVal">Der näheste Innenrand Koordinate</param>
        /// <param name="sicherVal">Risikoabstand zur Vermeidung der Überlagern von Points</param>
        /// <returns></returns>
        private static float gibErforderlichenAbstand(float aktVal, float nextVal, float sicherVal)
        {
            // Worked example with the default erfRand of 300 - 100 = 200. Neighbour 400 away: half
            // is 200, 400 - 200 is 200, so the search reaches 200. Neighbour 500 away: half is
            // 250, 500 - 200 is 300, so it reaches 300. The reach is never less than half the gap.
            float diff = Math.Abs(nextVal - aktVal);
            float halbdiff = diff / 2;
            float sicherdiff = diff - sicherVal;
            float erfurdiff = Math.Max(halbdiff, sicherdiff);

            // The sign points the offset toward the neighbour, so adding it to the current
            // coordinate always moves the limit in that neighbour's direction. Equal coordinates
            // give +0.
            if (nextVal >= aktVal)
                return +erfurdiff;
            else return -erfurdiff;
        }

        /// <summary>
        /// Ermittelt die Positionen der Ankerpunkte, ersterem Methode verwendet das vorgegebene Gittermaß.
        /// </summary>
        /// <param name="schaleIn">Innnere Schale</param>
        /// <param name="schaleAus">Äußere Schale</param>
        /// <returns>Liste von PointF's die die Ankerpositinen beschreiben</returns>
        public static PointF[] GetAnkerPosition(Schale schaleIn, Schale schaleAus)
        {
            return getAnkerPosition(schaleIn, schaleAus);
        }
        /// <summary>
        /// Ermittelt die Positionen der Ankerpunkte, ersterem Methode verwendet ein vorgegebenes Raster. 
        /// </summary>
        /// <param name="schaleIn">Innnere Schale</param>
        /// <param name="schaleAus">Äußere Schale</param>
        /// <returns>Liste von PointF's die die Ankerpositinen beschreiben</returns>
        public static PointF[] GetAnkerPosition(Schale schaleIn, Schale schaleAus, PointF[,] grundRaster)
        {
            return getAnkerPosition(schaleIn, schaleAus, grundRaster);
        }

        /// <summary>
        /// Überprüft ob das übergebende polygon ganz innerhalb zweite Schalen liegt. 
        /// Inbegriffen Anti-Aliasing vorgaben.
        /// </summary>
        /// <param name="polygon">Das übergebendes Polygon</param>
        /// <param name="schaleIn">Innnere Schale</param>
        /// <param name="schaleAus">Äußere Schale</param>
        /// <returns>True wenn das Polygon ganz in der zweite Schalen liegt.</returns>
        public static bool LiegtInnerhalb(PointF[] polygon, Schale schaleIn, Schale schaleAus)
        {
            Region overReg = GibUeberlagRegion(schaleIn, schaleAus);
            GraphicsPath gpPoly = new GraphicsPath();
            gpPoly.AddPolygon(polygon);
            Region regPoly = new Region(gpPoly);
            // Whatever of the polygon remains after removing the overlap region lies outside it.
            // Less than one square unit left counts as fully inside, which absorbs rounding along
            // the edges.
            regPoly.Exclude(overReg);
            RectangleF[] recs;
            using (Matrix matr = new Matrix())
            {
               recs = regPoly.GetRegionScans(matr);
            }
            float restArea = getRecArea(recs);
            overReg.Dispose(); regPoly.Dispose(); gpPoly.Dispose();
            return restArea < 1.0f;
        }

        /// <summary>
        /// Übergibt die Ecken eines Rechtecks als Punkte im Verusch in die Richtung L,T,R,B
        /// </summary>
        /// <param name="rec">Zugrundeliegende Rechteck</param>
        /// <returns>Array von PointF's in die folgende Reihenfolge: L-Oben,R-Oben,R-Untern,L-Untern</returns>
        public static PointF[] GibEcken(RectangleF rec)
        {
            // Corners in the order top-left, top-right, bottom-right, bottom-left, which gives a
            // closed outline for AddPolygon.
            PointF pLO = new PointF(rec.Left, rec.Top);
            PointF pRO = new PointF(rec.Right, rec.Top);
            PointF pRU = new PointF(rec.Right, rec.Bottom);
            PointF pLU = new PointF(rec.Left, rec.Bottom);
            PointF[] ret = { pLO, pRO, pRU, pLU };
            return ret;
        }

        private static PointF[] getAnkerPosition(Schale schaleIn, Schale schaleAus)
        {
            // 1. Grundraster erstellen
            RectangleF schSch = schaleIn.gpSch.GetBounds();
            // The grid covers only the overlap of the two shells' bounding boxes. It is then inset
            // by the edge distances, so the outermost grid lines already sit at the required
            // distance from the outer edge.
            schSch = RectangleF.Intersect(schSch, schaleAus.gpSch.GetBounds());
            schSch.Inflate(-minRandAbstandX, -minRandAbstandY);
            PointF[,] basPoints = genBasPoints(schSch);

            return getAnkerPosition(schaleIn, schaleAus, basPoints);
        }
        private static PointF[] getAnkerPosition(Schale schaleIn, Schale schaleAus, PointF[,] grundRaster)
        {
            // GetLength(0) is the X count and GetLength(1) the Y count, matching genBasPoints.
            int rowNum = grundRaster.GetLength(0);
            int colNum = grundRaster.GetLength(1);

            PointF?[,] points = new PointF?[rowNum, colNum];
            for (int irow = 0; irow < rowNum; irow++)
            {
                for (int icol = 0; icol < colNum; icol++)
                {
                    points[irow, icol] = grundRaster[irow, icol];
                }
            }

            // Primäre Punkte jeweils links/rechts/oben/unten im fall er nicht overlapt
            setAreasandPnt(schaleIn, schaleAus);
            
            Region reg = gibRegion(schaleIn, schaleAus);

            PointFKreuz[,] pointsOffn = new PointFKreuz[rowNum, colNum];

            for (int irow = 0; irow < rowNum; irow++)
            {
                for (int icol = 0; icol < colNum; icol++)
                {
                    PointF iPoint = points[irow, icol].Value;
                    if (!reg.IsVisible(iPoint))
                    {
                        //Erforderlichen Rand berechnen
                        float erfRand_x = MaxOeffnRandAbstand - minOeffnRandAbstandX;
                        float erfRand_y = MaxOeffnRandAbstand - minOeffnRandAbstandY;

                        // On the first and last grid lines there is no neighbour, so the search
                        // limit on that side is the point itself. Sideways moves then only go
                        // inward.
                        float iLeftX;
                        if (irow > 0)
                            iLeftX = iPoint.X + gibErforderlichenAbstand(iPoint.X, points[irow - 1, icol].Value.X, erfRand_x);
                        else
                            iLeftX = iPoint.X;

                        float iBottomY;
                        if (icol > 0)
                            iBottomY = iPoint.Y + gibErforderlichenAbstand(iPoint.Y, points[irow, icol - 1].Value.Y, erfRand_y);
                        else
                            iBottomY = iPoint.Y;

                        float iRightX;
                        if (irow < rowNum - 1)
                            iRightX = iPoint.X + gibErforderlichenAbstand(iPoint.X, points[irow + 1, icol].Value.X, erfRand_x);
                        else
                            iRightX = iPoint.X;

                        float iTopY;
                        if (icol < colNum - 1)
                            iTopY = iPoint.Y + gibErforderlichenAbstand(iPoint.Y, points[irow, icol + 1].Value.Y, erfRand_y);
                        else
                            iTopY = iPoint.Y;

                        // The search box runs from the limit toward one neighbour to the limit
                        // toward the other, widened by 1 on each side. The (int) truncation in
                        // GibAchsialPoints can then still reach the limit.
                        RectangleF iBer = new RectangleF(iLeftX - 1.0f,
                                                            iBottomY - 1.0f,
                                                            iRightX - iLeftX + 2.0f,
                                                            iTopY - iBottomY + 2.0f);


                        // A point outside the allowed region is replaced by up to four substitutes
                        // found along its axes. A null result means nothing was found, and the
                        // grid position produces no anchor.
                        pointsOffn[irow, icol] = GibAchsialPoints(iPoint, iBer, reg);
                    }
                    else
                    {
                        // A point already inside the region is kept as the centre only, with no
                        // side points.
                        pointsOffn[irow, icol] = new PointFKreuz(iPoint);
                    }
                }
            }

            reg.Dispose();
            pointsOffn = AussortierenWennZuNah(pointsOffn, points);

            List<PointF> rtn1 = new List<PointF>();
            for (int irow = 0; irow < rowNum; irow++)
            {
                for (int icol = 0; icol < colNum; icol++)
                {
                    // A cell is null when GibAchsialPoints found no substitute in any direction;
                    // such cells are skipped.
                    if (pointsOffn[irow, icol] != null)
                    {
                        PointF[] pret = pointsOffn[irow, icol].GetPoints();
                        if (pret != null)
                            rtn1.AddRange(pret);
                    }
                }
            }

            return rtn1.ToArray();
        }

        #region AussortierenWennZuNahAlt (old Methode)
        private static void pruefeAbst(ref PointF? P1, ref PointF? P2, PointF? basP1, PointF? basP2, float minAbst, bool X)
        {

            if (P1 != null && P2 != null)
                if (X)
                {
                    if (Math.Abs(P1.Value.X - P2.Value.X) < minAbst)
                    {
                        // When two points are too close, the one that moved further from its own
                        // base point is dropped. On a tie, P2 is dropped.
                        if (Math.Abs(P1.Value.X - basP1.Value.X) > Math.Abs(P2.Value.X - basP2.Value.X))
                        {
                            P1 = null;
                        }
                        else
                        {
                            P2 = null;
                        }
                    }
                }
                else
                {
                    if (Math.Abs(P1.Value.Y - P2.Value.Y) < minAbst)
                    {
                        if (Math.Abs(P1.Value.Y - basP1.Value.Y) > Math.Abs(P2.Value.Y - basP2.Value.Y))
                        {
                            P1 = null;
                        }
                        else
                        {
                            P2 = null;
                        }
                    }
                }
        }

        private static void AussortierenWennZuNahAlt(PointF?[,] points, PointFKreuz[,] pointsOffn, PointF?[,] basPoints)
        {
            int irows = points.GetLength(0);
            int icols = points.GetLength(1);

            //Erforderlichen Rand berechnen
            float erfRand_L = MaxOeffnRandAbstand - minOeffnRandAbstandX - 2f;
            float erfRand_B = MaxOeffnRandAbstand - minOeffnRandAbstandY - 2f;

            for (int irow = 0; irow < irows; irow++)
            {
                for (int icol = 0; icol < icols; icol++)
                {
                    if (irow > 0)
                    {
                        PointF? iLeft = pointsOffn[irow, icol] == null ? points[irow, icol] : pointsOffn[irow, icol].PointL;
                        PointF? prevRight = pointsOffn[irow - 1, icol] == null ? points[irow - 1, icol] : pointsOffn[irow - 1, icol].PointR;
                        pruefeAbst(ref iLeft, ref prevRight, basPoints[irow, icol], basPoints[irow - 1, icol], erfRand_L, true);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Aussortiert zu nah zu Nachbarn
        /// </summary>
        /// <param name="points"></param>
        /// <param name="basPoints"></param>
        /// <returns></returns>
        private static PointFKreuz[,] AussortierenWennZuNah(PointFKreuz[,] points, PointF?[,] basPoints)
        {
            int irows = points.GetLength(0);
            int icols = points.GetLength(1);

            //Erforderlichen Rand berechnen
            float erfRand_L = MaxOeffnRandAbstand - minOeffnRandAbstandX - 2f;
            float erfRand_B = MaxOeffnRandAbstand - minOeffnRandAbstandY - 2f;

            for (int irow = 0; irow < irows; irow++)
            {
                for (int icol = 0; icol < icols; icol++)
                {
                    if (points[irow, icol] != null)
                    {
                        if (irow > 0)
                        {
                            if (points[irow, icol].RelPointL.HasValue && points[irow - 1, icol] != null && points[irow - 1, icol].RelPointR.HasValue
                                && Math.Abs(points[irow, icol].RelPointL.Value.X - points[irow - 1, icol].RelPointR.Value.X) < MIN_PIN_ABST)
                            {
                                // The side point that moved further from its grid base point is
                                // dropped and the closer one stays.
                                if (Math.Abs(points[irow, icol].RelPointL.Value.X - basPoints[irow, icol].Value.X) > Math.Abs(points[irow - 1, icol].RelPointR.Value.X - basPoints[irow - 1, icol].Value.X))
                                {
                                    points[irow, icol].RelPointL = null;
                                    break;
                                }
                                else
                                    points[irow - 1, icol].RelPointR = null;
                            }
                        }
                        if (irow < irows - 1 && points[irow, icol].RelPointR.HasValue && points[irow + 1, icol] != null && points[irow + 1, icol].RelPointL.HasValue
                            && Math.Abs(points[irow, icol].RelPointR.Value.X - points[irow + 1, icol].RelPointL.Value.X) < erfRand_L)
                        {
                            if (Math.Abs(points[irow, icol].RelPointR.Value.X - basPoints[irow, icol].Value.X) > Math.Abs(points[irow + 1, icol].RelPointL.Value.X - basPoints[irow + 1, icol].Value.X))
                            {
                                points[irow, icol].RelPointR = null;
                                break;
                            }
                            else
                                points[irow + 1, icol].RelPointL = null;
                        }

                        if (icol > 0 && points[irow, icol].RelPointB.HasValue && points[irow, icol - 1] != null && points[irow, icol - 1].RelPointT.HasValue
                            && Math.Abs(points[irow, icol].RelPointB.Value.Y - points[irow, icol - 1].RelPointT.Value.Y) < erfRand_B)
                        {
                            if (Math.Abs(points[irow, icol].RelPointB.Value.Y - basPoints[irow, icol].Value.Y) > Math.Abs(points[irow, icol - 1].RelPointT.Value.Y - basPoints[irow, icol - 1].Value.Y))
                            {
                                points[irow, icol].RelPointB = null;
                                break;
                            }
                            else
                                points[irow, icol - 1].RelPointT = null;
                        }

                        if (icol < icols - 1 && points[irow, icol].RelPointT.HasValue && points[irow, icol + 1] != null && points[irow, icol + 1].RelPointB.HasValue
                            && Math.Abs(points[irow, icol].RelPointT.Value.Y - points[irow, icol + 1].RelPointB.Value.Y) < erfRand_B)
                        {
                            if (Math.Abs(points[irow, icol].RelPointT.Value.Y - basPoints[irow, icol].Value.Y) > Math.Abs(points[irow, icol + 1].RelPointB.Value.Y - basPoints[irow, icol + 1].Value.Y))
                            {
                                points[irow, icol].RelPointT = null;
                                break;
                            }
                            else
                                points[irow, icol + 1].RelPointB = null;
                        }
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// nimmt einen Punkt an und versucht eine Achsiale Menge von Punkten, die in einer definierten Bereich
        /// im Region verfügbar möchte, ausfindig zu machen. 
        /// </summary>
        /// <param name="p"></param>
        /// <param name="ber"></param>
        /// <param name="r"></param>
        /// <returns></returns>
        private static PointFKreuz GibAchsialPoints(PointF p, RectangleF ber, Region r)
        {
            PointFKreuz ret = new PointFKreuz();
            int step = SCHRITT;

            // Each reach is the distance from p to a side of the search box plus one step. That
            // lets the last step land on the box edge despite the (int) truncation. The T search
            // goes toward larger Y and the B search toward smaller Y.
            int reachR = (int)(ber.Right - p.X) + step;
            int reachT = (int)(ber.Bottom - p.Y) + step;
            int reachL = (int)(p.X - ber.Left) + step;
            int reachB = (int)(p.Y - ber.Top) + step;

            int maxVal = Math.Max(Math.Max(reachR, reachT), Math.Max(reachL, reachB));

            // All four directions advance together one SCHRITT at a time. Each direction keeps the
            // first visible point it meets and stops testing once it has one, so every substitute
            // is the nearest one on the step grid.
            for (int iX = step; iX <= maxVal; iX += step)
            {
                PointF ip;
                if (ret.PointR == null && iX <= reachR)
                {
                    ip = new PointF(p.X + iX, p.Y);
                    if (r.IsVisible(ip))
                    {
                        ret.PointR = ip;
                    }
                }
                if (ret.PointL == null && iX <= reachL)
                {
                    ip = new PointF(p.X - iX, p.Y);
                    if (r.IsVisible(ip))
                    {
                        ret.PointL = ip;
                    }
                }
                if (ret.PointT == null && iX <= reachT)
                {
                    ip = new PointF(p.X, p.Y + iX);
                    if (r.IsVisible(ip))
                    {
                        ret.PointT = ip;
                    }
                }
                if (ret.PointB == null && iX <= reachB)
                {
                    ip = new PointF(p.X, p.Y - iX);
                    if (r.IsVisible(ip))
                    {
                        ret.PointB = ip;
                    }
                }
            }

            // The four pairs around the corners are thinned in this fixed order. A point dropped
            // in an earlier pair is null by the time a later pair is checked, so changing the
            // order can change which substitutes survive.
            PointF?[] vers = pruefeDiagonalAbst(p, ret.PointR, ret.PointT, MIN_PIN_ABST);
            ret.PointR = vers[0];
            ret.PointT = vers[1];

            vers = pruefeDiagonalAbst(p, ret.PointR, ret.PointB, MIN_PIN_ABST);
            ret.PointR = vers[0];
            ret.PointB = vers[1];

            vers = pruefeDiagonalAbst(p, ret.PointL, ret.PointT, MIN_PIN_ABST);
            ret.PointL = vers[0];
            ret.PointT = vers[1];

            vers = pruefeDiagonalAbst(p, ret.PointL, ret.PointB, MIN_PIN_ABST);
            ret.PointL = vers[0];
            ret.PointB = vers[1];

            // Returns null instead of an empty cross, so callers can tell "no substitute" apart by
            // a null check.
            if (ret.PointB != null || ret.PointL != null || ret.PointR != null || ret.PointT != null) return ret; else return null;
        }

        /// <summary>
        /// Berechnet Abstand (Real!) zwischen zwei Punkte. 
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        private static float gibAbstand(PointF p1, PointF p2)
        {
            // Straight-line (Euclidean) distance, used for the diagonal spacing checks against
            // MIN_PIN_ABST.
            return (float)Math.Sqrt(Math.Pow((p2.X - p1.X), 2) + Math.Pow((p2.Y - p1.Y), 2));
        }

        private static PointF?[] pruefeDiagonalAbst(PointF baseP, PointF? p1, PointF? p2, float minAbst)
        {
            if (p1 != null && p2 != null)
            {
                if (gibAbstand(p1.Value, p2.Value) < minAbst)
                {
                    // Of two points closer than minAbst, the one nearer the base point stays. On a
                    // tie, p1 is dropped.
                    if (gibAbstand(baseP, p1.Value) < gibAbstand(baseP, p2.Value))
                    {
                        p2 = null;
                    }
                    else
                    {
                        p1 = null;
                    }
                }
            }
            return new PointF?[] { p1, p2 };
        }

        private static bool VerschiebePointAlleRicht(ref PointF? pp, RectangleF ber, Region r)
        {
            PointF ip;
            int step = SCHRITT;

            // Search reaches are built like in GibAchsialPoints, plus one step beyond the box
            // edge.
            int reachR = (int)(ber.Right - pp.Value.X) + step;
            int reachT = (int)(ber.Bottom - pp.Value.Y) + step;
            int reachL = (int)(pp.Value.X - ber.Left) + step;
            int reachB = (int)(pp.Value.Y - ber.Top) + step;

            int maxVal = Math.Max(Math.Max(reachR, reachT), Math.Max(reachL, reachB));

            for (int iX = step; iX <= maxVal; iX += step)
            {
                // Each ring at distance iX tries the offsets along the side from the axis outward,
                // so points nearer the axis are found first. pp changes only when true is
                // returned.
                for (int iY = 0; iY <= iX; iY += step)
                {
                    if (iX <= reachR)
                    {
                        ip = new PointF(pp.Value.X + iX, pp.Value.Y + iY);
                        if (r.IsVisible(ip))
                        {
                            pp = ip;
                            return true;
                        }
                        ip = new PointF(pp.Value.X + iX, pp.Value.Y - iY);
                        if (r.IsVisible(ip))
                        {
                            pp = ip;
                            return true;
                        }
                    }
                    if (iX <= reachL)
                    {
                        ip = new PointF(pp.Value.X - iX, pp.Value.Y + iY);
                        if (r.IsVisible(ip))
                        {
                            pp = ip;
                            return true;
                        }
                        ip = new PointF(pp.Value.X - iX, pp.Value.Y - iY);
                        if (r.IsVisible(ip))
                        {
                            pp = ip;
                            return true;
                        }
                    }
                    if (iX <= reachT)
                    {
                        ip = new PointF(pp.Value.X + iY, pp.Value.Y + iX);
                        if (r.IsVisible(ip))
                        {
                            pp = ip;
                            return true;
                        }
                        ip = new PointF(pp.Value.X - iY, pp.Value.Y + iX);
                        if (r.IsVisible(ip))
                        {
                            pp = ip;
                            return true;
                        }
                    }
                    if (iX <= reachB)
                    {
                        ip = new PointF(pp.Value.X + iY, pp.Value.Y - iX);
                        if (r.IsVisible(ip))
                        {
                            pp = ip;
                            return true;
                        }
                        ip = new PointF(pp.Value.X - iY, pp.Value.Y - iX);
                        if (r.IsVisible(ip))
                        {
                            pp = ip;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        private static float getRecArea(params RectangleF[] recs)
        {
            float val = 0f;
            foreach (RectangleF rec in recs)
            {
                val += rec.Width * rec.Height;
            }
            return val;
        }

        private static PointF getRecCenterGrav(params RectangleF[] recs)
        {
            float x = 0f;
            float y = 0f;
            float area = 0f;
            foreach (RectangleF rec in recs)
            {
                float recArea = rec.Width * rec.Height;
                x += recArea * (rec.X + rec.Width / 2);
                y += recArea * (rec.Y + rec.Height / 2);
                area += recArea;
            }
            // An empty region gives a total area of 0, and the float division then yields NaN
            // coordinates.
            return new PointF(x / area, y / area);
        }
        /// <summary>
        /// Setzt relevante Variablen für die innere und äußere Schalen, benutzt Matrix-orientierte Methoden für große
        /// Genauigkeitsanforderungen (da die vorgesehenem Methoden rund 20000 uscharf sind).
        /// </summary>
        /// <param name="schaleIn">Innnere Schale</param>
        /// <param name="schaleAus">Äußere Schale</param>
        private static void setAreasandPnt(Schale schaleIn, Schale schaleAus)
        {
            using (Matrix matr = new Matrix())
            {
                /// Innnere Schale
                Region tmpReg = new Region(schaleIn.gpSch);
                tmpReg.Exclude(schaleIn.gpOffn);
                // GetRegionScans splits the region into non-overlapping rectangles. Their summed
                // areas give the area, and their area-weighted centres give the centre of gravity.
                RectangleF[] recs = tmpReg.GetRegionScans(matr);
                SchInFlaeche = getRecArea(recs);
                SchInCenter = getRecCenterGrav(recs);
                tmpReg.Dispose();

                /// Äußere Schale
                tmpReg = new Region(schaleAus.gpSch);
                tmpReg.Exclude(schaleAus.gpOffn);
                recs = tmpReg.GetRegionScans(matr);
                SchAusFlaeche = getRecArea(recs);
                SchAusCenter = getRecCenterGrav(recs);
                tmpReg.Dispose();

                /// Region beider Schalen
                tmpReg = GibUeberlagRegion(schaleIn, schaleAus);
                recs = tmpReg.GetRegionScans(matr);
                SchNettoFlaeche = getRecArea(recs);
                SchNettoFlaecheCenter = getRecCenterGrav(recs);
                tmpReg.Dispose();

            }
        }
        /// <summary>
        /// Die Übergebende Schalen überlagern und abziehen wo nötig
        /// </summary>
        /// <param name="schalen"></param>
        /// <returns></returns>
        private static Region GibUeberlagRegion(params Schale[] schalen)
        {
            if (schalen.Length > 0)
            {
                // The first shell minus its openings, then intersected with each further shell
                // minus its openings. The result is material present in every shell. An empty
                // argument list gives null.
                Region tmpReg = new Region(schalen[0].gpSch);
                tmpReg.Exclude(schalen[0].gpOffn);
                for (int j = 1; j < schalen.Length; j++)
                {
                    tmpReg.Intersect(schalen[j].gpSch);
                    tmpReg.Exclude(schalen[j].gpOffn);
                }
                return tmpReg;
            }
            else
                return null;
        }
        /// <summary>
        /// generiert eine Region aus Äußeren und Inneren GraphicPath's, so dass die Mindestabstände eingehalten werden können. 
        /// </summary>
        /// <param name="schaleIn">Innnere Schale</param>
        /// <param name="schaleAus">Äußere Schale</param>
        /// <returns></returns>
        private static Region gibRegion(Schale schaleIn , Schale schaleAus)
        {
            //rand des gesamtem Ixlavios
            Pen penr = new Pen(Color.Transparent, minRandAbstandX * 2 - 1);
            float scPen = (float)minRandAbstandY / minRandAbstandX;
            penr.ScaleTransform(1, scPen);

            //rand der gesamtem Öffnungen
            Pen penro = new Pen(Color.Transparent, minOeffnRandAbstandX * 2 - 1);
            scPen = (float)minOeffnRandAbstandY / minOeffnRandAbstandX;
            penro.ScaleTransform(1, scPen);

            Region regn = GibUeberlagRegion(schaleIn , schaleAus);
            GraphicsPath gsp = (GraphicsPath)schaleIn.gpSch.Clone();
            GraphicsPath gspo = (GraphicsPath)schaleIn.gpOffn.Clone();
            GraphicsPath asp = (GraphicsPath)schaleAus.gpSch.Clone();
            GraphicsPath aspo = (GraphicsPath)schaleAus.gpOffn.Clone();

            // Widening works on clones, so the shells' own paths stay unchanged and can be reused
            // for area and visibility checks.
            gsp.Widen(penr);
            gspo.Widen(penro);
            asp.Widen(penr);
            aspo.Widen(penro);

            // Excluding the widened outlines of both shells and both sets of openings leaves only
            // points that keep both edge distances to every edge. Any grid point still visible in
            // this region needs no moving.
            regn.Exclude(gsp);
            regn.Exclude(gspo);
            regn.Exclude(asp);
            regn.Exclude(aspo);
            penr.Dispose(); penro.Dispose(); gsp.Dispose(); gspo.Dispose(); asp.Dispose(); aspo.Dispose();

            return regn;
        }
        /// <summary>
        /// Teillt eine Lineare Strecken in Punkte mit gleichem Abstand zwischen. Der Abstand soll achtung früher festgelegt sein! 
        /// </summary>
        /// <param name="strecke">Übergebende Strecke (Länge)</param>
        /// <param name="abst">Angefoderter Abstand zwichen zwei Punkte. Achtung: der Param <b><i>ref</i></b> soll früher festgelegt werden</param>
        /// <returns></returns>
        private static float[] gibKetteVerteilt(float strecke, ref float abst)
        {
            // Worked example: strecke 1000, abst 400. anz = ceil(2.5) = 3 and mod = 333.33, which
            // is written back as the real spacing. The points are 0, 333, 667 and 1000: evenly
            // spaced and never wider than asked.
            int anz = (int)Math.Ceiling(strecke / abst);                //Rechnet die Anzahl von Segmenten
            float mod = strecke / anz;                     //Neuer tatsächlicher Abstand der Segmenten in Abhängigkeit from Anzahl von Segmenter
            abst = mod;                                 //Tatsächlicher Abstand ist der "ref" Abstand
            anz++;                                      //Segmenten + 1 = Punkte
            float[] vBasLi = new float[anz];
            for (int i = 0; i < anz; i++)
            {
                // Positions are rounded to whole units, while the spacing returned through abst
                // stays unrounded.
                vBasLi[i] = (int)Math.Round(mod * i);
            }
            return vBasLi;
        }
        /// <summary>
        /// Teillt eine Lineare Strecken in Punkte mit maximal engem Abstand zwischen. Der tatsächliche Abstand wird dennoch von
        /// dieser Methode ermittelt und zurückgegeben.
        /// </summary>
        /// <param name="strecke">Übergebende Strecke (Länge)</param>
        /// <param name="Abst">Angestrebter Abstand zwichen zwei Punkte. Achtung: der Param <b><i>ref</i></b> stellt den tatsächlicher Abstand in die Rücke.</param>
        /// <returns></returns>
        private static float[] gibKetteGenau(float strecke, ref float Abst)
        {
            List<float> vBasLi = new List<float>();

            float mod = 0;
            vBasLi.Add(mod);
            // Full steps are added only while more than two steps plus 2 remain. Worked example:
            // strecke 1000, Abst 400 gives 0 and 400. The remaining 600 is more than one step, so
            // a midpoint at 700 is added, then 1000. Spacing is 400, 300, 300.
            while (strecke - mod > 2f * Abst + 2f)
            {
                mod += Abst;
                vBasLi.Add(mod);
            }
            // Abst is never changed here, so RealRast equals the requested raster when this method
            // is used. The last gaps may be shorter than Abst.
            float ist = strecke - mod;
            if (ist > Abst)
            {
                mod += ist / 2;
                vBasLi.Add(mod);
            }

            // The end of the stretch is always a point, so both edges of the bound get a grid
            // line.
            vBasLi.Add(strecke);
            return vBasLi.ToArray();
        }
        /// <summary>
        /// Generiert das 2-dimensionales Array von Punkten. Das Raster kann (wenn die Angeforderte Eigenschaft gesetzt ist) angepasst werden.
        /// Ansonsten wird das Raster von dieser Methode (in X und Y) so festgelegt, dass die gesamten Abstände zwischen 2 Punkte <b><i>gleich</i></b> sind und
        /// den Wunschvariablen am nahesten ist. Die Werte werden jedenfalls im <i>Read-Only</i> Varaiblen <b><i>RealRastX und RealRastY</i></b> fest gehaltten.
        /// </summary>
        /// <param name="bound"></param>
        /// <returns></returns>
        private static PointF[,] genBasPoints(RectangleF bound)
        {
            float[] schEckenX;
            float x = rastX;
            // PassRaster picks an even spacing that may be narrower than the requested one.
            // Otherwise the requested spacing is kept and only the last gaps shrink.
            if (PassRaster)
            {
                schEckenX = gibKetteVerteilt(bound.Width, ref x);
            }
            else
            {
                schEckenX = gibKetteGenau(bound.Width, ref x);
            }
            int xCount = schEckenX.Length;
            RealRastX = x;

            float[] schEckenY;
            float y = rastY;
            if (PassRaster)
            {
                schEckenY = gibKetteVerteilt(bound.Height, ref y);
            }
            else
            {
                schEckenY = gibKetteGenau(bound.Height, ref y);
            }

            int yCount = schEckenY.Length;
            RealRastY = y;

            // The first index is the X column and the second the Y row; getAnkerPosition reads the
            // grid in this layout.
            PointF[,] basPts = new PointF[xCount, yCount];
            for (int i = 0; i < xCount; i++)
            {
                for (int j = 0; j < yCount; j++)
                {
                    // Grid coordinates are offsets from the bound's corner, so they are shifted
                    // back to absolute positions.
                    basPts[i, j] = new PointF(bound.X + schEckenX[i], bound.Y + schEckenY[j]);
                }
            }
            return basPts;
        }

    }

    #region Hilfsclass PointFKreuz
    /// <summary>
    /// Stellt ein Datentyp für ein zentrale Punkt mit max. 4 Nachbarn zur Rückgabe.
    /// </summary>
    enum Richt { R, L, T, B};
    class PointFKreuz
    {
        /// <summary>
        /// Leere Konstruktor
        /// </summary>
        public PointFKreuz() { }
        /// <summary>
        /// Konstruktor mit zentrale Punkt
        /// </summary>
        /// <param name="mittPoint">Zentrale Punkt als null fähiger <b><i>PointF</i></b> </param>
        public PointFKreuz(PointF? mittPoint)
        {
            this.PointMitt = mittPoint;
        }
        
        /// <summary>
        /// Der zentrale Punkt
        /// </summary>
        public PointF? PointMitt { get; set; }
        /// <summary>
        /// Punkt links vom zentrale Punkt.
        /// </summary>
        public PointF? PointL { get; set; }
        /// <summary>
        /// Punkt links vom zentrale Punkt. Wenn es keine PointL gibt, dann wird zentrale Punkt zurückgegeben.
        /// </summary>
        public PointF? RelPointL
        {
            get
            {
                if (PointL != null) return PointL;
                else return PointMitt;
            }
            // The setter writes to the side point when one exists and otherwise to the centre.
            // Assigning null can therefore remove the centre point itself.
            set
            {
                if (PointL != null) PointL = value;
                else PointMitt = value;
            }
        }

        /// <summary>
        /// Punkt rechts vom zentrale Punkt.
        /// </summary>
        public PointF? PointR { get; set; }
        /// <summary>
        /// Punkt rechts vom zentrale Punkt. Wenn es keine PointR gibt, dann wird zentrale Punkt zurückgegeben.
        /// </summary>
        public PointF? RelPointR
        {
            get
            {
                if (PointR != null) return PointR;
                else return PointMitt;
            }
            set
            {
                if (PointR != null) PointR = value;
                else PointMitt = value;
            }
        }
        /// <summary>
        /// Punkt von oben gesehen. vom zentrale Punkt.
        /// </summary>
        public PointF? PointT { get; set; }
        /// <summary>
        /// Punkt von oben gesehen. vom zentrale Punkt. Wenn es keine PointT gibt, dann wird zentrale Punkt zurückgegeben.
        /// </summary>
        public PointF? RelPointT
        {
            get
            {
                if (PointT != null) return PointT;
                else return PointMitt;
            }
            set
            {
                if (PointT != null) PointT = value;
                else PointMitt = value;
            }
        }
        /// <summary>
        /// Punkt von unter gesehen vom zentrale Punkt.
        /// </summary>
        public PointF? PointB { get; set; }
        /// <summary>
        /// Punkt von unter gesehen vom zentrale Punkt. Wenn es keine PointB gibt, dann wird zentrale Punkt zurückgegeben.
        /// </summary>
        public PointF? RelPointB
        {
            get
            {
                if (PointB != null) return PointB;
                else return PointMitt;
            }
            set
            {
                if (PointB != null) PointB = value;
                else PointMitt = value;
            }
        }

        public RectangleF Bereich { get; set; }

        public PointF[] GetPoints()
        {
            List<PointF> pl = new List<PointF>();
            if (PointMitt != null)
                pl.Add(PointMitt.Value);
            if (PointL != null)
                pl.Add(PointL.Value);
            if (PointR != null)
                pl.Add(PointR.Value);
            if (PointT != null)
                pl.Add(PointT.Value);
            if (PointB != null)
                pl.Add(PointB.Value);
            // Returns null instead of an empty array when nothing is set; callers check for null.
            if (pl.Count > 0)
                return pl.ToArray();
            else return null;
        }
    }
    #endregion


    #endregion


}
