namespace Miracle_Of_Life
{
    #if WINDOWS || XBOX
    static class Program
    {
        static void Main(string[] args)
        {
            using (MiracleOfLifeGame game = new MiracleOfLifeGame())
            {
                game.Run();
            }
        }
    }
    #endif
}
