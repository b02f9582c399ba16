using System.Windows;

namespace SeaPort
{
    public partial class App : Application
    {
    }
}
