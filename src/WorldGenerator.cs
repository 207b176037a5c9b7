/*
 * Builds a square matrix of MatrixData samples. Elevation comes from midpoint displacement.
 * Humidity is spread by Gaussian kernels around water, and temperature by kernels scaled by a
 * second noise field. Temperature is then adjusted for elevation, and a biome is assigned to each
 * sample. Later, generateGrid refines one matrix cell into a finer height grid, seeded from that
 * cell's samples. All randomness comes from Random seeded by masterSeed or by sample seeds, so the
 * same seed and size reproduce the same world. The fields random, magnitude, magnitudeFactor,
 * minimum and maximum are shared by the recursive methods, so setMagnitude and the reseeding must
 * come before each generation step.
 */
using System;

namespace ProceduralWorldGenerator
{
    public class WorldGenerator
    {
        public delegate void ProgressEventHandler(double progress);
        public event ProgressEventHandler UpdateProgress;

        /// <summary>
        /// Shared by every generation step and reseeded in several places, so results depend on the
        /// order of calls.
        /// </summary>
        private Random random;

        public int masterSeed;
        /// <summary>
        /// Replaced by init with the chosen size plus one.
        /// </summary>
        public int matrixSize = 129;
        public MatrixData[,] matrix;

        private float[,] humidityDist;
        private float[,] temperatureDist;

        /// <summary>
        /// Starting displacement amplitude. magnitudeFactor multiplies it at each halving of the
        /// step, and every generated value is clamped to minimum..maximum.
        /// </summary>
        private float magnitude;
        private float magnitudeFactor;
        private float minimum;
        private float maximum;

        public WorldGenerator()
        {
        }

        public void init(int masterSeed, int matrixSize0)
        {
            this.masterSeed = masterSeed;

            // +1 because matrix has overlap with next chunks
            this.matrixSize = matrixSize0 + 1;

            generateMatrix();
        }

        private void resetRandom()
        {
            random = new Random(masterSeed);
        }

        private void setMagnitude(float min, float max, float mag, float magnitudeH)
        {
            minimum = min;
            maximum = max;
            magnitude = mag;
            // A roughness of 1 gives 0.5, halving the noise at each level; 0.1 gives about 0.933,
            // so the noise barely decays.
            magnitudeFactor = (float)Math.Pow(2, -magnitudeH);
        }

