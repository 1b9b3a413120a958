using System;
using System.Collections.Generic;

namespace DRADETO.Apps.AppBase
{
    /// <summary>
    /// The registry of the applications: one instance of each application class of the program.
    /// </summary>
    public static class Applications
    {
        private static List<IApplication> apps = null;

        /// <summary>
        /// The applications in the program, created on first use.
        /// </summary>
        public static IEnumerable<IApplication> Apps
        {
            get
            {
                if (apps == null)
                {
                    var list = new List<IApplication>();
                    foreach (Type type in typeof(Applications).Assembly.GetTypes())
                    {
                        if (!type.IsAbstract && typeof(ApplicationBase).IsAssignableFrom(type))
                        {
                            list.Add((IApplication)Activator.CreateInstance(type));
                        }
                    }
                    apps = list;
                }
                return apps;
            }
        }
    }
}
