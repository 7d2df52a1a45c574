// The start: does what Unity does for this game (see shared/DESIGN.md, "The start").
namespace Host
{
    public static class Program
    {
        /// <summary>Usage: Host [frames]. Without a frame count the game runs until it quits.</summary>
        public static int Main(string[] args)
        {
            GameHost.Start();
            GameHost.Run(args.Length > 0 ? int.Parse(args[0]) : 0);
            return 0;
        }
    }
}
