/*
 * Holds one placed nature element: its kind, a 3D position and a scale factor, all set once
 * through the constructor and left as public fields.
 */
using System.Windows.Media.Effects;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Xps.Packaging;
using System.Windows.Media.Media3D;

namespace ProceduralWorldGenerator
{
    class Nature
    {
        public NatureType type;
        public Point3D location;
        public double size;

        public Nature(NatureType type, Point3D location, double size)
        {
            this.type = type;
            this.location = location;
            this.size = size;
        }
    }
}
