using System.Windows;

namespace LASERTAG
{
    public partial class App : Application
    {
    }
}
