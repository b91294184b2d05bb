namespace Ultima2D
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // The using block disposes the game once Run returns.
            using (Ultima2D game = new Ultima2D())
			{
				game.Window.Title = "Spaceballs The Videogame";
				game.Run();
			}
        }
    }
}
