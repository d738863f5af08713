/*
 * Sets the BigQuery target defaults: system type names, the Project, Dataset and Table labels, no
 * key field, no preselected columns, and characters not allowed in target field names.
 */
namespace ZALBEFEN.DataSync.Targets.BigData.GCBigQueryTable
{
	public class GCBigQueryTableOptions : BaseBigDataTargetOptions, IBigDataTargetOptions
	{
		public GCBigQueryTableOptions()
		{
			SystemType = "gcbigquery";
            SystemTypeDisplay = "Google BigQuery";

            DisplayProjectName = "Project";
            DisplayContainerName = "Dataset";
            DisplayTableName = "Table";

			UsesKeyField = false;

			SelectedColumns  = "";

			InvalidTargetFieldChars = new[]{'.','|','-','@','!','$','%','^','&','*','=','+' };
		}
	} //ex
}
