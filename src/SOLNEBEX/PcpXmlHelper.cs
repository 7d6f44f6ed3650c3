using System;
using System.Xml;
using System.IO;

namespace SOLNEBEX
{
    /// <summary>
    /// Helper class to Handle Pcp XML specific contents.
    /// </summary>
    class PcpXmlHelper
    {
        /// <summary>
        /// Loads Pcp XML file to XmlDocument object.
        /// </summary>
        /// <param name="filePath">Physical Path of the Pcp file.</param>
        /// <param name="xmlFile">XmlDocument object to store the loaded xml content.</param>
        /// <returns>bool - true if loaded else false</returns>
        public static bool LoadXml(string filePath, out XmlDocument xmlFile)
        {
            xmlFile = null;
            try
            {
                xmlFile = new XmlDocument();
                // Clearing the resolver keeps the load from fetching external DTDs or entities
                // named in the file.
                xmlFile.XmlResolver = null;
                xmlFile.Load(filePath);
                return true;
            }
            catch (Exception)
            {
                // Any load failure, whether missing file, access error or malformed XML, is folded
                // into false; the caller reports it as exit code 1.
                return false;
            }
        }

        /// <summary>
        /// Updates the Pcp XmlDocument contents to allow the pcpinvocation from remote managers.
        /// </summary>
        /// <param name="xmlFile">The XmlDocument Object containing the contents of the Pcp file.</param>
        /// <returns>The updated XmlDocument.</returns>
        public static XmlDocument UpdateXml(XmlDocument xmlFile, string filePath)
        {
            XmlAttribute attribute = xmlFile.CreateAttribute("TaskType");
            attribute.Value = "JobQueue";
            XmlAttribute jobNameAttribute = xmlFile.CreateAttribute("JobName");
            jobNameAttribute.Value = GetFileName(filePath); //set the JobName to PCP file name (Required for favourite jobs periodic execution)
            // Throws when no cnpsXML element exists, since index 0 of an empty node list gives
            // null and the Append call fails; the caller maps that to exit code 2.
            XmlNode node = xmlFile.SelectNodes("cnpsXML")[0];
            // Appending an attribute whose name already exists replaces the old one, so TaskType
            // always ends as JobQueue.
            node.Attributes.Append(attribute); //Always overwrites the task type to JobQueue.
            // An existing non-empty JobName is kept; only a missing or empty one gets the file
            // name.
            if (node.Attributes["JobName"] == null || String.IsNullOrEmpty(node.Attributes["JobName"].Value))
                node.Attributes.Append(jobNameAttribute);
            return xmlFile;
        }

        /// <summary>
        /// Extracts fileName from the physical path.
        /// </summary>
        /// <param name="filePath">Path of the file.</param>
        /// <returns>Name of the file.</returns>
        static string GetFileName(string filePath)
        {
            return Path.GetFileName(filePath);
        }

    }
}
