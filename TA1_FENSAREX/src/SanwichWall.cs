namespace TA1_FENSAREX
{
    /// <summary>
    /// Class containing both layers for a sanwich wall
    /// </summary>
    public class SanwichWall
    {
        /// <summary>
        /// Gets or sets the sanwich wall name
        /// </summary>
        public string WallName { get; set; }

        /// <summary>
        /// Gets or sets the sanwich wall thickness
        /// </summary>
        public float WallThickness { get; set; }

        /// <summary>
        /// Instance of the wall interior layer
        /// </summary>
        public WallLayer Interior = new WallLayer();

        /// <summary>
        /// Instance of the wall exterior layer
        /// </summary>
        public WallLayer Exterior = new WallLayer();
    }
}
