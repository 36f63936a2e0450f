/*
 * Entry point that passes the command-line arguments to Application.Run.
 */
namespace IISCrypto.Cli
{
    class Program
    {
        static void Main(string[] args)
        {
            var application = new Application();
            application.Run(args);
        }
    }
}
