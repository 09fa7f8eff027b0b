// Stand-in for what the WinUI XAML compiler generates from PureSocialPlayer/src/App.xaml. That
// compiler runs only on Windows; this file is compiled in its place elsewhere, so that the app
// compiles there. It does what App.xaml says: the standard control resources, and the entry point.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace PureSocialPlayer;

public partial class App
{
    private void InitializeComponent()
    {
        Resources.MergedDictionaries.Add(new XamlControlsResources());
    }

    [System.STAThread]
    private static void Main(string[] args)
    {
        WinRT.ComWrappersSupport.InitializeComWrappers();
        Application.Start(_ => new App());
    }
}
