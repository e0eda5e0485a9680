/*
 * Declares an empty WPF application class for the FaceCamera namespace.
 */
namespace FaceCamera
{
    public class App : System.Windows.Application
    {
    }
}
