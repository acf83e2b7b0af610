// Stand-in for Xamarin.Forms.Platform.Android's Deserializer: Application.Properties kept in a file of the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Reads and writes the application's properties, which Xamarin.Forms saves when the app goes
    /// to sleep and reads back on the next start.
    /// </summary>
    internal class Deserializer : IDeserializer
    {
        const string PropertyStoreFile = "PropertyStore.forms";

        static string FilePath => Path.Combine(global::Android.Content.Context.DataDirectory, PropertyStoreFile);

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = null;
            if (File.Exists(FilePath))
            {
                try
                {
                    using (var stream = File.OpenRead(FilePath))
                        properties = (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
                }
                catch (Exception e) when (e is SerializationException || e is IOException)
                {
                    Console.WriteLine("Could not read the application's properties: " + e.Message);
                }
            }
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            properties = new Dictionary<string, object>(properties);
            using (var stream = File.Create(FilePath))
                new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, properties);
            return Task.FromResult(true);
        }
    }
}
