/*
 * Drives a WPF Viewport3D with one perspective camera and rebuilds its scene from textured meshes.
 * A rebuild must run in this order: clearTerrain creates a fresh model group, add3dMesh fills it,
 * and render adds one white ambient light and attaches the group to the viewport. Mouse and key
 * input move or turn the camera. getCameraPosition reports the position shifted by the fixed Y
 * offset so that callers see world coordinates.
 */
using System;
using System.Windows.Media.Effects;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Xps.Packaging;
using System.Windows.Media.Media3D;
using System.Windows.Media;

namespace ProceduralWorldGenerator
{
    class View3D
    {
        private Viewport3D viewport3D;
        /// <summary>
        /// Stays null until clearTerrain first runs, so add3dMesh and render need clearTerrain
        /// called before them.
        /// </summary>
        private Model3DGroup modelGroup;
        private PerspectiveCamera camera = new PerspectiveCamera();
        private Point startPosition = new Point();
        private Vector3D startDirection = new Vector3D();
        private bool moving;

        /// <summary>
        /// The camera sits 5 units below the point it reports; getCameraPosition adds this back, so
        /// Y reads 0 right after resetView.
        /// </summary>
        private double yCameraOffset = -5;

        public View3D(Viewport3D viewport3D)
        {
            this.viewport3D = viewport3D;

            resetView();

            viewport3D.Camera = camera;
        }

        public void resetView()
        {
            camera.Position = new Point3D(0, yCameraOffset, 8);
            camera.LookDirection = new Vector3D(0, 5, -10);
            camera.UpDirection = new Vector3D(0, 1, 0);
            camera.FieldOfView = 45;
        }

        public void clearTerrain()
        {
            modelGroup = new Model3DGroup();
            viewport3D.Children.Clear();
        }

        public void add3dMesh(MeshGeometry3D mesh, ImageSource texture)
        {
            ImageBrush brush = new ImageBrush(texture);

            DiffuseMaterial material = new DiffuseMaterial(brush);
            GeometryModel3D model = new GeometryModel3D(mesh, material);

            // Giving the back faces the same material keeps the mesh visible from underneath.
            model.BackMaterial = material;

            model.Transform = new Transform3DGroup();

            modelGroup.Children.Add(model);
        }

        public void render()
        {
            ModelVisual3D visual = new ModelVisual3D();

            // Only one light is added per rebuild, because clearTerrain replaces the group before
            // each one.
            modelGroup.Children.Add(new AmbientLight(Colors.White));

            visual.Content = modelGroup;

            viewport3D.Children.Add(visual);
        }

        public void mouseWheel(double delta)
        {
            // Each wheel notch scales Z by 1/√2, so two notches halve the camera height.
            camera.Position = new Point3D(camera.Position.X, camera.Position.Y,
                camera.Position.Z * Math.Pow(Math.Sqrt(2), -delta));
        }

        public void mouseDown(Point position)
        {
            startPosition = position;
            startDirection = camera.LookDirection;
            moving = true;
        }

        public void mouseUp(Point position)
        {
            moving = false;
        }

        public void mouseMove(Point position)
        {
            if (moving)
            {
                // Dragging across the full viewport width shifts the look direction by 10 units.
                // The shift is measured from the direction saved at mouseDown, so it does not
                // build up across moves.
                double dx = (position.X - startPosition.X) / viewport3D.ActualWidth * 10;
                double dy = (position.Y - startPosition.Y) / viewport3D.ActualHeight * 10;

                camera.LookDirection = new Vector3D(startDirection.X - dx, startDirection.Y + dy, startDirection.Z);
            }
        }

        public Point3D getCameraPosition()
        {
            Point3D position = camera.Position;
            position.Y -= yCameraOffset;

            return position;
        }

        public void keyDown(Key key)
        {
            double dx = 0;
            double dy = 0;

            switch (key)
            {
                case Key.Down: dy = -1; break;
                case Key.Up: dy = 1; break;
                case Key.Left: dx = -1; break;
                case Key.Right: dx = 1; break;
            }

            // Each arrow press moves the camera 0.05 units in X or Y; other keys leave it in
            // place.
            camera.Position = new Point3D(camera.Position.X + dx / 20, camera.Position.Y + dy / 20, camera.Position.Z);
        }
    }
}
