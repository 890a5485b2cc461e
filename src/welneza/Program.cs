namespace welneza
{
#if WINDOWS || XBOX
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            using (gamewinxna game = new gamewinxna())
            {
                game.Run();
            }
        }
    }
#endif
}
