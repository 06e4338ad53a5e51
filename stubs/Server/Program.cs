// Stand-in for the Velletra server (a server that is not rebuilt): serves on 127.0.0.1 only.
namespace Velletra.Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
