/*
 * Scatters a seeded, random number of nature elements over a unit square at one elevation,
 * choosing each element's kind from per-biome odds and jittering its size. The same seed,
 * elevation and biome always give the same sequence of draws and so the same elements. Results are
 * appended to a private list on each generate call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Xps.Packaging;
using System.Windows.Documents;
using System.Windows.Media.Media3D;

namespace ProceduralWorldGenerator
{
    public class NatureElements
    {
        private List<Nature> nature = new List<Nature>();
        private int nElementsBase = 100;
        private double elementsVar = 0.25;
        private static Array natureTypes;

        public NatureElements()
        {
            // Fills the shared static array with the enum's names each time an instance is built.
            natureTypes = Enum.GetNames(typeof(NatureType));
        }

        public void generate(int baseSeed, float elevation, BiomeType biomeType)
        {
            Random random = new Random(baseSeed);

            // getRandomVar with 0.25 returns a value in [0.875, 1.125), so 100 times that,
            // truncated, gives between 87 and 112 attempts.
            int nNature = (int)(Util.getRandomVar(random, elementsVar) * nElementsBase);

            for (int i = 0; i < nNature; i++)
            {
                NatureType type = NatureType.None;
                Point3D location = new Point3D();
                double x, y, z;
                double size = 0;
                double grassIntensity = 0;
                double flowerIntensity = 0;
                double bushIntensity = 0;
                double cactusIntensity = 0;
                double treeIntensity = 0;

                // Biomes not listed leave every intensity at zero, so their attempts never place
                // anything, though they still use up random draws.
                switch (biomeType)
                {
                    case BiomeType.Temperate_Grass_land:
                        grassIntensity = 0.9;
                        flowerIntensity = 0.5;
                        bushIntensity = 0.4;
                        treeIntensity = 0.3;
                        break;
                    case BiomeType.Temperate_Deciduous_Forest:
                        bushIntensity = 0.4;
                        treeIntensity = 0.6;
                        break;
                    case BiomeType.Desert:
                        cactusIntensity = 0.1; break;
                    case BiomeType.Taiga:
                        grassIntensity = 0.2;
                        flowerIntensity = 0.1;
                        break;
                }

                // The chain draws a fresh number for each test, so later kinds only get a chance
                // when earlier ones fail. For temperate grassland that gives grass 0.9, flower 0.1
                // × 0.5 = 0.05, bush 0.05 × 0.6 = 0.02 and, after the zero cactus test, tree 0.03
                // × 0.3 = 0.009. A zero intensity never passes, but it still takes a draw, so
                // every attempt shifts the sequence.
                if (random.NextDouble() < grassIntensity)
                {
                    type = NatureType.Grass;
                }
                else if (random.NextDouble() < flowerIntensity)
                {
                    type = NatureType.Flower;
                }
                else if (random.NextDouble() < bushIntensity)
                {
                    type = NatureType.Bush;
                }
                else if (random.NextDouble() < cactusIntensity)
                {
                    type = NatureType.Cactus;
                }
                else if (random.NextDouble() < treeIntensity)
                {
                    type = NatureType.Tree;
                }

                if (type != NatureType.None)
                {
                    switch (type)
                    {
                        case NatureType.Grass: size = 0.001; break;
                        case NatureType.Flower: size = 0.001; break;
                        case NatureType.Bush: size = 0.002; break;
                        case NatureType.Cactus: size = 0.003; break;
                        case NatureType.Tree: size = 0.02; break;
                    }

                    // Jitters the base size by ±12.5%; a tree's 0.02 becomes something in [0.0175,
                    // 0.0225).
                    size = Util.getRandomVar(random, 0.25) * size;

                    // X and Z fall in [0, 1) across the cell, and Y is the elevation passed in, so
                    // every element sits on one flat level.
                    x = random.NextDouble();
                    y = elevation;
                    z = random.NextDouble();

                    location = new Point3D(x, y, z);

                    nature.Add(new Nature(type, location, size));
                }
            }

        }
    }

}
