/*
 * One sample of the world matrix: its own random seed, used later to seed per-cell generation,
 * plus elevation and the climate values that WorldGenerator fills in afterwards.
 */
namespace ProceduralWorldGenerator
{
    public class MatrixData
    {
        public int seed;
        public float elevation;
        public float humidity;
        public float temperature;
        public bool isWater;
        public BiomeType biomeType;

        public MatrixData(int seed)
        {
            this.seed = seed;
        }

        public MatrixData(int seed, float elevation)
        {
            this.seed = seed;
            this.elevation = elevation;
            // Only negative elevation is water; exactly 0 counts as land.
            this.isWater = (elevation < 0);
        }

        public override string ToString()
        {
            return string.Format("{0}", biomeType);
        }
    }
}
