/*
 * Tests reading and writing the wall exchange file. Each test writes small files into a fresh
 * temporary folder and reads them with get_data_from_XML into millimetre tables shifted by Add_X
 * and Add_Y. Anchor points go back out through set_data_to_XML. The read cases check contours,
 * thicknesses, openings kept as bounding boxes and contour selection. The error cases check that
 * errorID 1 marks a failed read and 2 a failed write, and that a later good write clears it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using TA1_FENSAREX;
using Xunit;

namespace TA1_Tests
{
    public class StrakonDataTests : IDisposable
    {
        /// <summary>
        /// Both layers share the outline from X −12.5 to 87.5 cm; the second opening has only three
        /// points.
        /// </summary>
        private const string Aussen =
            "<ExteriorLayer Thickness='8'><Contours><Contour Thickness='8'>" +
            "<Points><Point X='-12.5' Y='0'/><Point X='87.5' Y='0'/><Point X='87.5' Y='100'/><Point X='-12.5' Y='100'/></Points>" +
            "<Openings><Opening><Points><Point X='40' Y='40'/><Point X='60' Y='40'/><Point X='60' Y='70'/><Point X='40' Y='70'/></Points></Opening>" +
            "<Opening><Points><Point X='70' Y='80'/><Point X='80' Y='80'/><Point X='80' Y='90'/></Points></Opening></Openings>" +
            "</Contour></Contours></ExteriorLayer>";

        /// <summary>
        /// The first contour holds one strengthening and a five-point opening; the second contour,
        /// 50 by 40 cm, has no openings.
        /// </summary>
        private const string Innen =
            "<InteriorLayer Thickness='15'><Contours><Contour Thickness='15.07'>" +
            "<Points><Point X='-12.5' Y='0'/><Point X='87.5' Y='0'/><Point X='87.5' Y='100'/><Point X='-12.5' Y='100'/></Points>" +
            "<Strengthenings><Strengthening Thickness='5.5'><Points><Point X='0' Y='0'/><Point X='20' Y='0'/><Point X='20' Y='10'/><Point X='0' Y='10'/></Points></Strengthening></Strengthenings>" +
            "<Openings><Opening><Points><Point X='10' Y='20'/><Point X='30' Y='20'/><Point X='30' Y='50'/><Point X='20' Y='60'/><Point X='10' Y='50'/></Points></Opening></Openings>" +
            "</Contour><Contour Thickness='12'>" +
            "<Points><Point X='0' Y='0'/><Point X='50' Y='0'/><Point X='50' Y='40'/><Point X='0' Y='40'/></Points>" +
            "</Contour></Contours></InteriorLayer>";

        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder, which Dispose
        /// removes with its files.
        /// </summary>
        private readonly string ordner = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public StrakonDataTests()
        {
            Directory.CreateDirectory(ordner);
        }

        public void Dispose()
        {
            Directory.Delete(ordner, true);
        }

        private string Datei(string name, string inhalt)
        {
            string pfad = Path.Combine(ordner, name);
            // Every file carries the element name W-17 and a total thickness of 30 cm.
            File.WriteAllText(pfad, "<TransferData FlexPartName='W-17' Thickness='30'>" + inhalt + "</TransferData>");
            return pfad;
        }

        private FENSAREX_Strakon_data Gelesen()
        {
            FENSAREX_Strakon_data data = new FENSAREX_Strakon_data();
            data.XML_File = Datei("wall.xml", "<Geometries>" + Innen + Aussen + "</Geometries>");
            data.get_data_from_XML();
            Assert.Equal(0, data.errorID);
            return data;
        }

        [Fact]
        public void ReadsWallIntoShiftedMillimetreTables()
        {
            FENSAREX_Strakon_data data = Gelesen();

            Assert.Equal("W-17", data.ElementName);
            Assert.Equal(2, data.InteriorContours);
            // 15.07 cm gives 150 mm, so the fraction is dropped rather than rounded to 151.
            Assert.Equal(150, data.InteriorThickness);
            Assert.Equal(80, data.ExteriorThickness);
            // Insulation is the rest of the 300 mm total: 300 − 150 − 80 = 70.
            Assert.Equal(70, data.InsulatingThickness);
            // The outlines start at X −12.5 cm, so every X is shifted by 125 mm; for example, 87.5
            // cm becomes 875 + 125 = 1000.
            Assert.Equal(125, data.Add_X);
            Assert.Equal(0, data.Add_Y);
            Assert.Equal(new int[,] { { 0, 0 }, { 1000, 0 }, { 1000, 1000 }, { 0, 1000 } }, data.InteriorPoly);
            Assert.Equal(new int[,] { { 0, 0 }, { 1000, 0 }, { 1000, 1000 }, { 0, 1000 } }, data.ExteriorPoly);
            // The five-point and the three-point outlines are read as their bounding boxes.
            Assert.Equal(new int[,] { { 225, 200, 200, 400, 0 } }, data.InteriorOpenings);
            // For a strengthening the fifth column holds its thickness, 5.5 cm read as 55 mm.
            Assert.Equal(new int[,] { { 125, 0, 200, 100, 55 } }, data.InteriorStrengthenings);
            Assert.Equal(new int[,] { { 525, 400, 200, 300, 1 }, { 825, 800, 100, 100, 1 } }, data.ExteriorOpenings);

            data.InteriorActContour = 1;
            data.get_data_from_XML();
            Assert.Equal(120, data.InteriorThickness);
            // The 125 mm shift still applies although this contour starts at X 0.
            Assert.Equal(new int[,] { { 125, 0 }, { 625, 0 }, { 625, 400 }, { 125, 400 } }, data.InteriorPoly);
            Assert.Null(data.InteriorOpenings);

            data.InteriorActContour = 2;
            // Index 2 is past the two contours, so reading falls back to contour 0 and resets the
            // index.
            data.get_data_from_XML();
            Assert.Equal(0, data.InteriorActContour);
            Assert.Equal(150, data.InteriorThickness);
        }

        [Fact]
        public void ReadErrorsKeepTheEarlierElement()
        {
            FENSAREX_Strakon_data data = Gelesen();

            data.XML_File = Path.Combine(ordner, "missing.xml");
            data.get_data_from_XML();
            // A missing file sets errorID 1.
            Assert.Equal(1, data.errorID);

            data.XML_File = Datei("interior.xml", "<Geometries>" + Innen + "</Geometries>");
            data.get_data_from_XML();
            // A file without an exterior layer also fails with 1, and the tables read before stay
            // in place.
            Assert.Equal(1, data.errorID);
            Assert.Equal("W-17", data.ElementName);
            Assert.Equal(1000, data.InteriorPoly[1, 0]);
        }

        [Fact]
        public void WritesAnchorsInPlaceOfOldResults()
        {
            FENSAREX_Strakon_data data = Gelesen();
            // The file already holds old Needles and Anchors results, with another element between
            // them.
            data.XML_File = Datei("results.xml", "<Geometries>" + Innen + Aussen + "</Geometries><CalculationResults>" +
                "<Needles><Part Name='old'/></Needles><Other Value='1'/><Anchors><Part Name='old'/></Anchors></CalculationResults>");
            data.NameTAH = new[] { "TA-H 1", "TA-H 2" };
            data.Points_TAH = new[] { new PointF(40, 20), new PointF(52.5f, 80) };
            data.NameTAD = new[] { "TA-D 1" };
            data.Points_TAD = new[] { new PointF(50, 50) };
            // The file takes a decimal point on a machine whose culture writes a comma.
            CultureInfo kultur = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // The culture is restored in finally so later code does not run under de-DE.
            try { data.set_data_to_XML(); }
            finally { CultureInfo.CurrentCulture = kultur; }
            Assert.Equal(0, data.errorID);

            XmlDocument doc = new XmlDocument();
            doc.Load(data.XML_File);
            // Exactly one Needles and one Anchors element remain, so the old ones are replaced
            // rather than added to, while Other and the geometry are kept.
            Assert.Equal(1, doc.SelectNodes("//CalculationResults/Needles").Count);
            Assert.Equal(1, doc.SelectNodes("//CalculationResults/Anchors").Count);
            Assert.Equal("1", doc.SelectSingleNode("//CalculationResults/Other").Attributes["Value"].Value);
            Assert.NotNull(doc.SelectSingleNode("//Geometries/ExteriorLayer"));

            XmlNodeList needles = doc.SelectNodes("//Needles/Part");
            Assert.Equal(2, needles.Count);
            // Written X is shifted back and given in centimetres with two decimals: 40 − 12.5 =
            // 27.50, 52.5 − 12.5 = 40.00 and 50 − 12.5 = 37.50; Y is unchanged since Add_Y is 0.
            AssertPart(needles[0], "TA-H 1", "27.50", "20.00");
            AssertPart(needles[1], "TA-H 2", "40.00", "80.00");
            XmlNodeList anchors = doc.SelectNodes("//Anchors/Part");
            Assert.Equal(1, anchors.Count);
            AssertPart(anchors[0], "TA-D 1", "37.50", "50.00");
        }

        /// <summary>
        /// Each part must carry its name, a placement point with Z of 0 and an orientation angle of
        /// 0, all compared as text.
        /// </summary>
        private static void AssertPart(XmlNode part, string name, string x, string y)
        {
            Assert.Equal(name, part.Attributes["Name"].Value);
            XmlAttributeCollection punkt = part["PlacementPoint"].Attributes;
            Assert.Equal(new[] { x, y, "0" }, new[] { punkt["X"].Value, punkt["Y"].Value, punkt["Z"].Value });
            Assert.Equal("0", part["Orientation"].Attributes["Angle"].Value);
        }

        [Fact]
        public void WriteErrorsLastUntilTheNextGoodWrite()
        {
            FENSAREX_Strakon_data data = Gelesen();
            string gut = data.XML_File;
            data.NameTAH = new[] { "TA-H 1" };
            data.Points_TAH = new[] { new PointF(40, 20) };
            // Empty TA-D arrays are passed here, and each write below still runs with them.
            data.NameTAD = new string[0];
            data.Points_TAD = new PointF[0];

            data.XML_File = Datei("nogeometries.xml", "<CalculationResults/>");
            data.set_data_to_XML();
            // A file without Geometries fails with 2 and gets no Needles.
            Assert.Equal(2, data.errorID);
            Assert.DoesNotContain("Needles", File.ReadAllText(data.XML_File));

            data.XML_File = Path.Combine(ordner, "missing.xml");
            data.set_data_to_XML();
            Assert.Equal(2, data.errorID);
            // A missing file also fails with 2 and is not created.
            Assert.False(File.Exists(data.XML_File));

            data.XML_File = gut;
            data.set_data_to_XML();
            // A good write clears the earlier error.
            Assert.Equal(0, data.errorID);
        }
    }
}
