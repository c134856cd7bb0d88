/*
 * Loads an assembly embedded as a manifest resource in the executing assembly and serves resource
 * lookups from it. The static constructor registers both AppDomain handlers before calling
 * Assembly.Load, so a name the runtime cannot find on its own reaches ResolveEmbeddedAssembly.
 * That handler reads the resource's bytes and loads them. Later failed resource lookups go to
 * AssemblyLoadFailure, which searches the loaded assembly's resource names.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace App
{
    sealed internal class AssemblyResolver
    {
        /// <summary>
        /// Set only by the static constructor; stays null if the embedded load fails.
        /// </summary>
        readonly static Assembly main_assemply;

        /// <summary>
        /// The handlers must be registered before Assembly.Load below, or the embedded resource
        /// could not satisfy that load.
        /// </summary>
        static AssemblyResolver()
        {
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(AssemblyLoadFailure);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveEmbeddedAssembly);
      
            var current = Assembly.GetExecutingAssembly();

            var resourceName = GetResourceName(current);

            main_assemply = Assembly.Load(resourceName);
        }


        /// <summary>
        /// Empty on purpose: calling it runs the static constructor, so the handlers are installed
        /// at a point the caller chooses.
        /// </summary>
        static internal void Prime()
        {
        }

        /// <summary>
        /// Answers only a request whose name equals the computed resource name exactly; every other
        /// name gets null, so other resolvers can still try.
        /// </summary>
        static Assembly ResolveEmbeddedAssembly(object sender, ResolveEventArgs args)
        {
            var current = Assembly.GetExecutingAssembly();
            var resourceName = GetResourceName(current);

            if (args.Name.Equals(resourceName))
            {
                using (var stream = current.GetManifestResourceStream(resourceName))
                {
                    byte[] assemblyData = new Byte[stream.Length];

                    stream.Read(assemblyData, 0, assemblyData.Length);

                    return System.Reflection.Assembly.Load(assemblyData);
                }
            } 
            
            return null;

        }

        static string GetResourceName(Assembly current)
        {
            string resourceName = current.FullName;
            int i = resourceName.IndexOf(',');
            if (i >= 0)
                resourceName = resourceName.Substring(0, i);

            resourceName = string.Concat(resourceName, '&');
            return resourceName;
        }

        /// <summary>
        /// Returns the embedded assembly only when it holds a resource with exactly the requested
        /// name; otherwise, or when nothing was loaded, it returns null.
        /// </summary>
        static Assembly AssemblyLoadFailure(object sender, ResolveEventArgs args)
        {
            if (main_assemply != null)
            {
                foreach (string resource in main_assemply.GetManifestResourceNames())
                {
                    if (resource == args.Name)
                    {
                        return main_assemply;
                    }
                }


                return null;
            }


            return main_assemply;
        }

    }
}
