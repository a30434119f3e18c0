/*
 * Serializable record of a note's title, text and creation time, linked to a store by StoreID.
 */
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using System;

namespace VelveDor.Models
{
    [Serializable]
    public class Note
    {
        public int ID { get; set; }
        public string Value { get; set; }

        public DateTime Created { get; set; }

        public string Title { get; set; }
        public int StoreID { get; set; }

    }

}
