/*
 * Shared static helpers for the generator. They draw jittered random values, clamp values, compute
 * distances and level-of-detail grid sizes, convert temperature for elevation and back, map
 * elevation, climate or biome to WPF colors, and save a bitmap as a PNG file. Every method here is
 * stateless; all randomness comes from the Random passed in, so seeded callers stay reproducible.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

namespace ProceduralWorldGenerator
{
    class Util
    {
        public static double getRandom(Random random)
        {
            return getRandom(random, 1.0);
        }

        public static double getRandom(Random random, double delta)
        {
            // Maps NextDouble's [0, 1) to [-delta, delta); for delta 2 a draw of 0.75 gives 1.0.
            return (random.NextDouble() * 2 - 1) * delta;
        }

        public static double getRandomVar(Random random, double var)
        {
            // Returns a multiplier centred on 1 with total spread var; for var 0.25 a draw of 0.9
            // gives 1.1.
            return 1.0 + (random.NextDouble() - 0.5) * var;
        }

        public static float limit(float x, float minimum, float maximum)
        {
            // When maximum is not above minimum, x is returned unclamped.
            if (maximum > minimum)
            {
                if (x < minimum) x = minimum;
                if (x > maximum) x = maximum;
            }

            return x;
        }

        public static double calcDistance(double dx, double dy)
        {
            return Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2));
        }

        /// <summary>
        /// Halves the grid resolution for each doubling of distance beyond viewDistance. For
        /// example, with gridSize0 64, distance 3 and viewDistance 1, the factor is 3, log2(3) ≈
        /// 1.58 rounds up to 2 breaks, and 64 × 2^-2 gives 16. A distance of zero, or any factor up
        /// to 1, keeps gridSize0.
        /// </summary>
        public static int calcGridSize(int gridSize0, double distance, double viewDistance)
        {
            int gridSize = gridSize0;

            if (distance != 0)
            {
                double factor = distance / viewDistance;
                if (factor > 1)
                {
                    int breaks = (int)Math.Ceiling(Math.Log(factor, 2));
                    gridSize = (int)(gridSize * Math.Pow(2, -breaks));
                }
            }
            return gridSize;
        }

        /// <summary>
        /// Below sea level the temperature is pulled halfway toward 0.25 (0.75 becomes 0.5); above
        /// it, each unit of elevation subtracts 0.5.
        /// </summary>
        public static float adjustTemperature(float temperature, float elevation)
        {
            if (elevation <= 0)
            {
                temperature = (temperature - 0.25f) / 2 + 0.25f;
            }
            else
            {
                temperature -= 0.5f * elevation;
            }
            return temperature;
        }

        /// <summary>
        /// Undoes adjustTemperature for the same elevation; at or below zero, 0.5 goes back to
        /// 0.75.
        /// </summary>
        public static float invertAdjustTemperature(float temperature, float elevation)
        {
            if (elevation <= 0)
            {
                temperature = (temperature - 0.25f) * 2 + 0.25f;
            }
            else
            {
                temperature += 0.5f * elevation;
            }
            return temperature;
        }

        public static Color getColor(int value)
        {
            byte a = 255;
            // Splits 0xRRGGBB into bytes, relying on the byte cast keeping only the low 8 bits in
            // the default unchecked context. For 0x123456, value/256 is 0x1234, which becomes
            // 0x34.
            byte r = (byte)(value / 65536);
            byte g = (byte)(value / 256);
            byte b = (byte)(value);

            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Linear blend per channel: value 0 gives color0, 1 gives color1, 0.5 the midpoint. Alpha
        /// comes out fully opaque from FromRgb.
        /// </summary>
        public static Color getColor(float value, Color color0, Color color1)
        {
            double r0 = color0.R / 255.0;
            double g0 = color0.G / 255.0;
            double b0 = color0.B / 255.0;
            double r1 = color1.R / 255.0;
            double g1 = color1.G / 255.0;
            double b1 = color1.B / 255.0;
            double r = r0 + (r1 - r0) * value;
            double g = g0 + (g1 - g0) * value;
            double b = b0 + (b1 - b0) * value;

            return Color.FromRgb((byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }

        /// <summary>
        /// Water deepens from blue toward black as elevation goes negative; land shifts from green
        /// toward yellow as it rises.
        /// </summary>
        public static Color getElevationColor(float elevation)
        {
            float value;
            if (elevation < 0)
            {
                value = -elevation;
                return Util.getColor(value, Colors.Blue, Colors.Black);
            }
            else
            {
                value = elevation;
                return Util.getColor(value, Colors.Green, Colors.Yellow);
            }
        }

        public static Color getLandWaterColor(float elevation)
        {
            if (elevation < 0)
            {
                return Colors.Blue;
            }
            else
            {
                return Colors.Green;
            }
        }

        /// <summary>
        /// On land, warmth drives red, cold drives blue and humidity drives green. All three are
        /// then whitened by (elevation + 1) / 4: at elevation 0 the factor is 0.25, so a channel of
        /// 0.5 becomes 0.625. Water turns light gray when the temperature is below zero.
        /// </summary>
        public static Color getColor(float temperature, float humidity, float elevation)
        {
            Color color = Colors.Black;

            if (elevation < 0)
            {
                if (temperature < 0)
                {
                    color = Colors.LightGray;
                }
                else
                {
                    color = Colors.Blue;
                }
            }
            else
            {
                float r, g, b, factor;
                if (temperature > 0)
                {
                    r = temperature;
                    b = 0;
                }
                else
                {
                    r = 0;
                    b = -temperature;
                }

                g = humidity;

                factor = elevation + 1;
                factor = factor / 2 / 2;

                r = whiteFactor(r, factor);
                g = whiteFactor(g, factor);
                b = whiteFactor(b, factor);

                color = Color.FromRgb((byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
            }

            return color;
        }

        /// <summary>
        /// Underwater cells stay blue except tundra, which shows as ice. Land biomes not listed in
        /// the switch stay black.
        /// </summary>
        public static Color getColor(BiomeType biomeType, float elevation)
        {
            Color color = Colors.Black;

            if (elevation < 0)
            {
                if (biomeType == BiomeType.Tundra)
                {
                    color = Colors.LightGray;
                }
                else
                {
                    color = Colors.Blue;
                }
            }
            else
            {
                switch (biomeType)
                {
                    case BiomeType.Tundra: color = Colors.LightGray; break;
                    case BiomeType.Grass_Desert: color = Colors.YellowGreen; break;
                    case BiomeType.Desert: color = Colors.Yellow; break;
                    case BiomeType.Taiga: color = Colors.Cyan; break;
                    case BiomeType.Temperate_Grass_land: color = Color.FromRgb(100, 200, 100); break;
                    case BiomeType.Tropical_Grass_Land: color = Color.FromRgb(150, 255, 50); break;
                    case BiomeType.Temperate_Deciduous_Forest: color = Color.FromRgb(0, 200, 100); break;
                    case BiomeType.Tropical_Deciduous_Forest: color = Color.FromRgb(100, 200, 50); break;
                    case BiomeType.Temperate_Rain_Forest: color = Color.FromRgb(0, 255, 100); break;
                    case BiomeType.Tropical_Rain_Forest: color = Color.FromRgb(100, 255, 50); break;
                }
            }

            return color;
        }

        public static Color darkenColor(Color baseColor, float factor)
        {
            float r;
            float g;
            float b;
            float f;

            // Uses the absolute value of factor, so -0.2 and 0.2 both scale every channel to 80%.
            f = 1 - Math.Abs(factor);

            r = (float)baseColor.R / 255;
            g = (float)baseColor.G / 255;
            b = (float)baseColor.B / 255;

            r *= f;
            g *= f;
            b *= f;

            return Color.FromRgb((byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }

        /// <summary>
        /// Moves value toward 1 by the fraction factor, that is value + (1 - value) × factor;
        /// factor 0 leaves value unchanged and 1 gives white.
        /// </summary>
        private static float whiteFactor(float value, float factor)
        {
            float x = 1.0f - value;
            x = x * (1.0f - factor);
            return 1.0f - x;
        }

        public static void saveImage(BitmapSource image, string filename)
        {
            BitmapEncoder encoder = new PngBitmapEncoder();
            
            encoder.Frames.Add(BitmapFrame.Create(image));
            // File.Create replaces any file already at that path.
            using (Stream stream = File.Create(filename))
            {
                encoder.Save(stream);
            }
        }
    }
}
