/*
 * Checks three helpers against fixed tables of inputs: the biome chosen for a temperature and
 * humidity pair, clamping by Util.limit, and Util.adjustTemperature. Each theory row runs as a
 * case of its own.
 */
using ProceduralWorldGenerator;
using Xunit;

namespace ProceduralWorldGenerator.Tests
{
    public class RulesTests
    {
        [Theory]
        [InlineData(-0.9f, 0.9f, BiomeType.Tundra)]
        [InlineData(-0.4f, 0.1f, BiomeType.Temperate_Grass_land)]
        [InlineData(0.1f, 0.4f, BiomeType.Temperate_Deciduous_Forest)]
        [InlineData(0.6f, 0.8f, BiomeType.Tropical_Rain_Forest)]
        [InlineData(0.6f, 0.3f, BiomeType.Tropical_Grass_Land)]
        [InlineData(-5f, -3f, BiomeType.Tundra)]
        [InlineData(5f, -3f, BiomeType.Desert)]
        [InlineData(5f, 3f, BiomeType.Tropical_Rain_Forest)]
        public void biomeTypeFollowsTheTemperatureColumnsAndHumidityRows(float temperature, float humidity, BiomeType expected)
        {
            // The last three rows pass values well outside -1 to 1 and still expect a named biome,
            // so out-of-range input must map to one of them.
            Assert.Equal(expected, Biome.getBiomeType(temperature, humidity));
        }

        [Theory]
        [InlineData(-2f, -1f, 1f, -1f)]
        [InlineData(2f, -1f, 1f, 1f)]
        [InlineData(0.5f, -1f, 1f, 0.5f)]
        [InlineData(5f, 1f, 1f, 5f)]
        [InlineData(5f, 1f, -1f, 5f)]
        public void limitClampsOnlyWhenMaximumIsAboveMinimum(float x, float minimum, float maximum, float expected)
        {
            // Clamping applies only when the maximum is above the minimum: with bounds 1 and 1, or
            // 1 and -1, the input 5 comes back unchanged.
            Assert.Equal(expected, Util.limit(x, minimum, maximum));
        }

        [Theory]
        [InlineData(0.75f, -0.5f, 0.5f)]
        [InlineData(0.75f, 0f, 0.5f)]
        [InlineData(0.75f, 0.5f, 0.5f)]
        public void adjustTemperaturePullsWaterTowardAQuarterAndCoolsLand(float temperature, float elevation, float expected)
        {
            Assert.Equal(expected, Util.adjustTemperature(temperature, elevation), 5);
        }
    }
}
