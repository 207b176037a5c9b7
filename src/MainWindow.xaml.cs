/*
 * Reads a seed and a matrix size, runs WorldGenerator on a background thread, and on completion
 * opens the overview, stats and 3D windows. The running flag toggles the button between Generate
 * and Abort. Progress events raised on the worker are marshalled to the UI thread with
 * Dispatcher.BeginInvoke, because WPF controls may only be touched from their own thread.
 */
using System;
using System.Windows;
using System.Threading;

namespace ProceduralWorldGenerator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private Thread thread;
        private bool running = false;
        private OverviewWindow overviewWindow = new OverviewWindow();
        private StatsWindow statsWindow = new StatsWindow();
        private View3DWindow view3dWindow = new View3DWindow();
        
        private WorldGenerator generator = new WorldGenerator();

        private int seed;
        private int matrixSize;

        public MainWindow()
        {
            InitializeComponent();

            seedText.Text = "0";
            matrixCombo.SelectedIndex = 0;
        }

        private void updateUI()
        {
            if (running)
            {
                generateButton.Content = "Abort";
            } else
            {
                generateButton.Content = "Generate";
                progressBar.Value = 0;
            }
        }

        private void generateButton_Click(object sender, RoutedEventArgs e)
        {
            if (!running)
            {
                running = true;
                // TryParse sets the value to 0 when parsing fails, so a non-numeric seed behaves
                // as seed 0; a size such as 128 becomes a 129-sample matrix in
                // WorldGenerator.init.
                Int32.TryParse(seedText.Text, out seed);
                Int32.TryParse(matrixCombo.Text, out matrixSize);

                thread = new Thread(init);
                thread.Start();
            }
            else
            {
                running = false;
                // If the abort hits during generation, the BeginInvoke at the end of init is never
                // reached, so no windows open.
                thread.Abort();
            }

            updateUI();

            
        }

        private void init()
        {
            // Removing before adding keeps the handler subscribed exactly once across repeated
            // runs; removing a handler that isn't subscribed does nothing.
            generator.UpdateProgress -= generator_UpdateProgress;
            generator.UpdateProgress += generator_UpdateProgress;
            generator.init(seed, matrixSize);

            // The windows are created on the UI thread, so initialising and showing them must be
            // queued there rather than done from the worker.
            overviewWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Windows.Threading.DispatcherOperationCallback(
                delegate
                {
                    overviewWindow.init(generator);
                    overviewWindow.Show();

                    statsWindow.init(generator);
                    statsWindow.Show();

                    view3dWindow.init(generator, overviewWindow);
                    view3dWindow.Show();

                    // Reset here, inside the UI callback, so that updateUI changes the button on
                    // the UI thread.
                    running = false;
                    updateUI();

                    return null;
                }
            ), null);
        }

        void generator_UpdateProgress(double progress)
        {
            progressBar.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new System.Windows.Threading.DispatcherOperationCallback(
                delegate
                {
                    progressBar.Value = progress;
                    return null;
                }
            ), null);

            // Pauses the worker for about a millisecond after each progress report.
            Thread.Sleep(1);
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // The overview and stats windows cancel their own close and only hide, so closing the
            // main window ends the application explicitly.
            Application.Current.Shutdown();
        }
    }
}