        private void generateMatrix()
        {
            matrix = new MatrixData[matrixSize, matrixSize];

            float[,] elevationMatrix;
            float[,] distMatrix;

            float elevation;
            float temperature;
            float humidity;

            int seed;
            int i, j;
            int step;
            int sigma;

            int phase = 0;
            int totPhases = 4;

            // temperature & humidity distributions
            sigma = (int)Math.Ceiling((double)matrixSize / 100);
            // For 129 samples this is 1000/16641 ≈ 0.060, so the temperature kernel peaks near
            // 0.120 and the humidity kernel near 0.240.
            float magFactor = 1000f / (float)Math.Pow(matrixSize, 2);
            float magTemperature = magFactor * 2;
            float magHumidity = magFactor * 4;
            
            temperatureDist = initDist(sigma, magTemperature);
            humidityDist = initDist(sigma, magHumidity);

            // Elevation field: all four corners start at 0.5, values are clamped to -1..1, the
            // amplitude is 1 and the noise decays slowly (2^-0.1 per level).
            elevationMatrix = generateInterlacedMatrix(0.5f, -1f, 1f, 1f, 0.1f, 0);

            // elevation
            resetRandom();
            step = matrixSize - 1;
            // Visits the grid coarse to fine (128, 64, … 1 for 129 samples), so seeds are handed
            // out in that order. The null check makes each sample keep the first seed it gets, and
            // the step-1 pass fills every remaining sample.
            while (step >= 1)
            {
                for (i = 0; i < matrixSize; i += step)
                {
                    for (j = 0; j < matrixSize; j += step)
                    {
                        if (matrix[i, j] == null)
                        {
                            seed = random.Next();
                            elevation = elevationMatrix[i, j];
                            matrix[i, j] = new MatrixData(seed, elevation);
                        }
                    }
                }

                step /= 2;
            }
            phase++;
            // Reports the end of phase 1 of 4, which is progress 0.25.
            OnUpdateProgress(phase, totPhases, 0);

            // temperature & humidity
            distMatrix = generateInterlacedMatrix(0.25f, -1f, 1f, 1f, 0.2f, 1);

            for (i = 0; i < matrixSize; i++)
            {
                for (j = 0; j < matrixSize; j++)
                {
                    if (matrix[i, j].isWater)
                    {
                        // Only water samples emit humidity, so land far from any water stays at 0
                        // until the clamp in the biome pass.
                        addDistHumidity(j, i);
                    }

                    // Every sample adds a temperature kernel weighted by its noise value, so
                    // temperature becomes a smoothed, scaled copy of distMatrix. With sigma 2 and
                    // peak 0.12, a full kernel sums to about 3.
                    addDistTemperature(j, i, distMatrix[i, j]);
                }
                // Within a phase, progress is (phase + i/matrixSize)/4, for example (1 + 0.5)/4 =
                // 0.375 halfway through this loop.
                OnUpdateProgress(phase, totPhases, (double)i / matrixSize);
            }
            phase++;

            // adjust temperature humidity
            for (i = 0; i < matrixSize; i++)
            {
                for (j = 0; j < matrixSize; j++)
                {
                    elevation = elevationMatrix[i, j];
                    temperature = matrix[i, j].temperature;

                    temperature = Util.adjustTemperature(temperature, elevation);
                    // Clamped to -1..1, the range that Biome.getBiomeType expects.
                    matrix[i, j].temperature = Util.limit(temperature, -1, 1);
                }
                OnUpdateProgress(phase, totPhases, (double)i / matrixSize);
            }
            phase++;

            // calc biome types
            for (i = 0; i < matrixSize; i++)
            {
                for (j = 0; j < matrixSize; j++)
                {
                    temperature = matrix[i, j].temperature;
                    humidity = matrix[i, j].humidity;
                    humidity = Util.limit(humidity, 0, 1);

                    // The clamped humidity is stored back, so the overview and the statistics see
                    // 0..1 values.
                    matrix[i, j].humidity = humidity;
                    // The last loop reports phase 3, so progress peaks just under 1 (for 129
                    // samples, about 0.998).
                    matrix[i, j].biomeType = Biome.getBiomeType(temperature, humidity);
                }
                OnUpdateProgress(phase, totPhases, (double)i / matrixSize);
            }
        }

        /// <summary>
        /// Builds a square Gaussian kernel of side 6·sigma+1 (13 for sigma 2) with mag at the
        /// centre. Cells at a distance of step/2 or more, which is 6 under integer division, stay
        /// 0. At distance 2 with sigma 2, a cell holds mag·e^-0.5 ≈ 0.607·mag.
        /// </summary>
        private float[,] initDist(int sigma, float mag)
        {
            
            int step = sigma * 3 * 2 + 1;
            double distance;

            float[,] dist = new float[step, step];

            for (int i = 0; i < step; i++)
            {
                for (int j = 0; j < step; j++)
                {
                    // Subtracting step/2 centres the indices, so i=0 becomes offset -6 for a
                    // 13-wide kernel.
                    distance = Util.calcDistance(i - step / 2, j - step / 2);
                    if (distance < step / 2)
                    {
                        dist[i, j] = mag * (float)Math.Exp(-Math.Pow(distance, 2) / (2 * Math.Pow(sigma, 2)));
                    }
                }
            }

            return dist;
        }

