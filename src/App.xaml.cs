/*
 * Application class whose startup handler loops over the command-line arguments given at launch.
 */
using System.Windows;

namespace WpfApp5
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            foreach (string arg in e.Args)
            {
            }
        }

    }
}
