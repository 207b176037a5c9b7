/*
 * Hosts the 3D view of the world and streams terrain cells around a moving view point. init stores
 * the generator and overview, then resets, marks the visible area on the overview and builds the
 * scene. Cells within a radius of viewDistance around the view point are reused from a cache or
 * generated and meshed on demand, and stale cells are dropped after several rebuilds. Only arrow
 * keys trigger update, which rebuilds the scene when the camera crosses into a new integer cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace ProceduralWorldGenerator
{
    /// <summary>
    /// Interaction logic for View3DWindow.xaml
    /// </summary>
    public partial class View3DWindow : Window
    {
        private WorldGenerator generator;
        private OverviewWindow overview;
        private View3D view3D;

        /// <summary>
        /// Caches generated cells across rebuilds; each cell's timeUnused counts the rebuilds since
        /// it was last drawn.
        /// </summary>
        private GridCollection grids = new GridCollection();

        private Point viewPoint = new Point();
        private double viewDistance = 4;

        public View3DWindow()
        {
            InitializeComponent();

            view3D = new View3D(viewport3D);
        }

        public void init(WorldGenerator generator, OverviewWindow overview)
        {
            this.generator = generator;
            this.overview = overview;

            reset();

            setCurrentView();

            create3D();
        }

        private void reset()
        {
            grids.Clear();
            viewPoint = new Point();
            view3D.resetView();
        }
        private void setCurrentView()
        {
            // Offsets the view point by half the generator's matrix size and centres a square of
            // side 2 × viewDistance (8 by default) on it.
            double x = viewPoint.X + generator.matrixSize / 2 - viewDistance;
            double y = viewPoint.Y + generator.matrixSize / 2 - viewDistance;

            overview.setCurrentView(x, y, viewDistance * 2, viewDistance * 2);
        }

        private void create3D()
        {
            const int gridSize = 64;

            GridData grid;
            int dx, dy, x, y;
            double distance;

            view3D.clearTerrain();

            // Iterates over a copy so that cells can be removed during the loop. A cell drawn in
            // one rebuild is reset to 0 and is removed on the twelfth rebuild after that, once its
            // count has passed 10.
            foreach (GridData g in grids.ToArray())
            {
                if (g.timeUnused > 10)
                    grids.Remove(g);
                else
                    g.timeUnused++;
            }

            // Scans the square from -4 to 4 but keeps only the 49 offsets whose distance from the
            // centre is at most viewDistance.
            for (dy = -(int)viewDistance; dy <= (int)viewDistance; dy++)
            {
                for (dx = -(int)viewDistance; dx <= (int)viewDistance; dx++)
                {
                    distance = Util.calcDistance(dx, dy);

                    if (distance <= viewDistance)
                    {
                        x = (int)Math.Floor(viewPoint.X + dx);
                        y = (int)Math.Floor(viewPoint.Y + dy);

                        if (grids.contains(x, y))
                        {
                            grid = grids.findGrid(x, y);
                        }
                        else
                        {
                            grid = generator.generateGrid(x, y, gridSize);
                            grid.create3dMesh();
                            grids.Add(grid);
                        }

                        view3D.add3dMesh(grid.mesh, grid.textureImage);
                        grid.timeUnused = 0;
                    }
                }
            }

            view3D.render();
        }

        private void update()
        {
            Point lastPoint = viewPoint;

            Point3D newPoint = view3D.getCameraPosition();
            viewPoint.X = newPoint.X;
            // Camera Y is negated to get grid Y, so moving the camera up lowers the grid row.
            viewPoint.Y = -newPoint.Y;

            // Rebuilds only when the floor of X or Y changes; at 0.05 per key press, that takes
            // about 20 presses from a cell's edge.
            if (Math.Floor(viewPoint.X) != Math.Floor(lastPoint.X) || Math.Floor(viewPoint.Y) != Math.Floor(lastPoint.Y))
            {
                setCurrentView();
                create3D();
            }
        }

        private void mouseWheel(object sender, MouseWheelEventArgs e)
        {
            // A wheel Delta of 120 counts as one notch.
            view3D.mouseWheel((double)e.Delta / 120);
        }

        private void mouseDown(object sender, MouseButtonEventArgs e)
        {
            view3D.mouseDown(e.GetPosition(viewport3D));
        }

        private void mouseUp(object sender, MouseButtonEventArgs e)
        {
            view3D.mouseUp(e.GetPosition(viewport3D));
        }

        private void mouseMove(object sender, MouseEventArgs e)
        {
            view3D.mouseMove(e.GetPosition(viewport3D));
        }

        private void keyDown(object sender, KeyEventArgs e)
        {
            view3D.keyDown(e.Key);

            update();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding the window keeps it and its cell cache available to
            // be shown again.
            Hide();
            e.Cancel = true;
        }
    }
}
