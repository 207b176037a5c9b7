/*
 * Maps a temperature in -1..1 and a humidity in 0..1 to a BiomeType by cutting each into one of
 * four bands and reading a 4×4 table; values outside those ranges fall into the outermost band.
 */
namespace ProceduralWorldGenerator
{
    class Biome
    {
        public static BiomeType getBiomeType(float temperature, float humidity)
        {
            //  Temperature
            //     -1    -0.5     0    0.5     1
            //      |      |      |      |      |

            //  Humidity
            //  1.0+
            //     |
            //     |
            //     |
            //  0.75+
            //     |
            //     |
            //     |
            //  0.5+
            //     |
            //     |
            //     |
            //  0.25+
            //     |
            //     |
            //     |
            //   0 +

            BiomeType biomeType;
            int x;
            int y;

            // Rows run from wettest (row 0) to driest (row 3) and columns from coldest to hottest,
            // as in the chart above.
            BiomeType[,] biomeArray = {
                                          {BiomeType.Tundra, BiomeType.Taiga, BiomeType.Temperate_Rain_Forest, BiomeType.Tropical_Rain_Forest},
                                          {BiomeType.Tundra, BiomeType.Taiga, BiomeType.Temperate_Rain_Forest, BiomeType.Tropical_Deciduous_Forest},
                                          {BiomeType.Tundra, BiomeType.Taiga, BiomeType.Temperate_Deciduous_Forest, BiomeType.Tropical_Grass_Land},
                                          {BiomeType.Tundra, BiomeType.Temperate_Grass_land, BiomeType.Grass_Desert, BiomeType.Desert}
                                      };

            // Each 0.5 of temperature is one column, and the cast truncates: -1 gives 0, 0.3 gives
            // 2.6 and so 2, and 1 gives 4, which is clamped to 3.
            x = (int)((temperature + 1) * 2);
            if (x < 0) x = 0;
            if (x > 3) x = 3;

            y = (int)(humidity * 4);
            if (y < 0) y = 0;
            if (y > 3) y = 3;

            // The row index is flipped so that high humidity reads the top row: temperature 0.3
            // and humidity 0.6 give x=2 and y=2, so row 1 and Temperate_Rain_Forest.
            biomeType = biomeArray[3 - y, x];
            return biomeType;
        }
    }
}
