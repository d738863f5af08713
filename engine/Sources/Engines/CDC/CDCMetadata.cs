/*
 * Plain metadata records for change capture: a database with its CDC and change-tracking flags,
 * and a table with its identity, enabled flags and key presence.
 */
using ZALBEFEN.DataSync.Connections;

namespace ZALBEFEN.DataSync.Sources.Engines.CDC
{
    public class CDCDatabase
    {
        public string Name { get; set; }

        public bool CDCEnabled { get; set; }
        public bool ChangeTrackingEnabled { get; set; }



        public override string ToString()
        {
            return this.Name;
        }
    }

    public class CDCTable
    {
        public string ObjectId { get; set; }
        public string ObjectTypeDesc { get; set; }

        public string Name { get; set; }
        public string Schema { get; set; }

        public string DatabaseName { get; set; }

        public bool CDCEnabled { get; set; }
        public bool ChangeTrackingEnabled { get; set; }

        public bool HasUniqueKey { get; set; }
        public bool HasPK { get; set; }

        public override string ToString()
        {
            // For Schema "dbo" and Name "Orders" this yields "[dbo].[Orders]"; a null part
            // interpolates as empty, giving "[]" for that half.
            return $"[{this.Schema}].[{this.Name}]";
        }
    }
}
