using FirebirdSql.Data.FirebirdClient;
using System;

namespace VelveDor.Models
{
    /// <summary>
    /// Each record holds IDs and passwords for three remote-desktop tools, and all of them travel
    /// as text inside the Store JSON.
    /// </summary>
    [Serializable]
    public class Remote
    {

        public int ID { get; set; }
        /// <summary>
        /// Remote PC Name
        /// </summary>
        public string Name { get; set; }
        public string AmmyyID { get; set; }
        public string AnydeskID { get; set; }
        public string TeamviewerID { get; set; }
        /// <summary>
        /// Is the remote in active use
        /// </summary>
        public bool IsActive { get; set; }
        public string AmmyyPassword { get; set; }
        public string AnydeskPassword { get; set; }
        public string TeamviewerPassword { get; set; }

        /// <summary>
        /// Linked StoreID.
        /// </summary>
        public int StoreID { get; set; }

        /// <summary>
        /// Remote device name and ID's for each stored remote software.
        /// </summary>
        public override string ToString()
        {
            // This gives one line per field, e.g. "PC1\nAmmyy: 1\nAnydesk: 2\nTeamviewer: 3", and
            // a null ID prints as nothing after its label.
            return $"{Name}\nAmmyy: {AmmyyID}\nAnydesk: {AnydeskID}\nTeamviewer: {TeamviewerID}";
        }

    }


}
