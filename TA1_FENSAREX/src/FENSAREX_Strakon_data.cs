/*
 * Reads a wall description from an XML transfer file into a two-layer wall model. It then turns
 * the chosen interior contour and the first exterior contour into integer millimetre arrays for
 * callers, and later writes computed TA-H and TA-D placement points back into the same file.
 * get_data_from_XML runs get_Strakondaten, which builds FTWall from the Geometries section, and
 * runs make_Element only on success; make_Element multiplies file values by 10 and shifts every
 * array so that no exported coordinate is negative. The shift is kept in Add_X and Add_Y, and
 * set_data_to_XML depends on it because add_TA_XML subtracts it again so the written points land
 * in the file's own coordinates. XML_File must be set before either call, and the read should come
 * before the write so the shift matches the file.
 */
using System;
using System.IO;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Globalization;


namespace TA1_FENSAREX
{
    /// <summary>
    /// Results of a read or write are reported through errorID instead of a return value; when a
    /// later read fails, the exported arrays and the shift keep the values of the last successful
    /// read.
    /// </summary>
    public class FENSAREX_Strakon_data        // dataoutput
    {
        private int _errorID;
        private string _XML_File;
        private string _ElementName;
        private int _Add_X;
        private int _Add_Y;

        /// <summary>
        /// The Interior* arrays describe only the contour selected by _InteriorActContour. Each
        /// polygon row is one point (X, Y), and each opening or strengthening row is (X, Y, length,
        /// height, last column), all in millimetres after the shift.
        /// </summary>
        private int _InteriorContours;
        private int _InteriorActContour;
        private int _InteriorThickness;
        private int[,] _InteriorPoly;
        private int[,] _InteriorOpenings;
        private int[,] _InteriorStrengthenings;
        /// <summary>
        /// Exterior arrays come only from the exterior layer's first contour, though every exterior
        /// contour takes part in computing the shift.
        /// </summary>
        private int _ExteriorThickness;
        private int[,] _ExteriorPoly;
        private int _InsulatingThickness;
        private int _InSituConcreteThickness;
        private int[,] _ExteriorOpenings;

        /// <summary>
        /// Name and point arrays are paired by index: entry i of a name array labels point i, and
        /// for a write each name array needs at least as many entries as its point array.
        /// </summary>
        private string[] _NameTAH;
        private PointF[] _Points_TAH;
        private string[] _NameTAD;
        private PointF[] _Points_TAD;

        /// <summary>
        /// Scratch holders for the parse in get_Strakondaten; each is replaced by a fresh object
        /// before it is filled, so objects already added to the model are not changed by the next
        /// iteration.
        /// </summary>
        private XmlNode WN_temp;
        private PointF tempPointF = new PointF();
        private List<PointF> tempPoints;
        private WallParts tempParts;
        private WallContour tempContour;
        private WallLayer tempLayer;

        /// <summary>
        /// FTWall is the parsed wall that make_Element reads; it is replaced only when a file has
        /// both an interior and an exterior layer node.
        /// </summary>
        private SanwichWall FTWall;
        private XmlNode WN_TransferData;
        private XmlNode WN_Geometries;

        /// <summary>
        /// Nodes from the last parse, kept only as working variables of get_Strakondaten.
        /// </summary>
        private XmlNode WN_InteriorLayer;
        private XmlNode WN_InteriorLayerCentroid;
        private XmlNode WN_InteriorLayerContours;

        private XmlNode WN_ExteriorLayer;
        private XmlNode WN_ExteriorLayerCentroid;
        private XmlNode WN_ExteriorLayerContours;

        /// <summary>
        /// The two layer nodes whose presence decides whether a loaded file is accepted.
        /// </summary>
        private XmlNode TestNode1;
        private XmlNode TestNode2;

        /// <summary>
        /// 0 means the last read or write succeeded. get_Strakondaten resets it to 0 on each read,
        /// and add_TA_XML on each write.
        /// </summary>
        [Category("generally"), Description("ErrorID 0=no error 1=xml-file read-error 2=xml-file write-error 3=calculation error")]
        public int errorID { get { return _errorID; } }

        /// <summary>
        /// Used as both the source of get_data_from_XML and the target of set_data_to_XML, which
        /// overwrites the file in place.
        /// </summary>
        [Category("generally"), Description("The FENSAREX Strakon xml-file.")]
        public string XML_File { get { return _XML_File; } set { _XML_File = value; } }

        /// <summary>
        /// Comes from the FlexPartName attribute, is "-" when that attribute is missing, and is
        /// "Element1" before any successful read.
        /// </summary>
        [Category("element"), Description("The name of the element.")]
        public string ElementName { get { return _ElementName; } }
        /// <summary>
        /// Shift in millimetres added to every exported X. make_Element recomputes it on each
        /// successful read, so a value set here lasts only until the next read, while add_TA_XML
        /// subtracts a tenth of it from each written X.
        /// </summary>
        [Category("element"), Description("Correction in X direction.")]
        public int Add_X { get { return _Add_X; } set { _Add_X = value; } }
        /// <summary>
        /// Same rule as Add_X, applied to every exported and written Y.
        /// </summary>
        [Category("element"), Description("Correction in Y direction.")]
        public int Add_Y { get { return _Add_Y; } set { _Add_Y = value; } }

        /// <summary>
        /// Counts only child elements named Contour under the interior layer's Contours node.
        /// </summary>
        [Category("element"), Description("No. of interior contours.")]
        public int InteriorContours { get { return _InteriorContours; } }
        /// <summary>
        /// Picks which interior contour is exported; an index at or beyond InteriorContours is
        /// reset to 0 on the next read.
        /// </summary>
        [Category("element"), Description("Active index of interior contour.")]
        public int InteriorActContour { get { return _InteriorActContour; } set { _InteriorActContour = value; } }

