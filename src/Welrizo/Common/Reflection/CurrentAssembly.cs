namespace Welrizo.Common.Reflection
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Provides methods and properties for accessing assembly information
    /// </summary>
    public static class CurrentAssembly
    {
        /// <summary>
        /// This is the entry assembly, not this library, so every member describes the host
        /// executable. GetEntryAssembly returns null when called from unmanaged code, and then each
        /// member throws.
        /// </summary>
        private static readonly Assembly assembly = Assembly.GetEntryAssembly();

        /// <summary>
        /// Gets a custom attribute from the running assembly
        /// </summary>
        /// <typeparam name="T">The type of the attribute</typeparam>
        /// <returns>A custom attribute</returns>
        public static T GetCustomAttribute<T>()
            where T : Attribute
        {
            // Inherited attributes are not searched, and if several are applied only the first is
            // used.
            var data = assembly.GetCustomAttributes(typeof(T), false);

            if (data.Any())
            {
                return (T)data[0];
            }

            return default;
        }

        /// <summary>
        /// Gets the value of a property of a custom attribute from the running assembly
        /// </summary>
        /// <typeparam name="T">The type of the attribute</typeparam>
        /// <param name="getProperty">A lambda expression that specifies the property to get</param>
        /// <returns>The value of the property of the attribute</returns>
        public static string GetCustomAttribute<T>(Func<T, string> getProperty)
            where T : Attribute
        {
            T a = GetCustomAttribute<T>();

            if (a != null)
            {
                return getProperty(a);
            }

            // A missing attribute gives null, not an empty string.
            return null;
        }

        /// <summary>
        /// Gets the value of a property of a custom attribute from the running assembly
        /// </summary>
        /// <typeparam name="T">The type of the attribute</typeparam>
        /// <param name="getProperty">A lambda expression that specifies the property to get</param>
        /// <returns>The value of the property of the attribute</returns>
        public static int GetCustomAttribute<T>(Func<T, int> getProperty)
                    where T : Attribute
        {
            T a = GetCustomAttribute<T>();

            if (a != null)
            {
                return getProperty(a);
            }

            // A missing attribute gives 0, which cannot be told apart from a product ID of 0.
            return 0;
        }

        /// <summary>
        /// Gets the major, minor, build and revision numbers of the assembly
        /// </summary>
        public static Version Version
        {
            get
            {
                return assembly.GetName().Version;
            }
        }

        /// <summary>
        /// Gets the major and minor version numbers of the assembly
        /// </summary>
        public static string ShortVersion
        {
            get
            {
                // The informational version is appended with no separator, e.g. 2.1 and "-beta"
                // give "2.1-beta". With no attribute, null formats as empty, giving "2.1".
                return string.Format("{0}.{1}{2}", Version.Major, Version.Minor, InformationalVersion);
            }
        }

        /// <summary>
        /// Gets the major, minor, build version and informational version numbers of the assembly
        /// </summary>
        public static string LongVersion
        {
            get
            {
                return string.Format("{0} Build {1}", ShortVersion, Version.Build);
            }
        }

        /// <summary>
        /// Gets the title information of the assembly from custom attributes applied to the assembly
        /// </summary>
        public static string Title
        {
            get
            {
                return GetCustomAttribute<AssemblyTitleAttribute>(a => a.Title);
            }
        }

        /// <summary>
        /// Gets the description information of the assembly from custom attributes applied to the assembly
        /// </summary>
        public static string Description
        {
            get
            {
                return GetCustomAttribute<AssemblyDescriptionAttribute>(a => a.Description);
            }
        }

        /// <summary>
        /// Gets the product information of the assembly from custom attributes applied to the assembly
        /// </summary>
        public static string Product
        {
            get
            {
                return GetCustomAttribute<AssemblyProductAttribute>(a => a.Product);
            }
        }

        /// <summary>
        /// Gets product and shot version information of the assembly from custom attributes applied to the running assembly
        /// </summary>
        public static string ProductAndShortVersion
        {
            get
            {
                // A missing product attribute yields a leading space, because null concatenates as
                // empty.
                return Product + " " + ShortVersion;
            }
        }

        /// <summary>
        /// Gets product and long version information of the assembly from custom attributes applied to the running assembly
        /// </summary>
        public static string ProductAndLongVersion
        {
            get
            {
                return Product + " " + LongVersion;
            }
        }

        /// <summary>
        /// Gets the copyright information of the assembly from custom attributes applied to the running assembly
        /// </summary>
        public static string Copyright
        {
            get
            {
                return GetCustomAttribute<AssemblyCopyrightAttribute>(a => a.Copyright);
            }
        }

        /// <summary>
        /// Gets the company information of the assembly from custom attributes applied to the running assembly
        /// </summary>
        public static string Company
        {
            get
            {
                return GetCustomAttribute<AssemblyCompanyAttribute>(a => a.Company);
            }
        }

        /// <summary>
        /// Gets the informational version information of the assembly from custom attributes applied to the running assembly
        /// </summary>
        public static string InformationalVersion
        {
            get
            {
                return GetCustomAttribute<AssemblyInformationalVersionAttribute>(a => a.InformationalVersion);
            }
        }

        /// <summary>
        /// Gets a product ID from custom attributes applied to the running assembly
        /// </summary>
        public static int ProductId
        {
            get
            {
                // Returns 0 when the attribute is absent.
                return GetCustomAttribute<AssemblyProductIdAttribute>(a => a.ProductId);
            }
        }

        /// <summary>
        /// Gets the location of the running assembly
        /// </summary>
        public static string Location
        {
            get
            {
                // Location is empty when the assembly was loaded from a byte array.
                return assembly.Location;
            }
        }

        /// <summary>
        /// Gets the location of the application data
        /// </summary>
        public static string ApplicationDataFolder
        {
            get
            {
                // Company and Product become nested folders under the machine-wide common data
                // folder, e.g. "X" and "Y" give ...\X\Y. A missing attribute leaves its segment
                // empty.
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Company + @"\" + Product);
            }
        }
    }
}
