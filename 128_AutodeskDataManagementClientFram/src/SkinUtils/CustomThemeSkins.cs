/*
 * Enables DevExpress form skins and registers the dark skin from embedded resources; the light
 * skin comes from embedded resources, or from an external assembly named in a text file, which
 * then renames the light theme.
 */
using System.IO;
using System.Reflection;
using DevExpress.Skins;
using DevExpress.Skins.Info;
using DevExpress.UserSkins;
using DevExpress.Utils;

namespace Autodesk.DataManagement.Client.Framework.Forms.SkinUtils
{
   public static class CustomThemeSkins
   {
      public const string DarkThemeName = "dark theme";
      public const string DefaultThemeName = "DevExpress Style";
      /// <summary>
      /// Not const because Register may overwrite it with the external skin's name.
      /// </summary>
      public static string LightThemeName = "light theme";

      public static void Register()
      {
         SkinManager.EnableFormSkins();
         RegisterSkin(DarkThemeName);

         if (File.Exists(@"C:\Temp\SkinName.txt"))
         {
            // The file must hold at least two lines: the assembly path, then the skin name.
            string[] txt = File.ReadAllLines(@"C:\Temp\SkinName.txt");
            string path = txt[0];
            string skinName = txt[1];
            if (SkinManager.Default.Skins[skinName] == null)
            {
               Assembly assemblyUserSkin = Assembly.LoadFrom(path);
               SkinManager.Default.RegisterAssembly(assemblyUserSkin);
               LightThemeName =
               WinFormsTheme.LightThemeName = skinName;
               return;
            }
         }
         else
         {
            RegisterSkin(LightThemeName);
         }
      }

      private static void RegisterSkin(string skinName)
      {
         if (SkinManager.Default.Skins[skinName] == null)
         {
            // Resources are sought under this assembly's namespace plus ".CustomSkins."; the null
            // check above keeps a name from being registered twice.
            SkinBlobXmlCreator skin = new SkinBlobXmlCreator(skinName, $"{typeof(CustomThemeSkins).Namespace}.CustomSkins.", typeof(CustomThemeSkins).Assembly);
            SkinManager.Default.RegisterSkin(skin);
         }
      }
   }
}
