/*
 * Pairs a biome type with an elevation value.
 */
namespace ProceduralWorldGenerator
{
    class Terrain
    {
        public BiomeType biomeType;
        public float elevation;


        public Terrain(BiomeType biomeType, float elevation)
        {
            this.biomeType = biomeType;
            this.elevation = elevation;
        }
    }
}
