using System;
using System.Reflection;

namespace Valtano.Applications.CentralConfigTool
{
   public class Version
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Company { get; set; }

        public string Product { get; set; }

        public string BuiltTime { get; set; }

        public string Copyright { get; set; }

        public string VersionInfo { get; set; }

        /// <summary>
        /// The constructor is private, so ver is the only instance. Each of the four attributes
        /// must be present on the assembly; a missing one makes GetCustomAttribute return null, and
        /// the property access then throws during type initialization.
        /// </summary>
        private Version()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyTitleAttribute assemblyTitleAttribute = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyTitleAttribute));
            AssemblyCopyrightAttribute assemblyCopyrightAttribute = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute));
            AssemblyDescriptionAttribute assemblyDescriptionAttribute = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute));
            AssemblyProductAttribute assemblyProductAttribute = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
            this.Title = assemblyTitleAttribute.Title;
            this.Copyright = assemblyCopyrightAttribute.Copyright;
            this.Description = assemblyDescriptionAttribute.Description;
            this.Product = assemblyProductAttribute.Product;
            this.BuiltTime = assemblyDescriptionAttribute.Description;
            System.Version version = assembly.GetName().Version;
            this.VersionInfo = string.Format("{0}.{1}.{2}.{3}", version.Major, version.Minor, version.Build, version.Revision);
        }

        public static Version ver = new Version();
    }
}
