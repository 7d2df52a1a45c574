// The start: does what Unity does for this game (see shared/DESIGN.md, "The start").
namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
