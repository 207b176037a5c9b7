/*
 * Places a random number of box shapes in a unit cell at one elevation, seeded so that the same
 * seed gives the same boxes. Each box gets a jittered size from the base dimensions and a random
 * X/Z corner. Shapes are appended to the public list and never cleared, so repeated generate calls
 * add to earlier results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Xps.Packaging;
using System.Windows.Documents;
using System.Windows.Media.Media3D;

namespace ProceduralWorldGenerator
{
    public class Structures
    {
        public List<Rect3D> shapes = new List<Rect3D>();

        private double probability = 0.1;

        private double width = 0.04;
        private double height = 0.01;
        private double depth = 0.02;

        public void generate(int baseSeed, double elevation)
        {
            Point3D location = new Point3D();
            Size3D size = new Size3D();

            double x, y, z;
            // These locals hide the fields of the same names, which is why the base sizes are read
            // through this.
            double width = 0;
            double height = 0;
            double depth = 0;

            Random random = new Random(baseSeed);
            // Each pass continues with chance 0.1, so there are no boxes 90% of the time, one box
            // 9% of the time, and so on.
            while (random.NextDouble() < probability)
            {
                width = Util.getRandomVar(random, 0.25) * this.width;
                height = Util.getRandomVar(random, 0.25) * this.height;
                depth = Util.getRandomVar(random, 0.25) * this.depth;

                x = random.NextDouble();
                y = elevation;
                z = random.NextDouble();
                location = new Point3D(x, y, z);
                size = new Size3D(width, height, depth);

                // Rect3D treats location as the minimum corner, so boxes extend from (x,
                // elevation, z) in the positive direction.
                shapes.Add(new Rect3D(location, size));
            }
        }

        public override string ToString()
        {
            return string.Format("Shapes: {0}", shapes.Count);
        }
    }
}