        /// <summary>
        /// Taken from the selected contour's own Thickness attribute, not the layer's, multiplied
        /// by 10 and truncated.
        /// </summary>
        [Category("Geometrie"), Description("Thickness of interior layer in mm.")]
        public int InteriorThickness { get { return _InteriorThickness; } }
        /// <summary>
        /// Like the other array getters, this hands out the field's array itself, so changes a
        /// caller makes alter the data this object holds until the next read replaces it.
        /// </summary>
        [Category("Geometrie"), Description("Polygon interior layer in mm (X,Y).")]
        public int[,] InteriorPoly { get { return _InteriorPoly; } }
        /// <summary>
        /// Null when the selected contour has no openings; the last column is 0 here, which marks
        /// the interior layer.
        /// </summary>
        [Category("Geometrie"), Description("Data of openings for interior layer in mm (X,Y,L,H,0).")]
        public int[,] InteriorOpenings { get { return _InteriorOpenings; } }
        /// <summary>
        /// Null when the selected contour has no strengthenings; the last column holds each
        /// strengthening's own thickness times 10.
        /// </summary>
        [Category("Geometrie"), Description("Data of strengthenings for interior layer in mm (X,Y,L,H,D).")]
        public int[,] InteriorStrengthenings { get { return _InteriorStrengthenings; } }
        /// <summary>
        /// Taken from the first exterior contour's Thickness attribute, times 10 and truncated.
        /// </summary>
        [Category("Geometrie"), Description("Thickness of exterior layer in mm.")]
        public int ExteriorThickness { get { return _ExteriorThickness; } }
        [Category("Geometrie"), Description("Polygon exterior layer in mm (X,Y).")]
        public int[,] ExteriorPoly { get { return _ExteriorPoly; } }
        /// <summary>
        /// Not read from the file: it is the wall thickness minus both layer thicknesses, so it is
        /// negative when the layers add up to more than the wall.
        /// </summary>
        [Category("Geometrie"), Description("Thickness of insulating layer in mm.")]
        public int InsulatingThickness { get { return _InsulatingThickness; } }
        /// <summary>
        /// make_Element sets this to 0 on every successful read.
        /// </summary>
        [Category("Geometrie"), Description("Thickness of inSituConcrete layer in mm.")]
        public int InSituConcreteThickness { get { return _InSituConcreteThickness; } }
        /// <summary>
        /// Null when the first exterior contour has no openings; the last column is 1 here, which
        /// marks the exterior layer.
        /// </summary>
        [Category("Geometrie"), Description("Data of openings for exterior layer in mm (X,Y,L,H,1).")]
        public int[,] ExteriorOpenings { get { return _ExteriorOpenings; } }


        /// <summary>
        /// Read by set_data_to_XML as the Name attribute of each Part under Needles.
        /// </summary>
        [Category("TA_H"), Description("The name of the TA-H.")]
        public string[] NameTAH { get { return _NameTAH; } set { _NameTAH = value; } }
        /// <summary>
        /// Expected in file units within the shifted frame, because a tenth of Add_X and Add_Y is
        /// subtracted before writing under Needles.
        /// </summary>
        [Category("TA_H"), Description("The points of TA-H anchors.")]
        public PointF[] Points_TAH { get { return _Points_TAH; } set { _Points_TAH = value; } }

        /// <summary>
        /// Read by set_data_to_XML as the Name attribute of each Part under Anchors.
        /// </summary>
        [Category("TA_D"), Description("The name of the TA-D.")]
        public string[] NameTAD { get { return _NameTAD; } set { _NameTAD = value; } }
        /// <summary>
        /// Written under Anchors with the same shift removal as Points_TAH.
        /// </summary>
        [Category("TA_D"), Description("The points of TA-D anchors.")]
        public PointF[] Points_TAD { get { return _Points_TAD; } set { _Points_TAD = value; } }


        /// <summary>
        /// Leaves every array null and errorID at 0 until the first read.
        /// </summary>
        public FENSAREX_Strakon_data()
        {
            _ElementName = "Element1";
        }

        /// <summary>
        /// Rereads the whole file on each call. When the read fails, make_Element is skipped and
        /// the exported values from the previous successful read stay in place.
        /// </summary>
        public void get_data_from_XML()
        {
            get_Strakondaten(_XML_File);
            if (_errorID <= 0) make_Element();
        }

        /// <summary>
        /// Points_TAH and Points_TAD must both be set, even to empty arrays, because add_TA_XML
        /// takes their lengths.
        /// </summary>
        public void set_data_to_XML()
        {
            add_TA_XML(_XML_File, _NameTAH, _Points_TAH, _NameTAD, _Points_TAD);
        }

        /// <summary>
        /// Returns the axis-aligned bounding box of the points as four corners in the order
        /// (minX,minY), (maxX,minY), (maxX,maxY), (minX,maxY). For example, (0,0), (10,5) and (3,8)
        /// give (0,0), (10,0), (10,8), (0,8).
        /// </summary>
        private List<PointF> getRect(List<PointF> Pts)
        {
            List<PointF> tmpList = new List<PointF>();
            PointF tmpPt;

            // The ±50000 start values act as empty extremes; with no points the result is the
            // inverted box with corners (50000,50000), (−50000,50000), (−50000,−50000),
            // (50000,−50000).
            double dxMax = -50000.0;
            double dyMax = -50000.0;
            double dxMin = +50000.0;
            double dyMin = +50000.0;
            for (int i = 0; i < Pts.Count; i++)
            {
                dxMax = Math.Max(dxMax, Pts[i].X);
                dyMax = Math.Max(dyMax, Pts[i].Y);
                dxMin = Math.Min(dxMin, Pts[i].X);
                dyMin = Math.Min(dyMin, Pts[i].Y);
            }

            // Corners go round the box so that consecutive points share either X or Y, which is
            // the pattern isRectangle counts.
            tmpPt = new PointF();
            tmpPt.X = (float)dxMin;
            tmpPt.Y = (float)dyMin;
            tmpList.Add(tmpPt);

            tmpPt = new PointF();
            tmpPt.X = (float)dxMax;
            tmpPt.Y = (float)dyMin;
            tmpList.Add(tmpPt);

            tmpPt = new PointF();
            tmpPt.X = (float)dxMax;
            tmpPt.Y = (float)dyMax;
            tmpList.Add(tmpPt);

            tmpPt = new PointF();
            tmpPt.X = (float)dxMin;
            tmpPt.Y = (float)dyMax;
            tmpList.Add(tmpPt);


            return tmpList;
        }

