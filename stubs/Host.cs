// Stand-in for iikoFront as a plugin host: creates each IFrontPlugin in the assembly named
// on the command line, and disposes them when standard input ends. It checks no licence.
using System;
using System.Linq;
using System.Reflection;
using Resto.Front.Api;

namespace Stubs
{
    public static class Host
    {
        public static void Main(string[] args)
        {
            var plugins = Assembly.LoadFrom(args[0]).GetTypes().Where(t => typeof(IFrontPlugin).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IFrontPlugin)Activator.CreateInstance(t)).ToList();
            Console.In.ReadToEnd();
            plugins.ForEach(p => p.Dispose());
        }
    }
}
