using System.Windows;
namespace DorbeTec
{
    public partial class App : Application
    {
    }
}
