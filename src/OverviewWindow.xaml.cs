/*
 * Shows the generator's matrix as a bitmap with one pixel per sample, coloured according to the
 * selected ViewType. Each view menu item sets viewType, updates the check marks and redraws. The
 * currentView rectangle is moved by setCurrentView to mark the area shown elsewhere. init must run
 * before redraw, since redraw reads generator.matrix. Closing only hides the window, so the same
 * instance is reused on the next generation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ProceduralWorldGenerator
{
    /// <summary>
    /// Interaction logic for OverviewWindow.xaml
    /// </summary>
    public partial class OverviewWindow : Window
    {
        private WorldGenerator generator;
        private WriteableBitmap bitmap;

        private int width;
        private int height;

        private ViewType viewType = ViewType.BiomeType;

        public OverviewWindow()
        {
            InitializeComponent();
            // Sets the check marks for the default BiomeType view before any data exists.
            updateMenu();
        }

        public void init(WorldGenerator generator)
        {
            this.generator = generator;
            // Rows come from dimension 0 and columns from dimension 1; the matrix is square, so
            // both are, for example, 129.
            height = generator.matrix.GetLength(0);
            width = generator.matrix.GetLength(1);

            // Sizing the canvas to the sample counts makes canvas units equal matrix samples, the
            // units setCurrentView expects.
            mainCanvas.Width = width;
            mainCanvas.Height = height;

            redraw();
        }

        private void redraw()
        {
            Color color = Colors.Black;
            // A new bitmap is made on each redraw, so saving writes whichever view was drawn last.
            bitmap = BitmapFactory.New(width, height);

            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    MatrixData data = generator.matrix[i, j];

                    switch (viewType)
                    {
                        case ViewType.Seed:
                            color = Util.getColor(data.seed);
                            break;

                        case ViewType.Land:
                            color = Util.getLandWaterColor(data.elevation);
                            break;

                        case ViewType.Elevation:
                            color = Util.getElevationColor(data.elevation);
                            break;

                        case ViewType.Temperature:
                            // Maps -1..1 onto 0..1 as the blend factor between Blue and Red: -1
                            // gives 0, 0 gives 0.5 and 1 gives 1.
                            color = Util.getColor((data.temperature * 0.5f + 0.5f), Colors.Blue, Colors.Red);
                            break;

                        case ViewType.Humidity:
                            // Humidity is already clamped to 0..1 by the generator, so it is used
                            // directly as the blend factor.
                            color = Util.getColor(data.humidity, Colors.Yellow, Colors.Blue);
                            break;

                        case ViewType.Composite:
                            color = Util.getColor(data.temperature, data.humidity, data.elevation);
                            break;

                        case ViewType.BiomeType:
                            // Uses the same colouring call as the texture in
                            // GridData.create3dMesh, so this view matches the 3D textures.
                            color = Util.getColor(data.biomeType, data.elevation);
                            break;
                    }

                    // The matrix is indexed [row, column], so pixel x is j and y is i.
                    bitmap.SetPixel(j, i, color);
                }
            }

            mainImage.Source = bitmap;
        }

        public void setCurrentView(double x, double y, double width, double height)
        {
            Canvas.SetLeft(currentView, x);
            Canvas.SetTop(currentView, y);

            currentView.Width = width;
            currentView.Height = height;
        }

        private void updateMenu()
        {
            // Exactly one item ends up checked, the one equal to viewType.
            seedViewMenuItem.IsChecked = viewType == ViewType.Seed;
            landViewMenuItem.IsChecked = viewType == ViewType.Land;
            elevationViewMenuItem.IsChecked = viewType == ViewType.Elevation;
            temperatureViewMenuItem.IsChecked = viewType == ViewType.Temperature;
            humidityViewMenuItem.IsChecked = viewType == ViewType.Humidity;
            compositeViewMenuItem.IsChecked = viewType == ViewType.Composite;
            biomeTypeViewMenuItem.IsChecked = viewType == ViewType.BiomeType;
        }

        private void updateViewType()
        {
            updateMenu();
            redraw();
        }

        private void saveImageMenuItem_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog();

            sfd.Filter = "PNG Image (*.PNG)|*.png";

            // Nothing is offered for saving until a redraw has created the bitmap.
            if (bitmap != null)
            {
                // ShowDialog returns a nullable bool, which is true only when the user confirms a
                // file name.
                if (sfd.ShowDialog().Value)
                {
                    Util.saveImage(bitmap, sfd.FileName);
                }
            }
        }

        private void seedViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            viewType = ViewType.Seed;
            updateViewType();
        }

        private void landViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            viewType = ViewType.Land;
            updateViewType();
        }

        private void elevationViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            viewType = ViewType.Elevation;
            updateViewType();
        }

        private void temperatureViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            viewType = ViewType.Temperature;
            updateViewType();
        }

        private void humidityViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            viewType = ViewType.Humidity;
            updateViewType();
        }

        private void compositeViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            viewType = ViewType.Composite;
            updateViewType();
        }

        private void biomeTypeViewMenuItem_Click(object sender, RoutedEventArgs e)
        {
            viewType = ViewType.BiomeType;
            updateViewType();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close and hiding keeps the window object usable for the next
            // generation.
            this.Hide();
            e.Cancel = true;
        }
    }
}
