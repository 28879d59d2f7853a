/*
 * Static helpers for reading text resources embedded in the executing assembly, creating a
 * directory chain from a path, and converting values with Convert.ChangeType.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Groundwork.Core
{
    public static class StaticUtility
    {
        public static string GetEmbeddedData(string filename, string directory)
        {
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentNullException("filename");
            }

            if (string.IsNullOrEmpty(directory))
            {
                throw new ArgumentNullException("directory");
            }

            //Manifest associated with the assembly.
            //provides information about resources, culture, classes, references and methods associated with the assembly.
            var result = string.Empty;
            const char assemblySplitter = ',';
            var assembly = Assembly.GetExecutingAssembly();
            // FullName has the form "Name, Version=..., Culture=..., PublicKeyToken=...", so the
            // text before the first comma is the simple name.
            var assemblyName = assembly.GetName().FullName.Split(assemblySplitter)[0];
            // For assembly Groundwork.Core, directory Scripts and file init.sql this gives
            // Groundwork.Core.Scripts.init.sql; with no matching resource the empty string is
            // returned.
            var resourceCompleteName = assemblyName + "." + directory + "." + filename;
            var manifestResources = assembly.GetManifestResourceNames();

            if (!string.IsNullOrWhiteSpace(filename) && manifestResources.Contains(resourceCompleteName))
            {
                //returns stream which allows access to a file stored as a resource within the assembly manifest.
                using (var stream = assembly.GetManifestResourceStream(resourceCompleteName))
                using (var sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();
                }
            }

            return result;

        }

        public static string BuildPath(string path)
        {
            const char driveSeparator = ':';
            char directorySeparator = Path.DirectorySeparatorChar;

            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            // IndexOf returns -1 when there is no colon, so drive becomes empty and the whole path
            // is processed as given.
            var drive = path.Substring(0, path.IndexOf(driveSeparator) + 1);
            var currentPath = drive;

            path = path.Substring(drive.Length);

            if (!Directory.Exists(path))
            {
                var directories = path.Split(directorySeparator);
                // For C:\data\logs the parts are an empty string, data and logs, so each level is
                // created in turn: C:\, C:\data\, C:\data\logs\.
                Array.ForEach(directories, p =>
                {
                    currentPath = currentPath + p + directorySeparator;
                    Directory.CreateDirectory(currentPath);
                });
            }

            return (drive + (path.EndsWith(directorySeparator.ToString()) ? path : path + directorySeparator));
        }

        public static T ConvertTo<T>(object value) where T : IConvertible
        {
            // Null gives default(T), such as 0 for int; other values go through ChangeType, which
            // throws when no conversion exists.
            return value != null ? (T)Convert.ChangeType(value, typeof(T)) : default(T);
        }
    }
}