        private void addDistHumidity(int x, int y)
        {
            int step = humidityDist.GetLength(0);

            for (int i = 0; i < step; i++)
            {
                for (int j = 0; j < step; j++)
                {
                    // x is a column and y a row, and the kernel is centred on them; cells falling
                    // outside the matrix are skipped, so samples near the border receive less.
                    int cx = x + j - step / 2;
                    int cy = y + i - step / 2;

                    if (cx >= 0 && cx < matrixSize && cy >= 0 && cy < matrixSize)
                    {
                        matrix[cy, cx].humidity += humidityDist[i, j];
                    }
                }
            }
        }

        private void addDistTemperature(int x, int y, float mag)
        {
            int step = temperatureDist.GetLength(0);

            for (int i = 0; i < step; i++)
            {
                for (int j = 0; j < step; j++)
                {
                    int cx = x + j - step / 2;
                    int cy = y + i - step / 2;

                    if (cx >= 0 && cx < matrixSize && cy >= 0 && cy < matrixSize)
                    {
                        matrix[cy, cx].temperature += temperatureDist[i, j] * mag;
                    }
                }
            }
        }

        public NatureElements generateNature(int gridX0, int gridY0, float elevation, BiomeType biomeType)
        {
            NatureElements natures = new NatureElements();

            // Grid coordinates are centred on the matrix: with 129 samples, grid (0,0) reads
            // matrix[64,64], and gridX0 must stay within -64..64.
            int x = gridX0 + matrixSize / 2;
            int y = gridY0 + matrixSize / 2;

            // Taking the sample's seed makes a cell's nature the same every time it is generated.
            int natureSeed = matrix[y, x].seed;
            natures.generate(natureSeed, elevation, biomeType);

            return natures;
        }

        public Structures generateStructures(int gridX0, int gridY0, float elevation)
        {
            Structures structures = new Structures();

            int x = gridX0 + matrixSize / 2;
            int y = gridY0 + matrixSize / 2;

            MatrixData data = matrix[y, x];
            structures.generate(data.seed, elevation);

            return structures;
        }

        public GridData generateGrid(int gridX0, int gridY0, int gridSize)
        {
            // generateGrid also reads x+1 and y+1, so with 129 samples gridX0 and gridY0 must stay
            // within -64..63.
            int x = gridX0 + matrixSize / 2;
            int y = gridY0 + matrixSize / 2;

            MatrixData data00 = matrix[y, x];
            MatrixData data01 = matrix[y, x + 1];
            MatrixData data10 = matrix[y + 1, x];
            MatrixData data11 = matrix[y + 1, x + 1];

            // Sets the shared settings for cell refinement: values clamped to -1..1, amplitude
            // 0.25, and noise halved at each level.
            setMagnitude(-1, 1, 0.25f, 1f);

            GridData gridData = new GridData(gridX0, gridY0, data00.elevation, data00.temperature, data00.humidity, data00.biomeType)
            {
                terrain = generateMidDispMatrix(data00, data01, data10, data11, gridSize),
                natures = generateNature(gridX0, gridY0, data00.elevation, data00.biomeType),
                structures = generateStructures(gridX0, gridY0, data00.elevation)
            };

            return gridData;
        }

        private float[,] generateInterlacedMatrix(float baseLevel, float min, float max, float mag, float magH, int randomGeneratorOffset)
        {
            resetRandom();
            setMagnitude(min, max, mag, magH);

            // align matrices randomness offset
            for (int i = 0; i < randomGeneratorOffset; i++)
            {
                random.Next();
            }

            int seed;
            float elevation;

            seed = random.Next();
            elevation = baseLevel;
            MatrixData seed00 = new MatrixData(seed, elevation);

            seed = random.Next();
            elevation = baseLevel;
            MatrixData seed01 = new MatrixData(seed, elevation);

            seed = random.Next();
            elevation = baseLevel;
            MatrixData seed10 = new MatrixData(seed, elevation);

            seed = random.Next();
            elevation = baseLevel;
            MatrixData seed11 = new MatrixData(seed, elevation);

            return generateMidDispMatrix(seed00, seed01, seed10, seed11, matrixSize - 1);
        }

