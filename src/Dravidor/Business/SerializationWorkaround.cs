using System;
using System.Reflection;

namespace Dravidor.Business
{
    public static class SerializationWorkaround
    {
        #region Init - The notorious WorkaroundForHbmXmlAssembly code needed for NHibernate

        /// <summary>
        /// Each call adds another handler.
        /// </summary>
        public static void Init()
        {
            AppDomain thisAppDomain = AppDomain.CurrentDomain;
            thisAppDomain.AssemblyResolve += new ResolveEventHandler(ResolveEventHandler);
        }

        private static System.Collections.Generic.List<String> s_recurs = new System.Collections.Generic.List<String>();

        static Assembly ResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // This handler is called only when the common language runtime tries to bind to the assembly and fails.

            //Retrieve the list of loaded assemblies in an array of Assembly.
            String sourceName = args.Name;
            // Re-entry guard. Assembly.Load below can raise AssemblyResolve again for the same
            // name, which then returns null instead of recursing.
            lock (s_recurs)
            {
                if (s_recurs.Contains(sourceName)) return null;
                s_recurs.Add(sourceName);
            }
            Assembly assembly, executingAssembly;

            Assembly[] referencedAssemblies = AppDomain.CurrentDomain.GetAssemblies();


            foreach (Assembly asm in referencedAssemblies)
            {
                // An assembly already loaded under the exact full name is returned as is, and the
                // name is released so a later request for it is answered again.
                if (asm.FullName == sourceName)
                {
                    lock (s_recurs) s_recurs.Remove(sourceName);
                    return asm;
                }
            }

            assembly = null;
            executingAssembly = Assembly.GetExecutingAssembly();
            String mainPath = System.IO.Path.GetDirectoryName(executingAssembly.Location);

            String[] vals = args.Name.Split(',');
            String name = vals[0];

            String cultureName = null;
            // For "Name, Version=..., Culture=xx, ..." the third part yields the text after '='.
            if (vals.Length >= 3) cultureName = vals[2].Substring(vals[2].IndexOf('=') + 1);

            String fileName = name + ".dll";

            String path;
            // Satellite resource assemblies are looked up in a culture subfolder next to this
            // assembly.
            if (cultureName != null && name.EndsWith(".resources"))
            {
                String subPath = System.IO.Path.Combine(mainPath, cultureName);
                path = System.IO.Path.Combine(subPath, fileName);
            }
            else path = System.IO.Path.Combine(mainPath, fileName);

            try
            {
                if (System.IO.File.Exists(path)) assembly = Assembly.LoadFrom(path);
                else assembly = Assembly.Load(sourceName);
            }
            catch
            {
                // On failure null is returned, so the runtime raises its own load error.
                sourceName.Dump("Could not load");
            }

            // On this path the name is removed, so a later request for it is tried again.
            lock (s_recurs) s_recurs.Remove(args.Name);

            return assembly;
        }

        #endregion // Init - The notorious WorkaroundForHbmXmlAssembly code needed for NHibernate
    }
}
