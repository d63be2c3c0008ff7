using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace ElroLio
{
    /// <summary>
    /// One product's install registry file: its product id and the installation folders with their
    /// version, stored as &lt;DataRoot&gt;&lt;Entry Path="..." Version="4.1"/&gt;&lt;/DataRoot&gt;.
    /// </summary>
    public class InstallRegistryEntry
    {
        public long ProductId { get; set; }

        public long ProductCode { get; set; }

        /// <summary>
        /// XmlSerializer cannot handle a Dictionary, so this property is skipped and the data is
        /// written through DataRootEntries.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> DataRoot { get; } = new Dictionary<string, string>();

        [XmlArray("DataRoot")]
        [XmlArrayItem("Entry")]
        public DataRootEntry[] DataRootEntries
        {
            get { return DataRoot.Select(x => new DataRootEntry { Path = x.Key, Version = x.Value }).ToArray(); }
            set
            {
                DataRoot.Clear();
                // A later entry with the same Path overwrites an earlier one.
                foreach (var entry in value)
                {
                    DataRoot[entry.Path] = entry.Version;
                }
            }
        }

        public class DataRootEntry
        {
            [XmlAttribute]
            public string Path { get; set; }

            [XmlAttribute]
            public string Version { get; set; }
        }
    }
}
