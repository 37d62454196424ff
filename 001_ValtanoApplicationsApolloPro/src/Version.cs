using System;
using System.Reflection;
using Microsoft.Practices.Prism.ViewModel;

namespace Valtano.Applications.ApolloPro
{
    public class Version : NotificationObject
    {
        private string title;
        private string description;
        private string company;
        private string product;
        private string builtTime;
        private string copyright;
        private string versionInfo;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                this.RaisePropertyChanged("Description");
            }
        }

        public string Company
        {
            get
            {
                return company;
            }
            set
            {
                company = value;
                this.RaisePropertyChanged("Company");
            }
        }

        public string Product
        {
            get
            {
                return  Product = System.Windows.Application.Current.FindResource("Login_ProductName").ToString();
            }
            set
            {
                product = value;                
                this.RaisePropertyChanged("Product");
            }
        }

        public string BuiltTime
        {
            get
            {
                return builtTime;
            }
            set
            {
                builtTime = value;
                this.RaisePropertyChanged("BuiltTime");
            }
        }

        public string Copyright
        {
            get
            {
                return System.Windows.Application.Current.FindResource("Login_Copyright").ToString();
            }
            set
            {
                copyright = value;
                this.RaisePropertyChanged("Copyright");
            }
        }

        public string VersionInfo
        {
            get
            {
                return versionInfo;
            }
            set
            {
                versionInfo = value;
                this.RaisePropertyChanged("VersionInfo");
            }
        }

        private Version()
        {
            Assembly versionAssembly = Assembly.GetExecutingAssembly();
            // GetCustomAttribute returns null when an attribute is absent; the title and
            // description are dereferenced below, so a missing attribute throws while the type
            // initializes.
            AssemblyTitleAttribute assemblyTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(versionAssembly, typeof(AssemblyTitleAttribute));
            AssemblyCopyrightAttribute assemblyCopyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(versionAssembly, typeof(AssemblyCopyrightAttribute));
            AssemblyDescriptionAttribute assemblyDescription = (AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(versionAssembly, typeof(AssemblyDescriptionAttribute));
            AssemblyProductAttribute assemblyProduct = (AssemblyProductAttribute)Attribute.GetCustomAttribute(versionAssembly, typeof(AssemblyProductAttribute));
            Title = assemblyTitle.Title;
            Copyright = System.Windows.Application.Current.FindResource("Login_Copyright").ToString();
            Description = assemblyDescription.Description;
            Product = System.Windows.Application.Current.FindResource("Login_ProductName").ToString();            
            BuiltTime = assemblyDescription.Description;
            System.Version ver = versionAssembly.GetName().Version;
            VersionInfo = string.Format("{0}.{1}.{2}.{3}", ver.Major, ver.Minor, ver.Build, ver.Revision);
        }
        /// <summary>
        /// Created during type initialization, on first use of Version; the private constructor
        /// leaves this field as the only instance.
        /// </summary>
        public static Version ver = new Version();
    }
}