        /// <summary>
        /// Returns def when the node is null or lacks the attribute, so optional attributes and
        /// missing child elements such as Centroid read as their default.
        /// </summary>
        private string ExsistAttrib(XmlNode nod, string name, string def)
        {
            string strAtt = def;
            if (nod != null)
                if (nod.Attributes[name] != null)
                {
                    strAtt = nod.Attributes[name].Value;
                }
            return strAtt;
        }

        /// <summary>
        /// Parses with the invariant culture and NumberStyles.Any, so "12.5" reads as 12.5 on any
        /// system locale and "1,250" as 1250; text that does not parse, including an empty value,
        /// gives 0.
        /// </summary>
        private double get_pars(string STRvalue)
        {
            double dblValue;

            if (!double.TryParse(STRvalue, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out dblValue))
            {
                dblValue = 0;
            }

            return dblValue;
        }

        /// <summary>
        /// Must run only after a successful get_Strakondaten, since it reads FTWall's interior and
        /// exterior layers directly; it expects at least one contour in each layer.
        /// </summary>
        private void make_Element()
        {

            _ElementName = FTWall.WallName;
            _InteriorContours = FTWall.Interior.Contour.Count;
            // Cleared first because the arrays below are created only when parts exist; without
            // this, arrays from a previous file would survive a read of a file that has none.
            _InteriorOpenings = null;
            _InteriorStrengthenings = null;
            _ExteriorOpenings = null;
            // Keeps the chosen index valid when the new file has fewer interior contours than the
            // last one.
            if (_InteriorActContour >= _InteriorContours) _InteriorActContour = 0;
            // Multiplied by 10, then truncated toward zero: a thickness of 7.25 becomes 72, not
            // 73.
            _InteriorThickness = (int)(FTWall.Interior.Contour[_InteriorActContour].Thickness * 10);
            // One row per contour point with columns X and Y, converted the same way.
            _InteriorPoly = new int[FTWall.Interior.Contour[_InteriorActContour].Points.Count, 2];
            for (int i = 0; i < FTWall.Interior.Contour[_InteriorActContour].Points.Count; i++)
            {
                _InteriorPoly[i, 0] = (int)(FTWall.Interior.Contour[_InteriorActContour].Points[i].X * 10);
                _InteriorPoly[i, 1] = (int)(FTWall.Interior.Contour[_InteriorActContour].Points[i].Y * 10);
            }

            // dOS holds X, Y, length and height of one part's bounding rectangle, already in
            // millimetres.
            int[] dOS;
            if (FTWall.Interior.Contour[_InteriorActContour].Opening.Count > 0)
            {
                _InteriorOpenings = new int[FTWall.Interior.Contour[_InteriorActContour].Opening.Count, 5];
                for (int i = 0; i < FTWall.Interior.Contour[_InteriorActContour].Opening.Count; i++)
                {
                    dOS = dataOS(FTWall.Interior.Contour[_InteriorActContour].Opening[i].Points);
                    _InteriorOpenings[i, 0] = dOS[0];
                    _InteriorOpenings[i, 1] = dOS[1];
                    _InteriorOpenings[i, 2] = dOS[2];
                    _InteriorOpenings[i, 3] = dOS[3];
                    // Column 4 marks interior openings with 0; exterior openings get 1 further
                    // down.
                    _InteriorOpenings[i, 4] = 0;
                }
            }
            if (FTWall.Interior.Contour[_InteriorActContour].Strengthening.Count > 0)
            {
                _InteriorStrengthenings = new int[FTWall.Interior.Contour[_InteriorActContour].Strengthening.Count, 5];
                for (int i = 0; i < FTWall.Interior.Contour[_InteriorActContour].Strengthening.Count; i++)
                {
                    dOS = dataOS(FTWall.Interior.Contour[_InteriorActContour].Strengthening[i].Points);
                    _InteriorStrengthenings[i, 0] = dOS[0];
                    _InteriorStrengthenings[i, 1] = dOS[1];
                    _InteriorStrengthenings[i, 2] = dOS[2];
                    _InteriorStrengthenings[i, 3] = dOS[3];
                    // For strengthenings, column 4 carries their own thickness instead of a layer
                    // marker.
                    _InteriorStrengthenings[i, 4] = (int)(FTWall.Interior.Contour[_InteriorActContour].Strengthening[i].Thickness * 10);
                }
            }
            // Only the first exterior contour is exported, whatever InteriorActContour selects.
            _ExteriorThickness = (int)(FTWall.Exterior.Contour[0].Thickness * 10);
            _ExteriorPoly = new int[FTWall.Exterior.Contour[0].Points.Count, 2];
            for (int i = 0; i < FTWall.Exterior.Contour[0].Points.Count; i++)
            {
                _ExteriorPoly[i, 0] = (int)(FTWall.Exterior.Contour[0].Points[i].X * 10);
                _ExteriorPoly[i, 1] = (int)(FTWall.Exterior.Contour[0].Points[i].Y * 10);
            }

            if (FTWall.Exterior.Contour[0].Opening.Count > 0)
            {
                _ExteriorOpenings = new int[FTWall.Exterior.Contour[0].Opening.Count, 5];
                for (int i = 0; i < FTWall.Exterior.Contour[0].Opening.Count; i++)
                {
                    dOS = dataOS(FTWall.Exterior.Contour[0].Opening[i].Points);

                    _ExteriorOpenings[i, 0] = dOS[0];
                    _ExteriorOpenings[i, 1] = dOS[1];
                    _ExteriorOpenings[i, 2] = dOS[2];
                    _ExteriorOpenings[i, 3] = dOS[3];
                    _ExteriorOpenings[i, 4] = 1;
                }
            }

            _InSituConcreteThickness = 0;
            // Uses the layer-level Thickness attributes, not contour thicknesses: wall 30,
            // exterior 7 and interior 8 give (30 − 7 − 8) × 10 = 150.
            _InsulatingThickness = (int)((FTWall.WallThickness - FTWall.Exterior.Thickness - FTWall.Interior.Thickness) * 10);

            // Start high so the first point sets the minimum; a minimum of 50000 or more ends as
            // no shift below.
            _Add_X = 50000;
            _Add_Y = 50000;
            // Minimum over every contour point of both layers, not only the exported contours, and
            // not over the opening or strengthening corners.
            for (int i = 0; i < FTWall.Interior.Contour.Count; i++)
            {
                for (int j = 0; j < FTWall.Interior.Contour[i].Points.Count; j++)
                {
                    _Add_X = System.Math.Min(_Add_X, (int)(FTWall.Interior.Contour[i].Points[j].X * 10));
                    _Add_Y = System.Math.Min(_Add_Y, (int)(FTWall.Interior.Contour[i].Points[j].Y * 10));
                }
            }
            for (int i = 0; i < FTWall.Exterior.Contour.Count; i++)
            {
                for (int j = 0; j < FTWall.Exterior.Contour[i].Points.Count; j++)
                {
                    _Add_X = System.Math.Min(_Add_X, (int)(FTWall.Exterior.Contour[i].Points[j].X * 10));
                    _Add_Y = System.Math.Min(_Add_Y, (int)(FTWall.Exterior.Contour[i].Points[j].Y * 10));
                }
            }
            // A negative minimum becomes a positive shift and a non-negative one means no shift: a
            // minimum X of −1234 and a minimum Y of 50 give Add_X 1234 and Add_Y 0.
            if (_Add_X < 0) { _Add_X *= -1; } else { _Add_X = 0; }
            if (_Add_Y < 0) { _Add_Y *= -1; } else { _Add_Y = 0; }

            // Adds the shift to every X and Y column so the smallest coordinate among all contours
            // becomes 0; lengths, heights and column 4 stay unchanged.
            if ((_Add_X > 0) || (_Add_Y > 0))
            {
                for (int i = 0; i < _InteriorPoly.GetLength(0); i++)
                {
                    _InteriorPoly[i, 0] += _Add_X;
                    _InteriorPoly[i, 1] += _Add_Y;
                }
                if (_InteriorOpenings != null)
                {
                    for (int i = 0; i < _InteriorOpenings.GetLength(0); i++)
                    {
                        _InteriorOpenings[i, 0] += _Add_X;
                        _InteriorOpenings[i, 1] += _Add_Y;
                    }
                }
                if (_InteriorStrengthenings != null)
                {
                    for (int i = 0; i < _InteriorStrengthenings.GetLength(0); i++)
                    {
                        _InteriorStrengthenings[i, 0] += _Add_X;
                        _InteriorStrengthenings[i, 1] += _Add_Y;
                    }
                }
                for (int i = 0; i < _ExteriorPoly.GetLength(0); i++)
                {
                    _ExteriorPoly[i, 0] += _Add_X;
                    _ExteriorPoly[i, 1] += _Add_Y;
                }
                if (_ExteriorOpenings != null)
                {
                    for (int i = 0; i < _ExteriorOpenings.GetLength(0); i++)
                    {
                        _ExteriorOpenings[i, 0] += _Add_X;
                        _ExteriorOpenings[i, 1] += _Add_Y;
                    }
                }
            }
        }

