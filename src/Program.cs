/*
 * Parses the command-line arguments into the shared settings, then launches the chosen program.
 */
namespace AppRipLauncher
{
    class Program
    {

        static void Main(string[] args)
        {
            ActionRipLauncher action = new ActionRipLauncher();
            action.analyzeArg(args);
            action.processStart();
        }
    }
}
