namespace TA1_FENSAREX
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Class describing a single part of a wall contour, such as a strengthening or an opening
    /// </summary>
    public class WallParts
    {
        /// <summary>
        /// Gets or sets the wall part thickness
        /// </summary>
        public float Thickness { get; set; }

        /// <summary>
        /// Gets or sets the wall part weight
        /// </summary>
        public float Weight { get; set; }

        /// <summary>
        /// Gets or sets the bottom limit of the wall part
        /// </summary>
        public int bottom { get; set; }

        /// <summary>
        /// Gets or sets the centroid of the wall part shape
        /// </summary>
        public PointF Centroid { get; set; }

        /// <summary>
        /// List of points that composes the wall part
        /// </summary>
        public List<PointF> Points { get; set; }
    }
}
