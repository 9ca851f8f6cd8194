// Stand-in for AutoCAD, not AutoCAD: a small host that does AutoCAD's part. Started as
// `mono AutoCAD.exe <plug-in dll>`, it opens one empty drawing, loads the plug-in, runs the
// commands typed on standard input and prints what model space holds after each.
using Autodesk.AutoCAD.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace Autodesk.AutoCAD
{
    public static class Host
    {
        static void Main(string[] args)
        {
            Assembly plugin = Assembly.LoadFrom(args[0]);
            List<IExtensionApplication> apps = Load(plugin);
            string name;
            while ((name = Console.ReadLine()) != null)
                if (name.Trim() != "")
                    Run(plugin, name.Trim());
            apps.ForEach(app => app.Terminate());
        }

        public static List<IExtensionApplication> Load(Assembly plugin)
        {
            DocumentManager.MdiActiveDocument = new ApplicationServices.Document();
            List<IExtensionApplication> apps = plugin.GetTypes()
                .Where(t => typeof(IExtensionApplication).IsAssignableFrom(t) && !t.IsAbstract)
                .Select(t => (IExtensionApplication)Activator.CreateInstance(t)).ToList();
            apps.ForEach(app => app.Initialize());
            return apps;
        }

        public static void Run(Assembly plugin, string name)
        {
            MethodInfo command = plugin.GetTypes().SelectMany(t => t.GetMethods()).FirstOrDefault(m =>
                m.GetCustomAttributes<CommandMethodAttribute>().Any(a => a.GlobalName.Equals(name, StringComparison.OrdinalIgnoreCase)));
            if (command == null)
            {
                Console.WriteLine("\nBilinmeyen komut \"" + name + "\".");
                return;
            }
            command.Invoke(Activator.CreateInstance(command.DeclaringType), null);
            Console.WriteLine();
            DocumentManager.MdiActiveDocument.Database.ModelSpace.ForEach(Console.WriteLine);
        }
    }
}
