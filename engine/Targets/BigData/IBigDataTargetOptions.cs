using System;
using System.Collections.Generic;

namespace ZALBEFEN.DataSync.Targets.BigData
{
	/// <summary>
	/// Interface for Big Data Target Options (Snowflake, BigQuery,others)
	/// </summary>
	public interface IBigDataTargetOptions 
	{
		/// <summary>
		/// Gets the type of the system.
		/// </summary>
		/// <value>
		/// The type of the system.
		/// </value>
		string SystemType { get; }
		/// <summary>
		/// Gets the type of the system display.
		/// </summary>
		/// <value>
		/// The type of the system display.
		/// </value>
		string SystemTypeDisplay { get; }
		/// <summary>
		/// Gets the invalid target field chars.
		/// </summary>
		/// <value>
		/// The invalid target field chars.
		/// </value>
		char[] InvalidTargetFieldChars { get; }
		/// <summary>
		/// Gets or sets the project in form [project].[dataset].[table].
		/// </summary>
		/// <value>
		/// The project.
		/// </value>
		string Project { get; set; }
		/// <summary>
		/// Gets or sets the container.
		/// </summary>
		/// <value>
		/// The container.
		/// </value>
		string Container { get; set; }
		/// <summary>
		/// Gets or sets the table.
		/// </summary>
		/// <value>
		/// The table.
		/// </value>
		string Table { get; set; }
		/// <summary>
		/// Gets the name of the display project.
		/// </summary>
		/// <value>
		/// The name of the display project.
		/// </value>
		string DisplayProjectName { get; }
		/// <summary>
		/// Gets the name of the display container.
		/// </summary>
		/// <value>
		/// The name of the display container.
		/// </value>
		string DisplayContainerName { get; }

		/// <summary>
		/// Gets the name of the display table.
		/// </summary>
		/// <value>
		/// The name of the display table.
		/// </value>
		string DisplayTableName { get; }

		/// <summary>
		/// Gets or sets the selected columns.
		/// </summary>
		/// <value>
		/// The selected columns.
		/// </value>
		string SelectedColumns { get; set; }



        /// <summary>
        /// Gets a value indicating whether the following flags uses key field.
        /// </summary>
        /// <value>
        /// <c>true</c> if [uses key field]; otherwise, <c>false</c>.
        /// </value>
        bool UsesKeyField { get; }

        /// <summary>
        /// Gets column that stores custom order of custom columns for content 
        /// </summary>
        /// <value>
        /// The source column identifier field.
        /// </value>
        string SourceColumnIdField { get; }

        /// <summary>
        /// Gets or sets custom order of custom columns for content 
        /// </summary>
        /// <value>
        /// The column identifier field option.
        /// </value>
        int ColumnIdFieldOption { get; set; }

        /// <summary>
        /// Gets or sets the key field.
        /// </summary>
        /// <value>
        /// The key field.
        /// </value>
        string KeyFieldName { get; set; }

        /// <summary>
        /// Gets the required key field.
        /// </summary>
        /// <value>
        /// The required key field.
        /// </value>
        string RequiredKeyField { get; set; }

        /// <summary>
        /// Gets the display key field.
        /// </summary>
        /// <value>
        /// The display key field.
        /// </value>
        string DisplayKeyField { get; set; }

        /// <summary>
        /// Gets or sets a value whether the key field generated has to be forced as String value
        /// </summary>
        /// <value>
        /// <c>true</c> if [requires key field as string]; otherwise, <c>false</c>.
        /// </value>
        bool RequiresKeyFieldAsString { get; set; }

        /// <summary>
        /// Gets a value indicating whether [create database if needed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [create database if needed]; otherwise, <c>false</c>.
        /// </value>
        bool CreateDatabaseIfNeeded { get; }

        /// <summary>
        /// Gets a value indicating whether [create table if needed].
        /// </summary>
        /// <value>
        /// <c>true</c> if [create table if needed]; otherwise, <c>false</c>.
        /// </value>
        bool CreateTableIfNeeded { get; }

		/// <summary>
		/// Gets or sets the columns mapping.
		/// </summary>
		/// <value>
		/// The columns mapping.
		/// </value>
		Dictionary<string, string> ColumnsMapping { get; set; }

		/// <summary>
		/// Gets or sets the document template.
		/// </summary>
		/// <value>
		/// The document template.
		/// </value>
		string DocumentTemplate { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [uses custom document template].
		/// </summary>
		/// <value>
		/// <c>true</c> if [uses custom document template]; otherwise, <c>false</c>.
		/// </value>
		bool UsesCustomDocumentTemplate { get; set; }
    }
}
