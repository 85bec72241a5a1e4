namespace TA1_FENSAREX
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Class containing all the possible parts of a wall layer, including profiles and strengthenings
    /// </summary>
    public class WallLayer
    {
        /// <summary>
        /// Gets or sets the wall layer material index
        /// </summary>
        public int MaterialIndex { get; set; }

        /// <summary>
        /// Gets or sets the wall layer thickness
        /// </summary>
        public float Thickness { get; set; }

        /// <summary>
        /// Gets or sets the wall layer weight
        /// </summary>
        public float Weight { get; set; }

        /// <summary>
        /// Gets or sets the centroid of the wall layer shape
        /// </summary>
        public PointF Centroid { get; set; }

        /// <summary>
        /// List of all the contours forming a wall layer profile
        /// </summary>
        public List<WallContour> Contour = new List<WallContour>();
    }
}
