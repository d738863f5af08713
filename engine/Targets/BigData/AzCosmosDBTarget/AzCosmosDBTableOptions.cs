/*
 * Sets the CosmosDB defaults for a big-data target: the generic project, container and table
 * labels read as Account, Database and Container. It also sets a partition key path of /id with a
 * required id field kept as a string, and the characters refused in target field names.
 */
using System.Data.Common;


namespace ZALBEFEN.DataSync.Targets.BigData.AzCosmosDBTarget
{
    public class AzCosmosDBTableOptions : BaseBigDataTargetOptions, IBigDataTargetOptions
    {
        public AzCosmosDBTableOptions() 
        {
            this.SystemType = "azcosmosdb";
            this.SystemTypeDisplay = "CosmosDB";
            this.DisplayProjectName = "Account";
            this.DisplayContainerName = "Database";
            this.DisplayTableName = "Container";
            this.KeyFieldName = "/id";
            this.RequiredKeyField = "id";
            this.DisplayKeyField = "Partition Key";
            this.UsesKeyField = true;
            this.SelectedColumns = "";
            this.RequiresKeyFieldAsString = true;
            this.InvalidTargetFieldChars = new char[] { '+', ',', '.', '[', ']', '!', '"', '#', '$', '%', '&', '\'', '(', ')', '*', '/', ':', ';', '<', '>', '?', '@', '\\', '^', '`', '{', '}', '|', '~' };
        }
    }
}
