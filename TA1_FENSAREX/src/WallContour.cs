namespace TA1_FENSAREX
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Class containing all the possible parts of a wall contour, including profiles and strengthenings
    /// </summary>
    public class WallContour
    {
        /// <summary>
        /// Gets or sets the wall contour thickness
        /// </summary>
        public float Thickness { get; set; }

        /// <summary>
        /// Gets or sets the wall contour weight
        /// </summary>
        public float Weight { get; set; }

        /// <summary>
        /// Gets or sets the bottom limit of the wall contour
        /// </summary>
        public int bottom { get; set; }

        /// <summary>
        /// Gets or sets the centroid of the wall contour shape
        /// </summary>
        public PointF Centroid { get; set; }

        /// <summary>
        /// List of points that composes the wall contour
        /// </summary>
        public List<PointF> Points = new List<PointF>();

        /// <summary>
        /// List of all the strengthenings along the wall contour
        /// </summary>
        public List<WallParts> Strengthening = new List<WallParts>();

        /// <summary>
        /// List of all the openings made on the wall contour
        /// </summary>
        public List<WallParts> Opening = new List<WallParts>();
    }
}
