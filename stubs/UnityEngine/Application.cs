// Stand-in for Unity's Application: level loads go to the level builder that the host registered.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Assets"); }
        }

        public static void LoadLevel(string name)
        {
            Host.pendingLevel = name;
        }

        public static void LoadLevel(int index)
        {
            Host.pendingLevel = Host.levels[index];
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Host.quitRequested = true;
        }

        /// <summary>
        /// This stub only writes the address to the console; Unity opens it in a browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL " + url);
        }
    }
}