        /// <summary>
        /// Builds the four boundary rows and columns first, then fills the interior. Row 0 runs
        /// from data00 to data01, row size from data10 to data11, column 0 from data00 to data10
        /// and column size from data01 to data11. Neighbouring cells share two corner samples on a
        /// common edge and seed that edge from the same sample, so both build an identical edge and
        /// the seams match.
        /// </summary>
        private float[,] generateMidDispMatrix(MatrixData data00, MatrixData data01, MatrixData data10, MatrixData data11, int size)
        {
            float[] array00 = generateMidDispArray(data00, data01, size);
            float[] array01 = generateMidDispArray(data10, data11, size);
            float[] array10 = generateMidDispArray(data00, data10, size);
            float[] array11 = generateMidDispArray(data01, data11, size);

            // Reseeding after the edges makes the interior depend on this cell's first corner seed
            // only.
            random = new Random(data00.seed);

            // A size of 16 gives 17×17 samples, which GridData turns into 16×16 quads.
            float[,] matrix = new float[size + 1, size + 1];

            
            for (int i = 0; i < (size + 1); i++)
            {
                matrix[0, i] = array00[i];
                matrix[size, i] = array01[i];
            }

            for (int i = 0; i < (size + 1); i++)
            {
                matrix[i, 0] = array10[i];
                matrix[i, size] = array11[i];
            }

            // The interior passes only write points strictly inside the boundary, so the edge
            // arrays remain as built.
            return generateMidDispMatrix1(matrix, magnitude, size);
        }

        private float[] generateMidDispArray(MatrixData baseData, MatrixData nextBaseData, int size)
        {
            float[] array = new float[size + 1];


            random = new Random(nextBaseData.seed);
            array[size] = nextBaseData.elevation;
            // The edge's displacements draw from a generator seeded with baseData.seed, the seed
            // that is set last.
            random = new Random(baseData.seed);
            array[0] = baseData.elevation;

            // The edge starts one level below the interior's amplitude; in generateGrid that is
            // 0.25·0.5 = 0.125.
            return generateMidDispArray(array, magnitude * magnitudeFactor, size);
        }

        /// <summary>
        /// Fills the midpoints at the current spacing from the average of their two ends plus a
        /// random offset of scale mag, clamps them, then recurses with half the step and a reduced
        /// mag. With size 4, step 4 fills [2] and step 2 fills [1] and [3], then it stops. Sizes
        /// are expected to be powers of two so halving reaches 1 exactly.
        /// </summary>
        private float[] generateMidDispArray(float[] array, float mag, int step)
        {
            int size = array.Length - 1;
            int halfStep = step / 2;

            float value, average;
            for (int x = 0; x < size; x += step)
            {
                average = (array[x] + array[x + step]) / 2;

                value = average + (float) Util.getRandom(random, mag);
                value = Util.limit(value, minimum, maximum);

                array[x + halfStep] = value;
            }

            if (halfStep > 1)
            {
                return generateMidDispArray(array, mag * magnitudeFactor, halfStep);
            }

            return array;
        }

        /// <summary>
        /// Square step: the centre of each step×step square gets the average of its four corners
        /// plus noise. The diamond step follows at the same amplitude, and only after it is mag
        /// reduced for the next level.
        /// </summary>
        private float[,] generateMidDispMatrix1(float[,] matrix, float mag, int step)
        {
            int size = matrix.GetLength(0) - 1;
            int halfStep = step / 2;

            float value, average;
            for (int x = 0; x < size; x += step)
            {
                for (int y = 0; y < size; y += step)
                {
                    average = (matrix[x, y] + matrix[x, y + step] + matrix[x + step, y] + matrix[x + step, y + step]) / 4;

                    value = average + (float) Util.getRandom(random, mag);
                    value = Util.limit(value, minimum, maximum);

                    matrix[x + halfStep, y + halfStep] = value;
                }
            }

            if (step > 1)
            {
                return generateMidDispMatrix2(matrix, mag, step);
            }

            return matrix;
        }

