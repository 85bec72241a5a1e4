/*
 * Checks the anchor generator against small walls measured in millimetres. Most tests build two
 * shells from rectangles, cut openings and call GetAnkerPosition with or without a given grid.
 * They then compare the returned points and the static results the call leaves behind, such as the
 * real grid spacing, the areas and the centres of gravity. Because those results and the settings
 * are static, the tests share one non-parallel collection, and Dispose puts the settings back
 * after each test.
 */
using System;
using System.Drawing;
using System.Linq;
using TA1_Arrange;
using Xunit;

namespace TA1_Tests
{
    [CollectionDefinition("Generator", DisableParallelization = true)]
    public class GeneratorCollection { }

    /// <summary>
    /// The generator keeps its settings in static fields, so these tests run alone and restore
    /// the defaults after each test.
    /// </summary>
    [Collection("Generator")]
    public class AnkerGeneratorTests : IDisposable
    {
        /// <summary>
        /// The minimum distances are reset before MaxOeffnRandAbstand; the last test shows that
        /// value rising above 300 when the opening distances grow, to 350 for a distance of 250.
        /// </summary>
        public void Dispose()
        {
            IxlavioAnkerGenerator.RastX = 400;
            IxlavioAnkerGenerator.RastY = 400;
            IxlavioAnkerGenerator.MinRandAbstandX = 100;
            IxlavioAnkerGenerator.MinRandAbstandY = 100;
            IxlavioAnkerGenerator.MinOeffnRandAbstandX = 100;
            IxlavioAnkerGenerator.MinOeffnRandAbstandY = 100;
            IxlavioAnkerGenerator.MaxOeffnRandAbstand = 300;
            IxlavioAnkerGenerator.PassRaster = false;
        }

        private static PointF[] Rechteck(float x, float y, float width, float height)
        {
            // GibEcken returns the corners in the order x,y; x+w,y; x+w,y+h; x,y+h, as the
            // LiegtInnerhalb test checks.
            return IxlavioAnkerGenerator.GibEcken(new RectangleF(x, y, width, height));
        }

        [Fact]
        public void AutomaticGridKeepsDistancesToEdgesAndOpening()
        {
            // The overlap of both shells is 1100 by 1000, so with 100 mm edge distances the
            // anchors must lie within X 100 to 1000 and Y 100 to 900; the bounds below allow 1 mm
            // either way.
            using (Schale schaleIn = new Schale(Rechteck(0, 0, 1100, 1100)))
            using (Schale schaleAus = new Schale(Rechteck(0, 0, 1100, 1000)))
            {
                schaleIn.AddRechteck(650, 650, 200, 200);
                PointF[] anker = IxlavioAnkerGenerator.GetAnkerPosition(schaleIn, schaleAus);

                Assert.True(anker.Length > 5, anker.Length.ToString());
                // The opening spans 650 to 850 both ways; 100 mm around it gives 550 to 950,
                // shrunk by 1 mm per side so points exactly 100 mm away are not counted as inside.
                RectangleF umOeffnung = new RectangleF(551, 551, 398, 398);
                foreach (PointF p in anker)
                {
                    Assert.InRange(p.X, 99f, 1001f);
                    Assert.InRange(p.Y, 99f, 901f);
                    Assert.False(umOeffnung.Contains(p), p.ToString());
                }
                // The grid runs 100, 500, 750, 1000 in X and 100, 500, 900 in Y.
                Assert.Contains(new PointF(500, 500), anker);
                Assert.Contains(new PointF(750, 500), anker);
                // Without PassRaster the real spacing stays equal to RastX and RastY.
                Assert.Equal(400f, IxlavioAnkerGenerator.RealRastX);
                Assert.Equal(400f, IxlavioAnkerGenerator.RealRastY);
            }
        }

