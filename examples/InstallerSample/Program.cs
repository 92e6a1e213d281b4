using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

namespace InstallerSample
{
    /// <summary>
    /// Does setup's part: finds the installers of the assembly given on the command line and runs
    /// Install, Commit and Uninstall on each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("usage: InstallerSample <assembly path>");
                return 1;
            }

            IList<Installer> installers = FindInstallers(Assembly.LoadFrom(args[0]));

            Console.WriteLine("installers: {0}", installers.Count);
            foreach (Installer installer in installers)
            {
                Run(installer);
            }
            return 0;
        }

        /// <summary>
        /// The installer types that setup runs: TypeDescriptor sees a RunInstaller attribute that
        /// a base class carries.
        /// </summary>
        public static IList<Installer> FindInstallers(Assembly assembly)
        {
            List<Installer> installers = new List<Installer>();

            foreach (Type type in assembly.GetTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)TypeDescriptor.GetAttributes(type)[typeof(RunInstallerAttribute)];

                if (typeof(Installer).IsAssignableFrom(type) && !type.IsAbstract && run.RunInstaller)
                {
                    installers.Add((Installer)Activator.CreateInstance(type));
                }
            }
            return installers;
        }

        /// <summary>
        /// Runs the installer as setup does, one step after the other, with one saved state.
        /// </summary>
        public static void Run(Installer installer)
        {
            IDictionary state = new Hashtable();

            installer.Context = new InstallContext(null, new string[0]);
            installer.Install(state);
            Console.WriteLine("installed: {0}", installer.GetType());
            installer.Commit(state);
            Console.WriteLine("committed: {0}", installer.GetType());
            installer.Uninstall(state);
            Console.WriteLine("uninstalled: {0}", installer.GetType());
        }
    }
}
