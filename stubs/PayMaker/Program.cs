// Stand-in for a PayMaker installation: creates its encrypted user database with mandators and
// registers the installation where ElroLio looks for it.
using System;
using System.Data.SQLite;
using System.IO;
using System.Xml.Serialization;
using ElroLio;

namespace PayMakerStandIn
{
    public static class Program
    {
        /// <summary>
        /// PayMakerStandIn.exe &lt;installation folder&gt; &lt;product id&gt; &lt;mandator name&gt;...
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: PayMakerStandIn.exe <installation folder> <product id> <mandator name>...");
                return 1;
            }

            string folder = Path.GetFullPath(args[0]);
            string[] mandators = new string[args.Length - 2];
            Array.Copy(args, 2, mandators, 0, mandators.Length);

            Console.WriteLine("Database: {0}", CreateDatabase(folder, mandators));
            Console.WriteLine("Registry: {0}", Register(folder, long.Parse(args[1])));
            return 0;
        }

        /// <summary>
        /// Creates (anew) folder/Mandant/PmUserData.sqlite with PayMakerConnector's own connection
        /// settings, its tables and the given mandators; returns its path.
        /// </summary>
        public static string CreateDatabase(string folder, params string[] mandators)
        {
            string filePath = Path.Combine(folder, "Mandant", "PmUserData.sqlite");
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.Delete(filePath);

            SQLiteConnectionStringBuilder builder;
            using (var pmConn = new PayMakerConnector(filePath, null, null))
            {
                builder = new SQLiteConnectionStringBuilder(pmConn.ConnectionString);
            }

            builder.FailIfMissing = false;

            string schema;
            using (var reader = new StreamReader(typeof(Program).Assembly.GetManifestResourceStream("PmUserData.sql")))
            {
                schema = reader.ReadToEnd();
            }

            using (var cnn = new SQLiteConnection(builder.ConnectionString))
            {
                cnn.Open();
                new SQLiteCommand(schema, cnn).ExecuteNonQuery();

                foreach (string name in mandators)
                {
                    var cmd = new SQLiteCommand("INSERT INTO Mandator (Name, Description) VALUES (?,?)", cnn);
                    cmd.Parameters.AddWithValue(null, name);
                    cmd.Parameters.AddWithValue(null, name);
                    cmd.ExecuteNonQuery();
                }
            }

            return filePath;
        }

        /// <summary>
        /// Writes the install registry file of the product with the folder as its version 4.1 data
        /// root; returns its path.
        /// </summary>
        public static string Register(string folder, long productId)
        {
            string registryPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "MELBETRA", "Paymentstudio", "DataPathRegistry");
            Directory.CreateDirectory(registryPath);

            var entry = new InstallRegistryEntry { ProductId = productId, ProductCode = productId };
            entry.DataRoot.Add(folder, "4.1");

            string filePath = Path.Combine(registryPath, productId + ".xml");
            using (var stream = File.Create(filePath))
            {
                new XmlSerializer(typeof(InstallRegistryEntry)).Serialize(stream, entry);
            }

            return filePath;
        }
    }
}
