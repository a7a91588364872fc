/*
 * Resource paths for background music: one main-menu track and two gameplay tracks.
 */
namespace Audio
{
   public static class BackMusic
   {
      public const string MAIN_MENU = @"Sound/Music/MainMenu";
      public static readonly string[] GAMEPLAY = new string[] { @"Sound/Music/Gameplay1", @"Sound/Music/Gameplay2" };
   }    

}
