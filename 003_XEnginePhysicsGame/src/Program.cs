namespace XEnginePhysicsGame {
#if WINDOWS || XBOX
    static class Program {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args) {
            using (XEnginePhysicsGame.Game1 game = new XEnginePhysicsGame.Game1())
            {
                game.Run();
            }
        }
    }
#endif
}
