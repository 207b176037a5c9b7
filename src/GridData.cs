/*
 * Holds the settings of one world grid cell and, once terrain has been assigned, turns its height
 * samples into a WPF MeshGeometry3D and a matching texture bitmap. create3dMesh makes one quad and
 * one pixel for every sample except those in the last row and column. Each quad is added through
 * addTerrain, and its pixel is coloured from the biome and the unclamped elevation. terrain must
 * be set before create3dMesh is called; WorldGenerator.generateGrid does this in its object
 * initializer.
 */
using System;
using System.Windows.Media.Media3D;
using System.Windows.Media.Imaging;
using System.Windows;
using System.Windows.Media;


namespace ProceduralWorldGenerator
{
    public class GridData
    {
        public int gridx;
        public int gridy;
        /// <summary>
        /// Indexed [row, column] and one sample larger than the quad count on each side, because
        /// each quad also reads its right and lower neighbours.
        /// </summary>
        public float[,] terrain;
        /// <summary>
        /// Used as the phase reference for the banded darkening in create3dMesh.
        /// </summary>
        public float baseElevation;
        
        public float temperature;
        public float humidity;
        public BiomeType biomeType;

        public NatureElements natures;
        public Structures structures;

        public MeshGeometry3D mesh;
        public WriteableBitmap textureImage;
        public int timeUnused;

        public GridData(int gridx, int gridy, float baseElevation, float temperature, float humidity, BiomeType biomeType)
        {
            this.gridx = gridx;
            this.gridy = gridy;
            this.baseElevation = baseElevation;
            this.temperature = temperature;
            this.humidity = humidity;
            this.biomeType = biomeType;
        }

        public override string ToString()
        {
            return string.Format("{0}", biomeType);
        }

        public void create3dMesh()
        {
            float elevation;
            float elevationn;
            float elevationc;
            float elevatione;
            float elevations;
            double posx;
            double posy;

            // For a 17×17 terrain this gives 16 quads per side.
            int gridsizex = terrain.GetLength(1) - 1;
            int gridsizey = terrain.GetLength(0) - 1;

            // Sized from the row count only, so quads line up with the posx steps when terrain is
            // square, and one cell spans one world unit.
            double unitsize = 1.0 / gridsizey;

            float colorfreq = 40;
            float colorampl = 0.1f;

            mesh = new MeshGeometry3D();
            // One pixel per quad, addressed as (column, row), to match the texture coordinates
            // that addTerrain emits.
            textureImage = BitmapFactory.New(gridsizex, gridsizey);

            for (int i = 0; i < gridsizey; i++)
            {
                for (int j = 0; j < gridsizex; j++)
                {
                    posx = gridx + (double)j / gridsizex;
                    posy = gridy + (double)i / gridsizey;

                    elevation = terrain[i, j];
                    // Corner heights are clamped to 0..1, so samples below zero (water) render
                    // flat at 0. The raw elevation still drives the colour below.
                    elevationn = Util.limit(elevation, 0, 1);
                    elevationc = Util.limit(terrain[i + 1, j + 1], 0, 1);
                    elevatione = Util.limit(terrain[i, j + 1], 0, 1);
                    elevations = Util.limit(terrain[i + 1, j], 0, 1);

                    // Row i+1 heights go to the quad's lower edge and row i heights to its upper
                    // edge, so with y negated, larger rows appear further down.
                    addTerrain(posx, -posy, unitsize, elevations, elevationc, elevationn, elevatione, j, i, gridsizex, gridsizey);

                    // color difference mountain sculpture
                    Color color = Util.getColor(biomeType, elevation);
                    if (elevation > 0)
                    {
                        // The offset swings between -0.1 and 0.1 as height rises, which gives
                        // contour bands. For example, elevation 0.05 above baseElevation gives
                        // sin(2)·0.1 ≈ 0.091. Water pixels are skipped.
                        color = Util.darkenColor(color, (float)Math.Sin((elevation - baseElevation) * colorfreq) * colorampl);
                    }

                    textureImage.SetPixel(j, i, color);
                }
            }
        }

        /// <summary>
        /// Appends four vertices, four texture coordinates and two triangles. idx is the vertex
        /// count before the adds, so the indices point at the new vertices. Vertices go
        /// counter-clockwise seen from +z, which WPF treats as the front face.
        /// </summary>
        private void addTerrain(double x, double y, double size, double elevation00, double elevation01, double elevation10, double elevation11, int nx, int ny, int totx, int toty)
        {
            int idx = mesh.Positions.Count;
            double x0 = (double)nx / totx;
            double y0 = (double)ny / toty;
            double x1 = (double)(nx + 1) / totx;
            double y1 = (double)(ny + 1) / toty;

            mesh.Positions.Add(new Point3D(x, y, elevation00));
            mesh.Positions.Add(new Point3D(x + size, y, elevation01));
            mesh.Positions.Add(new Point3D(x + size, y + size, elevation11));
            mesh.Positions.Add(new Point3D(x, y + size, elevation10));


            // The v coordinate is flipped (y1 on the lower-edge vertices), so bitmap row ny maps
            // onto the quad in the same orientation as the heights.
            mesh.TextureCoordinates.Add(new Point(x0, y1));
            mesh.TextureCoordinates.Add(new Point(x1, y1));
            mesh.TextureCoordinates.Add(new Point(x1, y0));
            mesh.TextureCoordinates.Add(new Point(x0, y0));

            mesh.TriangleIndices.Add(idx);
            mesh.TriangleIndices.Add(idx + 1);
            mesh.TriangleIndices.Add(idx + 2);

            mesh.TriangleIndices.Add(idx + 2);
            mesh.TriangleIndices.Add(idx + 3);
            mesh.TriangleIndices.Add(idx);
        }
    }
}