        /// <summary>
        /// Diamond step: each midpoint between two existing corners gets the average of the two
        /// square centres beside it and those two corners, plus noise. The loop bounds skip the
        /// boundary. For size 4, the step-4 pass writes nothing, and the step-2 pass fills (1,2),
        /// (3,2), (2,1) and (2,3), which completes the 3×3 interior.
        /// </summary>
        private float[,] generateMidDispMatrix2(float[,] matrix, float mag, int step)
        {
            int size = matrix.GetLength(0) - 1;
            int halfStep = step / 2;

            float value, average;
            for (int x = halfStep; x < size; x += step)
            {
                for (int y = halfStep; y < size - halfStep; y += step)
                {
                    average = (matrix[x, y] + matrix[x, y + step] + matrix[x - halfStep, y + halfStep] + matrix[x + halfStep, y + halfStep]) / 4;

                    value = average + (float) Util.getRandom(random, mag);
                    value = Util.limit(value, minimum, maximum);

                    matrix[x, y + halfStep] = value;
                }
            }

            for (int x = halfStep; x < size - halfStep; x += step)
            {
                for (int y = halfStep; y < size; y += step)
                {
                    average = (matrix[x, y] + matrix[x + step, y] + matrix[x + halfStep, y - halfStep] + matrix[x + halfStep, y + halfStep]) / 4;

                    value = average + (float) Util.getRandom(random, mag);
                    value = Util.limit(value, minimum, maximum);

                    matrix[x + halfStep, y] = value;
                }
            }

            if (halfStep > 1)
            {
                return generateMidDispMatrix1(matrix, mag * magnitudeFactor, halfStep);
            }

            return matrix;
        }

        /// <summary>
        /// Averages elevation, temperature and humidity over all samples, and counts how often each
        /// biome occurs.
        /// </summary>
        public string getBiomeStats()
        {
            string text = "";

            string[] properties = Enum.GetNames(typeof(BiomeType));

            MatrixData data;
            double avgElevation = 0;
            double avgTemperature = 0;
            double avgHumidity = 0;
            int index;

            int propC = properties.Length;
            int[] biomeOccur = new int[propC];

            for (int i = 0; i < matrixSize; i++)
            {
                for (int j = 0; j < matrixSize; j++)
                {
                    data = matrix[i, j];

                    avgElevation += data.elevation;
                    avgTemperature += data.temperature;
                    avgHumidity += data.humidity;

                    // The enum value indexes both biomeOccur and the names from GetNames, which
                    // relies on BiomeType values running 0 to count-1.
                    index = (int)data.biomeType;
                    biomeOccur[index]++;
                }
            }

            // Divides by the sample count, for example 129² = 16641.
            avgElevation /= matrixSize * matrixSize;
            avgTemperature /= matrixSize * matrixSize;
            avgHumidity /= matrixSize * matrixSize;

            text += string.Format("Elevation:\t{0:F2}\n", avgElevation);
            text += string.Format("Temperature:\t{0:F2}\n", avgTemperature);
            text += string.Format("Humidity:\t{0:F2}\n", avgHumidity);

            text += "\nBiome types:\n";
            for (int i = 0; i < propC; i++)
            {
                // P0 prints the share as a whole percentage, so 0.237 shows as about 24%.
                text += string.Format("\t{0}:\t{1:P0}\n", properties[i], (float)biomeOccur[i] / (matrixSize * matrixSize));
            }

            return text;
        }

        protected virtual void OnUpdateProgress(int phase, int totphases, double subprogress)
        {
            // Combines finished phases and the fraction of the current one: phase 1 with
            // subprogress 0.5 of 4 phases gives 0.375.
            double totprogress = (phase + subprogress) / totphases;
            OnUpdateProgress(totprogress);
        }

        protected virtual void OnUpdateProgress(double progress)
        {
            // The event is null when nothing is subscribed. Handlers run synchronously on the
            // generating thread, so UI handlers must marshal to their own thread, as MainWindow
            // does.
            if (UpdateProgress != null)
                UpdateProgress(progress);
        }
    }
}