        [Fact]
        public void PassRasterSpacesTheGridEvenly()
        {
            IxlavioAnkerGenerator.PassRaster = true;
            using (Schale schaleIn = new Schale(Rechteck(0, 0, 1100, 1100)))
            using (Schale schaleAus = new Schale(Rechteck(0, 0, 1100, 1100)))
            {
                PointF[] anker = IxlavioAnkerGenerator.GetAnkerPosition(schaleIn, schaleAus);

                // 900 mm between the edge distances in three steps of 300.
                Assert.Equal(300f, IxlavioAnkerGenerator.RealRastX);
                Assert.Equal(300f, IxlavioAnkerGenerator.RealRastY);
                // The grid lines therefore lie at 100, 400, 700 and 1000 in both directions, and
                // both checked points sit on crossings.
                Assert.Contains(new PointF(400, 700), anker);
                Assert.Contains(new PointF(700, 400), anker);
            }
        }

        [Fact]
        public void GivenGridReplacesPointInOpeningByPointsOnItsSides()
        {
            using (Schale schaleIn = new Schale(Rechteck(0, 0, 1200, 1000)))
            using (Schale schaleAus = new Schale(Rechteck(0, 0, 1200, 1000)))
            {
                schaleIn.AddRechteck(550, 450, 100, 100);
                // Three given grid points in one row; the middle one, 600, 500, lies inside the
                // opening 550 to 650 by 450 to 550.
                PointF[,] raster = { { new PointF(150, 500) }, { new PointF(600, 500) }, { new PointF(1050, 500) } };
                PointF[] anker = IxlavioAnkerGenerator.GetAnkerPosition(schaleIn, schaleAus, raster);

                // The middle point is replaced by two points 100 mm beyond the opening's sides, at
                // 450 and 750, each checked within a small band, while the outer points stay.
                Assert.Equal(4, anker.Length);
                Assert.Contains(new PointF(150, 500), anker);
                Assert.Contains(new PointF(1050, 500), anker);
                Assert.All(anker, p => Assert.Equal(500f, p.Y));
                Assert.Single(anker, p => p.X >= 440 && p.X <= 451);
                Assert.Single(anker, p => p.X >= 749 && p.X <= 760);
            }
        }

        [Fact]
        public void NeighboursCloserThanMinPinAbstAreThinnedOut()
        {
            // Each given point falls inside its own opening, 250 to 350 and 650 to 750 by 450 to
            // 550, and only 450, 500 is expected to remain of the points around them.
            PointF[,] raster = { { new PointF(300, 500) }, { new PointF(700, 500) } };
            using (Schale schaleIn = new Schale(Rechteck(0, 0, 1000, 1000)))
            using (Schale schaleAus = new Schale(Rechteck(0, 0, 1000, 1000)))
            {
                schaleIn.AddRechteck(250, 450, 100, 100);
                schaleIn.AddRechteck(650, 450, 100, 100);
                Assert.Equal(new[] { new PointF(450, 500) }, IxlavioAnkerGenerator.GetAnkerPosition(schaleIn, schaleAus, raster));
            }
            // A cell whose only substitute lies below has no RelPointL.
            using (Schale schaleIn = new Schale(Rechteck(0, 0, 1200, 1000)))
            using (Schale schaleAus = new Schale(Rechteck(0, 0, 1200, 1000)))
            {
                schaleIn.AddRechteck(500, 300, 200, 300);
                // The same opening is cut from both shells, so it is also missing from their
                // overlap.
                schaleAus.AddRechteck(500, 300, 200, 300);
                PointF[] anker = IxlavioAnkerGenerator.GetAnkerPosition(schaleIn, schaleAus);

                Assert.Contains(new PointF(500, 890), anker);
                Assert.DoesNotContain(new PointF(500, 700), anker);
            }
        }

