/*
 * Shows the text from WorldGenerator.getBiomeStats after each generation, and hides instead of
 * closing so it can be shown again.
 */
using System.Windows;

namespace ProceduralWorldGenerator
{
    /// <summary>
    /// Interaction logic for StatsWindow.xaml
    /// </summary>
    public partial class StatsWindow : Window
    {
        public StatsWindow()
        {
            InitializeComponent();
        }

        public void init(WorldGenerator generator)
        {
            statsText.Text = generator.getBiomeStats();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Hide();
            e.Cancel = true;
        }

    }
}
