/*
 * Toggles each embedded resource as a file in the executable's folder: on every run, an existing
 * file for a resource is deleted, and a missing one is written out from the assembly. Main finds
 * the folder and the resource names, and CheckFiles decides for each resource. The folder path
 * sits in a static field that Main must set before the other methods run.
 */
using System;
using System.IO;
using System.Reflection;

namespace CreateDeleteBIOSKey
{
    class Program
    {
        static string targetDirectory = "";
        static void Main(string[] args)
        {
            targetDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            string[] resourceArray = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            CheckFiles(resourceArray);
        }

        private static void CheckFiles(string[] ResourceNames)
        {
            string resourceFileName;
            foreach (string ResourceName in ResourceNames)
            {
                // The file name is the resource name minus its first 20 characters, and Substring
                // throws for shorter names. RetriveResourceFromAssembly makes the same cut, so
                // both must change together.
                resourceFileName = ResourceName.Substring(20);
                if (IsFileExist(resourceFileName))
                    DeleteFiles(resourceFileName);
                else
                    RetriveResourceFromAssembly(ResourceName);
            }

        }
        private static bool IsFileExist(string fileName)
        {
            string[] files = Directory.GetFiles(targetDirectory);
            string[] name;
            string correctName;
            for (int i = 0; i < files.Length; i++)
            {
                // Both the listed name and the wanted name are lowered, so the match ignores case.
                name = files[i].ToLower().Split(new char[] { Path.DirectorySeparatorChar });
                correctName = name[name.Length - 1];
                if (correctName.Equals(fileName.ToLower()))
                    return true;
            }
            return false;
        }

        private static void DeleteFiles(string fileName)
        {
            File.Delete(targetDirectory + Path.DirectorySeparatorChar + fileName);
        }
        private static void ReadResourceNameFromAssembly()
        {
            Assembly a = Assembly.GetExecutingAssembly();
            string[] names = a.GetManifestResourceNames();
            foreach (string s in names)
            {
                Console.WriteLine(s);
            }
        }
        private static void RetriveResourceFromAssembly(string ResourceName)
        {
            string fileName;
            Assembly CurrentAssembly = Assembly.GetExecutingAssembly();
            fileName = ResourceName.Substring(20);
            // OpenOrCreate does not truncate, but this runs only when the file was not found, so
            // the file starts empty.
            FileStream targetFile = new FileStream(targetDirectory + Path.DirectorySeparatorChar + fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);

            Stream AssemblyStream = CurrentAssembly.GetManifestResourceStream(ResourceName);

            if (AssemblyStream != null)
            {
                AssemblyStream.CopyTo(targetFile);
                AssemblyStream.Close();
            }
            targetFile.Close();
        }
    }
}
