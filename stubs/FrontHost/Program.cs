// Stand-in for the front program: it loads the plug-in's start class as the front does, with
// an in-memory front, and takes commands from standard input. It writes to standard output what
// the front would show.
// Run: FrontHost PLUGIN_DLL CONFIGS_DIR, then `close ORDER.json`, `print`, `cancel`, `quit`.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Resto.Front.Api;

namespace FrontHost
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var front = new InMemoryFront(args[1], Console.Out);
            var startClass = LoadableTypes(Assembly.LoadFrom(args[0])).Single(t => t != null && t.IsPublic && typeof(IFrontPlugin).IsAssignableFrom(t) && !t.IsAbstract);
            var plugin = (IFrontPlugin)Activator.CreateInstance(startClass, front, front, front);
            Order last = null;
            string line;
            while ((line = Console.ReadLine()) != null && line != "quit")
            {
                var words = line.Split(new[] { ' ' }, 2);
                if (words[0] == "close")
                    front.CloseOrder(last = JsonConvert.DeserializeObject<Order>(File.ReadAllText(words[1])));
                else if (last == null || (words[0] != "print" && words[0] != "cancel"))
                    Console.WriteLine("commands: close ORDER.json, then print or cancel; quit");
                else if (words[0] == "print")
                    front.PressClosedOrderButton("Распечатать чек", last);
                else
                    front.CancelOrder(last);
            }
            plugin.Dispose();
        }

        /// <summary>
        /// WPF is not there under Mono, so the plug-in's window types can't load; the rest can.
        /// </summary>
        private static Type[] LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types;
            }
        }
    }
}
