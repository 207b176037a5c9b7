/*
 * Runs WorldGenerator.init on 128-size worlds and checks the matrix it fills, the progress reports
 * raised while it runs, repeatability for equal first arguments, and the text of getBiomeStats.
 * Every check reads the public matrix after init returns, so init must have filled it by then.
 */
using System;
using System.Collections.Generic;
using ProceduralWorldGenerator;
using Xunit;

namespace ProceduralWorldGenerator.Tests
{
    public class WorldGeneratorTests
    {
        [Fact]
        public void generateFillsTheMatrixWithBiomesAndReportsProgress()
        {
            WorldGenerator generator = new WorldGenerator();
            List<double> progress = new List<double>();
            // The handler takes each reported double, so progress records every report in the
            // order raised.
            generator.UpdateProgress += progress.Add;

            generator.init(7, 128);

            // A size of 128 gives a 129 by 129 matrix, one more than the argument on each side.
            Assert.Equal(129, generator.matrixSize);
            Assert.Equal(129, generator.matrix.GetLength(0));
            Assert.Equal(129, generator.matrix.GetLength(1));
            foreach (MatrixData data in generator.matrix)
            {
                Assert.NotNull(data);
                Assert.InRange(data.temperature, -1f, 1f);
                Assert.InRange(data.humidity, 0f, 1f);
                // The stored biome must equal the one recomputed from the cell's own temperature
                // and humidity.
                Assert.Equal(Biome.getBiomeType(data.temperature, data.humidity), data.biomeType);
            }

            for (int i = 1; i < progress.Count; i++)
            {
                Assert.True(progress[i] >= progress[i - 1]);
            }
            // Reading the last entry also requires at least one report; an empty list would throw
            // here.
            Assert.InRange(progress[progress.Count - 1], 0.99, 1.0);
        }

        [Fact]
        public void theSameSeedGivesTheSameWorldAndAnotherSeedAnother()
        {
            WorldGenerator first = new WorldGenerator();
            WorldGenerator again = new WorldGenerator();
            WorldGenerator other = new WorldGenerator();

            first.init(3, 128);
            again.init(3, 128);
            other.init(4, 128);

            bool differs = false;
            for (int i = 0; i < 129; i++)
            {
                for (int j = 0; j < 129; j++)
                {
                    Assert.Equal(first.matrix[i, j].seed, again.matrix[i, j].seed);
                    Assert.Equal(first.matrix[i, j].elevation, again.matrix[i, j].elevation);
                    Assert.Equal(first.matrix[i, j].temperature, again.matrix[i, j].temperature);
                    Assert.Equal(first.matrix[i, j].humidity, again.matrix[i, j].humidity);
                    // Only one cell of the other world needs a different elevation for differs to
                    // end true.
                    differs |= first.matrix[i, j].elevation != other.matrix[i, j].elevation;
                }
            }
            Assert.True(differs);
        }

        [Fact]
        public void biomeStatsGiveTheAveragesAndTheShareOfEachBiome()
        {
            WorldGenerator generator = new WorldGenerator();
            generator.init(11, 128);

            double elevation = 0;
            double temperature = 0;
            double humidity = 0;
            // Indexing by the cast enum value works only while BiomeType values run from zero
            // without gaps.
            int[] counts = new int[Enum.GetNames(typeof(BiomeType)).Length];
            foreach (MatrixData data in generator.matrix)
            {
                elevation += data.elevation;
                temperature += data.temperature;
                humidity += data.humidity;
                counts[(int)data.biomeType]++;
            }
            // 129 times 129 is 16641 cells; every average and share below divides by this.
            int cells = 129 * 129;

            string text = generator.getBiomeStats();

            Assert.Contains(string.Format("Elevation:\t{0:F2}\n", elevation / cells), text);
            Assert.Contains(string.Format("Temperature:\t{0:F2}\n", temperature / cells), text);
            Assert.Contains(string.Format("Humidity:\t{0:F2}\n", humidity / cells), text);
            foreach (BiomeType biomeType in Enum.GetValues(typeof(BiomeType)))
            {
                // P0 rounds the share to a whole percent, so 4160 cells of 16641 (0.24998) show as
                // 25 percent; both sides format with the same culture.
                Assert.Contains(string.Format("\t{0}:\t{1:P0}\n", biomeType, (float)counts[(int)biomeType] / cells), text);
            }
        }
    }
}
