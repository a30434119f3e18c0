using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace VelveDor.Models
{
    [Serializable]
    public class Store
    {
        public int ID { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// The lists start empty, so JSON missing these keys still leaves usable empty lists.
        /// </summary>
        public List<Remote> Remotes { get; set; } = new List<Remote>();
        public List<Note> Notes { get; set; } = new List<Note>();
        public string Tags { get; set; }

        /// <summary>
        /// The text form is the name alone.
        /// </summary>
        public override string ToString() => Name;

        /// <summary>
        /// Serialize this STORE object into a JSON string.
        /// </summary>
        /// <returns>JSON string of object data.</returns>
        public string Serialize() => JsonConvert.SerializeObject(this);

        /// <summary>
        /// Deserialize a JSON string into the specified type.
        /// </summary>
        /// <param name="JsonString">String of JSON</param>
        /// <returns>Newtonsoft Deserializable JSON conversion</returns>
        public static Store Deserialize(string JsonString) => JsonConvert.DeserializeObject<Store>(JsonString);
    }
}