        [Fact]
        public void AreasAndCentresOfGravityAfterPlacement()
        {
            using (Schale schaleIn = new Schale(Rechteck(0, 0, 1000, 1000)))
            using (Schale schaleAus = new Schale(Rechteck(0, 0, 1000, 1000)))
            {
                // Inner area is 1000000 less the 200 by 200 hole, 960000; its centre of gravity is
                // (500 · 1000000 − 200 · 40000) / 960000 = 512.5 in X and Y.
                schaleIn.AddRechteck(100, 100, 200, 200);
                // The bounds below take π · 100² ≈ 31416 as the hole's area, so 200 acts as the
                // diameter; the circle, 400 to 600, lies clear of the square hole, so the net area
                // loses both.
                schaleAus.AddKreis(500, 500, 200);
                IxlavioAnkerGenerator.GetAnkerPosition(schaleIn, schaleAus);

                Assert.Equal(960000f, IxlavioAnkerGenerator.SchInFlaeche);
                Assert.Equal(512.5f, IxlavioAnkerGenerator.SchInCenter.X, 1);
                Assert.Equal(512.5f, IxlavioAnkerGenerator.SchInCenter.Y, 1);
                Assert.InRange(IxlavioAnkerGenerator.SchAusFlaeche, 1000000f - 31416f - 1000f, 1000000f - 31416f + 1000f);
                Assert.Equal(500f, IxlavioAnkerGenerator.SchAusCenter.X, 0);
                Assert.InRange(IxlavioAnkerGenerator.SchNettoFlaeche, 960000f - 31416f - 1000f, 960000f - 31416f + 1000f);
            }
            // The second array passed to the constructor is subtracted like an opening: 1000000 −
            // 10000 = 990000.
            using (Schale schaleIn = new Schale(Rechteck(0, 0, 1000, 1000), Rechteck(450, 450, 100, 100)))
            using (Schale schaleAus = new Schale(Rechteck(500, 0, 700, 1000)))
            {
                // The triangle has area 200 · 200 / 2 = 20000, leaving 700000 − 20000 = 680000 for
                // the outer shell.
                schaleAus.AddVieleck(new[] { new PointF(800, 200), new PointF(1000, 200), new PointF(800, 400) });
                IxlavioAnkerGenerator.GetAnkerPosition(schaleIn, schaleAus);

                Assert.Equal(990000f, IxlavioAnkerGenerator.SchInFlaeche);
                Assert.InRange(IxlavioAnkerGenerator.SchAusFlaeche, 680000f - 500f, 680000f + 500f);
                // The shells overlap in 500 x 1000 less the triangle and half the hole.
                Assert.InRange(IxlavioAnkerGenerator.SchNettoFlaeche, 475000f - 500f, 475000f + 500f);
                // Centre X of the net area: (750 · 500000 − 866.7 · 20000 − 525 · 5000) / 475000 ≈
                // 747.5.
                Assert.InRange(IxlavioAnkerGenerator.SchNettoFlaecheCenter.X, 740f, 760f);
            }
        }

        [Fact]
        public void LiegtInnerhalbOnlyForPolygonsInsideTheOverlap()
        {
            // The overlap runs from X 200 to 1000, and the inner opening covers 500 to 700 both
            // ways.
            using (Schale schaleIn = new Schale(Rechteck(0, 0, 1000, 1000)))
            using (Schale schaleAus = new Schale(Rechteck(200, 0, 800, 1000)))
            {
                schaleIn.AddRechteck(500, 500, 200, 200);
                // 250 to 450 by 100 to 300 lies inside the overlap and clear of the opening.
                Assert.True(IxlavioAnkerGenerator.LiegtInnerhalb(Rechteck(250, 100, 200, 200), schaleIn, schaleAus));
                // 250 to 550 by 400 to 600 reaches into the opening, so it is rejected.
                Assert.False(IxlavioAnkerGenerator.LiegtInnerhalb(Rechteck(250, 400, 300, 200), schaleIn, schaleAus));
            }
            Assert.Equal(new[] { new PointF(1, 2), new PointF(4, 2), new PointF(4, 7), new PointF(1, 7) },
                IxlavioAnkerGenerator.GibEcken(new RectangleF(1, 2, 3, 5)));
        }

        [Fact]
        public void MaxOeffnRandAbstandStaysAbove100PlusLargerOpeningDistance()
        {
            Assert.Equal(300f, IxlavioAnkerGenerator.MaxOeffnRandAbstand);
            IxlavioAnkerGenerator.MinOeffnRandAbstandX = 150;
            IxlavioAnkerGenerator.MinOeffnRandAbstandY = 250;
            // 100 plus the larger opening distance, 250, gives 350.
            Assert.Equal(350f, IxlavioAnkerGenerator.MaxOeffnRandAbstand);
        }
    }
}
