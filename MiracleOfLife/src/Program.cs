namespace Miracle_Of_Life
{
    #if !(WINDOWS || XBOX)
    static class Program
    {
        static void Main(string[] args)
        {
            // The using block disposes the game and its graphics resources when Run returns.
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
    #endif
}