        /// <summary>
        /// Fills FTWall from the file at pf and sets _errorID to 1 when the file cannot be loaded
        /// or lacks either layer; on that path FTWall is left unchanged.
        /// </summary>
        private void get_Strakondaten(string pf)
        {
            // Reset first so errorID describes only this read.
            _errorID = 0;
            XmlDocument X_DOC = new XmlDocument();
            // With no resolver, references in the file to external DTDs or entities are not
            // fetched while loading.
            X_DOC.XmlResolver = null;
            try
            {
                // Any load failure, such as a missing file or malformed XML, is caught and turned
                // into error 1.
                X_DOC.Load(pf);
            }
            catch
            {
                _errorID = 1;
            }

            if (_errorID == 0)
            {


                TestNode1 = X_DOC.SelectSingleNode("//TransferData/Geometries/InteriorLayer");
                TestNode2 = X_DOC.SelectSingleNode("//TransferData/Geometries/ExteriorLayer");

                // Both layer nodes must exist before a new wall is built.
                if ((TestNode1 != null) && (TestNode2 != null))
                {
                    FTWall = new SanwichWall();

                    WN_TransferData = X_DOC.SelectSingleNode("//TransferData");
                    FTWall.WallName = ExsistAttrib(WN_TransferData, "FlexPartName", "-");
                    // The wall thickness feeds InsulatingThickness in make_Element.
                    FTWall.WallThickness = (float)get_pars(ExsistAttrib(WN_TransferData, "Thickness", "0"));

                    WN_Geometries = X_DOC.SelectSingleNode("//TransferData/Geometries");

                    WN_InteriorLayer = X_DOC.SelectSingleNode("//TransferData/Geometries/InteriorLayer");
                    WN_InteriorLayerCentroid = X_DOC.SelectSingleNode("//TransferData/Geometries/InteriorLayer/Centroid");
                    tempLayer = new WallLayer();
                    // Convert.ToInt16 rounds the parsed double to the nearest integer, with halves
                    // going to even, and throws for values outside the Int16 range.
                    tempLayer.MaterialIndex = System.Convert.ToInt16(get_pars(ExsistAttrib(WN_InteriorLayer, "MaterialIndex", "0")));
                    tempLayer.Thickness = (float)get_pars(ExsistAttrib(WN_InteriorLayer, "Thickness", "0"));
                    tempLayer.Weight = (float)get_pars(ExsistAttrib(WN_InteriorLayer, "Weight", "0"));
                    tempPointF = new PointF();
                    tempPointF.X = (float)get_pars(ExsistAttrib(WN_InteriorLayerCentroid, "X", "0"));
                    tempPointF.Y = (float)get_pars(ExsistAttrib(WN_InteriorLayerCentroid, "Y", "0"));
                    // A missing Centroid element gives a centroid of (0,0) through ExsistAttrib's
                    // defaults.
                    tempLayer.Centroid = tempPointF;

                    // Expects a Contours element under the interior layer; its children are walked
                    // in document order, so contour indices follow the file.
                    WN_InteriorLayerContours = X_DOC.SelectSingleNode("//TransferData/Geometries/InteriorLayer/Contours");
                    for (int i = 0; i < WN_InteriorLayerContours.ChildNodes.Count; i++)
                    {
                        // Only Contour elements count; comments, whitespace and other elements are
                        // skipped and take no index.
                        if (WN_InteriorLayerContours.ChildNodes[i].Name == "Contour")
                        {

                            tempContour = new WallContour();
                            tempContour.Thickness = (float)get_pars(ExsistAttrib(WN_InteriorLayerContours.ChildNodes[i], "Thickness", "0"));
                            tempContour.Weight = (float)get_pars(ExsistAttrib(WN_InteriorLayerContours.ChildNodes[i], "Weight", "0"));
                            // Parsed as a double and truncated toward zero, so "2.9" gives 2.
                            tempContour.bottom = (int)get_pars(ExsistAttrib(WN_InteriorLayerContours.ChildNodes[i], "bottom", "0"));

                            WN_temp = WN_InteriorLayerContours.ChildNodes[i]["Centroid"];
                            tempPointF = new PointF();
                            tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp, "X", "0"));
                            tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp, "Y", "0"));
                            tempContour.Centroid = tempPointF;


                            // Each outline needs a new list because the list object itself is
                            // stored on the contour or part; reusing one list would make every
                            // outline share the same points.
                            tempPoints = new List<PointF>();
                            // Each Contour is expected to hold a Points element; only its Point
                            // children are read, in order.
                            WN_temp = WN_InteriorLayerContours.ChildNodes[i]["Points"];
                            for (int j = 0; j < WN_temp.ChildNodes.Count; j++)
                            {
                                if (WN_temp.ChildNodes[j].Name == "Point")
                                {
                                    tempPointF = new PointF();
                                    tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[j], "X", "0"));
                                    tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[j], "Y", "0"));
                                    tempPoints.Add(tempPointF);
                                }
                            }
                            tempContour.Points = tempPoints;

                            // Strengthenings are optional and are read before openings.
                            if (WN_InteriorLayerContours.ChildNodes[i]["Strengthenings"] != null)
                            {
                                for (int j = 0; j < WN_InteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes.Count; j++)
                                {
                                    if (WN_InteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j].Name == "Strengthening")
                                    {
                                        // Strengthenings carry weight, bottom, centroid and corner
                                        // points.
                                        tempParts = new WallParts();
                                        tempParts.Thickness = (float)get_pars(ExsistAttrib(WN_InteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j], "Thickness", "0"));
                                        tempParts.Weight = (float)get_pars(ExsistAttrib(WN_InteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j], "Weight", "0"));
                                        tempParts.bottom = (int)get_pars(ExsistAttrib(WN_InteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j], "bottom", "0"));
                                        WN_temp = WN_InteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j]["Centroid"];
                                        tempPointF = new PointF();
                                        tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp, "X", "0"));
                                        tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp, "Y", "0"));
                                        tempParts.Centroid = tempPointF;


                                        tempPoints = new List<PointF>();
                                        WN_temp = WN_InteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j]["Points"];
                                        for (int k = 0; k < WN_temp.ChildNodes.Count; k++)
                                        {
                                            if (WN_temp.ChildNodes[k].Name == "Point")
                                            {
                                                tempPointF = new PointF();
                                                tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[k], "X", "0"));
                                                tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[k], "Y", "0"));
                                                tempPoints.Add(tempPointF);
                                            }
                                        }
                                        // An outline with more than four points is replaced by its
                                        // bounding box. Outlines of four or fewer points are kept
                                        // as given, and dataOS later boxes any that are not
                                        // axis-aligned rectangles.
                                        if (tempPoints.Count > 4) { tempPoints = getRect(tempPoints); }
                                        tempParts.Points = tempPoints;
                                        tempContour.Strengthening.Add(tempParts);

                                    }
                                }

                            }
                            // Openings are optional, and unlike strengthenings they have no weight
                            // or centroid read.
                            if (WN_InteriorLayerContours.ChildNodes[i]["Openings"] != null)
                            {
                                for (int j = 0; j < WN_InteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes.Count; j++)
                                {
                                    if (WN_InteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes[j].Name == "Opening")
                                    {
                                        tempParts = new WallParts();
                                        tempParts.Thickness = (float)get_pars(ExsistAttrib(WN_InteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes[j], "Thickness", "0"));
                                        tempParts.bottom = (int)get_pars(ExsistAttrib(WN_InteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes[j], "bottom", "0"));

                                        tempPoints = new List<PointF>();
                                        WN_temp = WN_InteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes[j]["Points"];
                                        for (int k = 0; k < WN_temp.ChildNodes.Count; k++)
                                        {
                                            if (WN_temp.ChildNodes[k].Name == "Point")
                                            {
                                                tempPointF = new PointF();
                                                tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[k], "X", "0"));
                                                tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[k], "Y", "0"));
                                                tempPoints.Add(tempPointF);
                                            }
                                        }
                                        if (tempPoints.Count > 4) { tempPoints = getRect(tempPoints); }
                                        tempParts.Points = tempPoints;
                                        tempContour.Opening.Add(tempParts);

                                    }
                                }

                            }
                            // Added only after all its parts are read, so contour indices match
                            // the order of the Contour elements.
                            tempLayer.Contour.Add(tempContour);
                        }
                    }
                    // The interior layer is complete at this point; tempLayer is then replaced by
                    // a new object for the exterior.
                    FTWall.Interior = tempLayer;

                    // The exterior layer is read with the same steps and defaults as the interior
                    // one.
                    WN_ExteriorLayer = X_DOC.SelectSingleNode("//TransferData/Geometries/ExteriorLayer");
                    WN_ExteriorLayerCentroid = X_DOC.SelectSingleNode("//TransferData/Geometries/ExteriorLayer/Centroid");
                    tempLayer = new WallLayer();
                    tempLayer.MaterialIndex = System.Convert.ToInt16(get_pars(ExsistAttrib(WN_ExteriorLayer, "MaterialIndex", "0")));
                    tempLayer.Thickness = (float)get_pars(ExsistAttrib(WN_ExteriorLayer, "Thickness", "0"));
                    tempLayer.Weight = (float)get_pars(ExsistAttrib(WN_ExteriorLayer, "Weight", "0"));
                    tempPointF = new PointF();
                    tempPointF.X = (float)get_pars(ExsistAttrib(WN_ExteriorLayerCentroid, "X", "0"));
                    tempPointF.Y = (float)get_pars(ExsistAttrib(WN_ExteriorLayerCentroid, "Y", "0"));
                    tempLayer.Centroid = tempPointF;

                    // Expects a Contours element under the exterior layer as well.
                    WN_ExteriorLayerContours = X_DOC.SelectSingleNode("//TransferData/Geometries/ExteriorLayer/Contours");
                    for (int i = 0; i < WN_ExteriorLayerContours.ChildNodes.Count; i++)
                    {
                        if (WN_ExteriorLayerContours.ChildNodes[i].Name == "Contour")
                        {

                            tempContour = new WallContour();
                            tempContour.Thickness = (float)get_pars(ExsistAttrib(WN_ExteriorLayerContours.ChildNodes[i], "Thickness", "0"));
                            tempContour.Weight = (float)get_pars(ExsistAttrib(WN_ExteriorLayerContours.ChildNodes[i], "Weight", "0"));
                            tempContour.bottom = (int)get_pars(ExsistAttrib(WN_ExteriorLayerContours.ChildNodes[i], "bottom", "0"));

                            WN_temp = WN_ExteriorLayerContours.ChildNodes[i]["Centroid"];
                            tempPointF = new PointF();
                            tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp, "X", "0"));
                            tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp, "Y", "0"));
                            tempContour.Centroid = tempPointF;


                            tempPoints = new List<PointF>();
                            WN_temp = WN_ExteriorLayerContours.ChildNodes[i]["Points"];
                            for (int j = 0; j < WN_temp.ChildNodes.Count; j++)
                            {
                                if (WN_temp.ChildNodes[j].Name == "Point")
                                {
                                    tempPointF = new PointF();
                                    tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[j], "X", "0"));
                                    tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[j], "Y", "0"));
                                    tempPoints.Add(tempPointF);
                                }
                            }
                            tempContour.Points = tempPoints;

                            if (WN_ExteriorLayerContours.ChildNodes[i]["Strengthenings"] != null)
                            {
                                for (int j = 0; j < WN_ExteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes.Count; j++)
                                {
                                    if (WN_ExteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j].Name == "Strengthening")
                                    {
                                        tempParts = new WallParts();
                                        tempParts.Thickness = (float)get_pars(ExsistAttrib(WN_ExteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j], "Thickness", "0"));
                                        tempParts.Weight = (float)get_pars(ExsistAttrib(WN_ExteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j], "Weight", "0"));
                                        tempParts.bottom = (int)get_pars(ExsistAttrib(WN_ExteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j], "bottom", "0"));
                                        WN_temp = WN_ExteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j]["Centroid"];
                                        tempPointF = new PointF();
                                        tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp, "X", "0"));
                                        tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp, "Y", "0"));
                                        tempParts.Centroid = tempPointF;

                                        tempPoints = new List<PointF>();
                                        WN_temp = WN_ExteriorLayerContours.ChildNodes[i]["Strengthenings"].ChildNodes[j]["Points"];
                                        for (int k = 0; k < WN_temp.ChildNodes.Count; k++)
                                        {
                                            if (WN_temp.ChildNodes[k].Name == "Point")
                                            {
                                                tempPointF = new PointF();
                                                tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[k], "X", "0"));
                                                tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[k], "Y", "0"));
                                                tempPoints.Add(tempPointF);
                                            }
                                        }
                                        // Same bounding-box rule for exterior strengthenings with
                                        // more than four points.
                                        if (tempPoints.Count > 4) { tempPoints = getRect(tempPoints); }
                                        tempParts.Points = tempPoints;
                                        tempContour.Strengthening.Add(tempParts);

                                    }
                                }

                            }
                            if (WN_ExteriorLayerContours.ChildNodes[i]["Openings"] != null)
                            {
                                for (int j = 0; j < WN_ExteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes.Count; j++)
                                {
                                    if (WN_ExteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes[j].Name == "Opening")
                                    {
                                        tempParts = new WallParts();
                                        tempParts.Thickness = (float)get_pars(ExsistAttrib(WN_ExteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes[j], "Thickness", "0"));
                                        tempParts.bottom = (int)get_pars(ExsistAttrib(WN_ExteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes[j], "bottom", "0"));
                                        tempPoints = new List<PointF>();
                                        WN_temp = WN_ExteriorLayerContours.ChildNodes[i]["Openings"].ChildNodes[j]["Points"];
                                        for (int k = 0; k < WN_temp.ChildNodes.Count; k++)
                                        {
                                            if (WN_temp.ChildNodes[k].Name == "Point")
                                            {
                                                tempPointF = new PointF();
                                                tempPointF.X = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[k], "X", "0"));
                                                tempPointF.Y = (float)get_pars(ExsistAttrib(WN_temp.ChildNodes[k], "Y", "0"));
                                                tempPoints.Add(tempPointF);
                                            }
                                        }
                                        // Same bounding-box rule for exterior openings with more
                                        // than four points.
                                        if (tempPoints.Count > 4) { tempPoints = getRect(tempPoints); }
                                        tempParts.Points = tempPoints;
                                        tempContour.Opening.Add(tempParts);

                                    }
                                }

                            }
                            tempLayer.Contour.Add(tempContour);
                        }
                    }
                    // FTWall now holds both layers, and make_Element can run on it.
                    FTWall.Exterior = tempLayer;
                }
                else
                {
                    // Reached when either layer node is missing from a file that did load.
                    _errorID = 1;
                }
            }
            else
            {
                _errorID = 1;
            }
        }

        /// <summary>
        /// Rewrites the Needles and Anchors sections under CalculationResults in the file at
        /// pathfile and saves it in place. It sets errorID 2 when the file does not exist or has no
        /// TransferData/Geometries element. Load here is outside any try, so a file that cannot be
        /// parsed raises an exception from this method instead of setting errorID.
        /// </summary>
        private void add_TA_XML(string pathfile, string[] TAH_Name, PointF[] TAH_List, string[] TAD_Name, PointF[] TAD_List)
        {
            _errorID = 0;
            XmlNode WN;
            XmlNode WN_New;
            XmlDocument X_DOC = new XmlDocument();
            // Same resolver setting as in the read.
            X_DOC.XmlResolver = null;



            if (File.Exists(pathfile))
            {
                X_DOC.Load(pathfile);
                WN = X_DOC.SelectSingleNode("//TransferData/Geometries");
                if (WN != null)
                {
                    // CalculationResults is created when missing; otherwise its old Needles and
                    // Anchors are removed, so each call replaces earlier results rather than
                    // adding to them.
                    WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults");
                    if (WN == null)
                    {
                        WN = X_DOC.SelectSingleNode("//TransferData");
                        if (WN != null)
                        {
                            WN_New = X_DOC.CreateElement("CalculationResults");
                            WN.AppendChild(WN_New);
                        }
                    }
                    else
                    {
                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Needles");
                        if (WN != null)
                        {
                            // RemoveAll empties the first Needles element, then the loop removes
                            // every child named Needles, so repeated sections are cleared as well.
                            WN.RemoveAll();
                            // The count is taken once before removal; counting down means removing
                            // child i never shifts a child still to be checked.
                            int AnzNW = X_DOC.SelectSingleNode("//TransferData/CalculationResults").ChildNodes.Count;
                            for (int i = AnzNW - 1; i >= 0; i--)
                            {
                                WN_New = X_DOC.SelectSingleNode("//TransferData/CalculationResults").ChildNodes[i];
                                if (WN_New.Name == "Needles")
                                { X_DOC.SelectSingleNode("//TransferData/CalculationResults").RemoveChild(WN_New); }
                            }
                        }
                        // Anchors elements are cleared the same way as Needles.
                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Anchors");
                        if (WN != null)
                        {
                            WN.RemoveAll();
                            int AnzAN = X_DOC.SelectSingleNode("//TransferData/CalculationResults").ChildNodes.Count;
                            for (int i = AnzAN - 1; i >= 0; i--)
                            {
                                WN_New = X_DOC.SelectSingleNode("//TransferData/CalculationResults").ChildNodes[i];
                                if (WN_New.Name == "Anchors")
                                { X_DOC.SelectSingleNode("//TransferData/CalculationResults").RemoveChild(WN_New); }
                            }
                        }
                    }

                    // Fresh, empty Needles and Anchors elements are appended, so each is now the
                    // only element of its name under CalculationResults.
                    WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults");
                    if (WN != null)
                    {
                        WN_New = X_DOC.CreateElement("Needles");
                        WN.AppendChild(WN_New);
                    }
                    WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults");
                    if (WN != null)
                    {
                        WN_New = X_DOC.CreateElement("Anchors");
                        WN.AppendChild(WN_New);
                    }

                    // One Part per TA-H point, in array order.
                    for (int i = 0; i < TAH_List.GetLength(0); i++)
                    {
                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Needles");
                        if (WN != null)
                        {
                            WN_New = X_DOC.CreateElement("Part");
                            WN.AppendChild(WN_New);
                        }
                        // Because Needles started empty in this call, child i is the Part just
                        // appended; TAH_Name must have an entry i for every point.
                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Needles").ChildNodes[i];
                        XmlAttribute attrib1 = X_DOC.CreateAttribute("Name");
                        attrib1.Value = TAH_Name[i];
                        WN.Attributes.Append(attrib1);

                        if (WN != null)
                        {
                            WN_New = X_DOC.CreateElement("PlacementPoint");
                            WN.AppendChild(WN_New);
                            WN_New = X_DOC.CreateElement("Orientation");
                            WN.AppendChild(WN_New);
                        }

                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Needles").ChildNodes[i]["PlacementPoint"];
                        XmlAttribute attrib2 = X_DOC.CreateAttribute("X");
                        // Removes the shift in file units and writes two decimals with a dot: X
                        // 250 with Add_X 1500 gives 250 − 150 = "100.00".
                        attrib2.Value = ((TAH_List[i].X) - ((float)_Add_X / 10)).ToString("F2", CultureInfo.InvariantCulture);
                        WN.Attributes.Append(attrib2);
                        XmlAttribute attrib3 = X_DOC.CreateAttribute("Y");
                        attrib3.Value = ((TAH_List[i].Y) - ((float)_Add_Y / 10)).ToString("F2", CultureInfo.InvariantCulture);
                        WN.Attributes.Append(attrib3);
                        XmlAttribute attrib4 = X_DOC.CreateAttribute("Z");
                        // Z and the orientation angle are written as 0 for every part.
                        attrib4.Value = "0";
                        WN.Attributes.Append(attrib4);

                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Needles").ChildNodes[i]["Orientation"];
                        XmlAttribute attrib5 = X_DOC.CreateAttribute("Angle");
                        attrib5.Value = "0";
                        WN.Attributes.Append(attrib5);


                    }
                    // Anchors are built the same way from the TA-D arrays.
                    for (int i = 0; i < TAD_List.GetLength(0); i++)
                    {
                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Anchors");
                        if (WN != null)
                        {
                            WN_New = X_DOC.CreateElement("Part");
                            WN.AppendChild(WN_New);
                        }
                        // Child i of the new Anchors element is the Part appended just above;
                        // TAD_Name needs an entry i for every point.
                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Anchors").ChildNodes[i];
                        XmlAttribute attrib1 = X_DOC.CreateAttribute("Name");
                        attrib1.Value = TAD_Name[i];
                        WN.Attributes.Append(attrib1);

                        WN_New = X_DOC.CreateElement("PlacementPoint");
                        WN.AppendChild(WN_New);
                        WN_New = X_DOC.CreateElement("Orientation");
                        WN.AppendChild(WN_New);

                        WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Anchors").ChildNodes[i]["PlacementPoint"];
                        XmlAttribute attrib2 = X_DOC.CreateAttribute("X");
                        attrib2.Value = ((TAD_List[i].X) - ((float)_Add_X / 10)).ToString("F2", CultureInfo.InvariantCulture);
                        if (WN != null) { WN.Attributes.Append(attrib2); }
                        XmlAttribute attrib3 = X_DOC.CreateAttribute("Y");
                        attrib3.Value = ((TAD_List[i].Y) - ((float)_Add_Y / 10)).ToString("F2", CultureInfo.InvariantCulture);
                        if (WN != null) { WN.Attributes.Append(attrib3); }
                        XmlAttribute attrib4 = X_DOC.CreateAttribute("Z");
                        attrib4.Value = "0";
                        if (WN != null)
                        {
                            WN.Attributes.Append(attrib4);
                            WN = X_DOC.SelectSingleNode("//TransferData/CalculationResults/Anchors").ChildNodes[i]["Orientation"];
                        }

                        XmlAttribute attrib5 = X_DOC.CreateAttribute("Angle");
                        attrib5.Value = "0";
                        if (WN != null) { WN.Attributes.Append(attrib5); }
                    }
                    // Saves over the file that was read, keeping the rest of its content.
                    X_DOC.Save(pathfile);
                }
                else
                {
                    _errorID = 2;
                }
            }
            else
            {
                _errorID = 2;
            }
        }


        /// <summary>
        /// True only for four points whose consecutive pairs, including last to first, match in
        /// exactly four of the eight X or Y comparisons, as an axis-aligned rectangle listed around
        /// its outline does. (0,0), (10,0), (10,5), (0,5) match four times; the same corners listed
        /// as (0,0), (10,5), (10,0), (0,5) match twice and fail.
        /// </summary>
        private bool isRectangle(List<PointF> tPoints)
        {
            bool isR = false;
            int anz = 0;
            // Any count other than four points fails at once.
            if (tPoints.Count != 4) return isR;
            if (tPoints[0].X == tPoints[1].X) anz++;
            if (tPoints[0].Y == tPoints[1].Y) anz++;
            if (tPoints[1].X == tPoints[2].X) anz++;
            if (tPoints[1].Y == tPoints[2].Y) anz++;
            if (tPoints[2].X == tPoints[3].X) anz++;
            if (tPoints[2].Y == tPoints[3].Y) anz++;
            if (tPoints[3].X == tPoints[0].X) anz++;
            if (tPoints[3].Y == tPoints[0].Y) anz++;
            // A box with zero width or height matches six times and zero size matches eight, so
            // both fail; that is the case in which dataOS returns null.
            if (anz == 4) { isR = true; } else { isR = false; }
            return isR;

        }

        /// <summary>
        /// Returns X, Y, length and height in millimetres. Any other outline is first replaced by
        /// its bounding box; null only when that box has no length or height. For example,
        /// corners (10,20) and (110,220) in cm give 100, 200, 1000, 2000.
        /// </summary>
        private int[] dataOS(List<PointF> tPoints)
        {
            // Start values are in millimetres because the minimum and maximum are taken after the
            // ×10 conversion.
            int tX = 50000;
            int bX = -50000;
            int tY = 50000;
            int bY = -50000;
            int[] retData = new int[4];
            // Outlines that are not axis-aligned rectangles in their listed order are replaced by
            // their bounding box.
            if (!isRectangle(tPoints)) tPoints = getRect(tPoints);
            // This second test is false only when the box has collapsed to a line or a point.
            if (isRectangle(tPoints))
            {
                for (int i = 0; i < 4; i++)
                {
                    // Each corner is converted and truncated before comparison, so an X of 12.37
                    // becomes 123.
                    tX = System.Math.Min(tX, (int)(tPoints[i].X * 10));
                    tY = System.Math.Min(tY, (int)(tPoints[i].Y * 10));
                    bX = System.Math.Max(bX, (int)(tPoints[i].X * 10));
                    bY = System.Math.Max(bY, (int)(tPoints[i].Y * 10));
                }
                retData[0] = tX;
                retData[1] = tY;
                // Length and height are differences of the extremes, so they are not negative
                // here.
                retData[2] = bX - tX;
                retData[3] = bY - tY;
                return retData;
            }
            else
            {
                return null;
            }
        }

    }
}
