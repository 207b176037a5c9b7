using System.Windows;
using System.Windows.Controls;

namespace ProceduralWorldGenerator
{
    /// <summary>
    /// Interaction logic for OverviewWindow.xaml
    /// </summary>
    public partial class OverviewWindow : Window
    {
        public OverviewWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Paints one pixel per matrix cell; row i of the matrix becomes image row i.
        /// </summary>
        public void init(WorldGenerator generator)
        {

            int size = generator.matrixSize;
            
            for (int i = 0; i < size; i++)
            {
                for (int j = 0; j < size; j++)
                {
                    MatrixData data = generator.matrix[i, j];
                    int color = Util.getColor(data.biomeType, data.temperature, data.humidity, data.elevation);

                    overviewRenderer.setPixel(j, i, color);
                }
            }

            overviewRenderer.updateTexture();
        }

        /// <summary>
        /// Closing only hides the window so the same instance is reused on the next run.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Hide();
            e.Cancel=true;
        }

    }
}
