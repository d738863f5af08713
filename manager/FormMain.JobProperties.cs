/*
 * Shows a job definition as label/value rows in the properties grid by reflecting over its public
 * properties. Each property name is lowercased and checked against a chain of rules: some names
 * are skipped, options and JSON data objects are unpacked into derived rows, cron and path values
 * are translated, and the rest are copied under friendlier labels. The collected dictionary
 * becomes the data source of bindingSource, which is then rebound to dgvProperties. An exception
 * that escapes the inner handlers aborts the update and is only written to debug output.
 */
using ZALBEFEN.DataSync;
using SyncFile = ZALBEFEN.DataSync.SyncFile;
using Microsoft.CSharp.RuntimeBinder;
using Microsoft.Win32;
using Newtonsoft.Json;
using Quartz;
using Quartz.Impl;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Web.Security;
using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;
using System.Management;
using System.Runtime.CompilerServices;

namespace TelroVan
{
    public partial class FormMain : Form
    {

        /// <summary>
        /// The def argument is read through reflection and dynamic member access, so any object is
        /// accepted, but the reader and writer branches only apply to JobReaderDefinition and
        /// JobWriterDefinition.
        /// </summary>
        private void UpdateJobProperties(object def)
        {
            try
            {
                dgvProperties.AutoGenerateColumns = true;
                // Clearing the columns lets auto-generation rebuild them from the new source
                // instead of keeping the previous job's layout.
                dgvProperties.Columns.Clear();

                // Keys are display labels. Dictionary.Add throws on a repeated key, and outside
                // the fallback branch that exception reaches the outer catch and abandons the
                // whole refresh. For example, two properties containing "options" that both carry
                // a BatchCount would both try to add "Batch Count".
                var kv = new Dictionary<string, object>();
                // Rows follow the order in which GetProperties returns the runtime type's
                // properties.
                foreach(dynamic n in ((dynamic)def).GetType().GetProperties())
                {

                    // These names are matched exactly after lowercasing and never produce a row.
                    if((n.Name as string).ToLower() == "active" ||
                        (n.Name as string).ToLower() == "status" ||
                         (n.Name as string).ToLower() == "lastruntime" ||
                           (n.Name as string).ToLower() == "lastexecutionid" ||
                            (n.Name as string).ToLower() == "upsertscript" ||
                        (n.Name as string).ToLower() == "deletescript" ||
                         (n.Name as string).ToLower() == "lastschemahash")
                    {
                        continue;
                    }

                    // This is a substring test, so any name containing "options" lands here before
                    // the later rules are tried. A null options object yields the row "Auto
                    // Recreate" = "No".
                    if ((n.Name as string).ToLower().Contains("options"))
                    {
                        if (n.GetValue(def) != null)
                        {
                            var order = n.GetValue(def);
                            // Members are resolved at run time. If the options type has no
                            // BatchCount, the binder exception goes to the outer catch.
                            if(((dynamic)order).BatchCount !=null)
                            {
                                kv.Add("Batch Count", (int)((dynamic)order).BatchCount);
                            }

                            // Only writer definitions get a timeout row from the options object. A
                            // null timeout is shown as the string "0".
                            if (def is JobWriterDefinition)
                            {
                                if (((dynamic)order).ExecTimeout != null)
                                {
                                    kv.Add("Execution Timeout", (int)((dynamic)order).ExecTimeout);
                                }
                                else
                                {
                                    kv.Add("Execution Timeout", "0");
                                }
                            }
                        }
                        else
                        {
                            kv.Add("Auto Recreate", "No");
                        }
                        continue;
                    }

                    if ((n.Name as string).ToLower().Contains("jsondata"))
                    {
                        var order = n.GetValue(def);
                        // An empty JSON data string is treated like null, so it produces no rows
                        // at all, not even Job Type.
                        if (order is string && order == "")
                        {
                            order = null;
                        }

                        if (order != null)
                        {
                            if (def is JobReaderDefinition)
                            {
                                bool isMessaging = false;
                                int deleteMode = 0;

                                try
                                {
                                    // The runtime type of JsonData is checked for a
                                    // MessagingOptions member. Any failure here leaves isMessaging
                                    // false.
                                    if(((Type)((dynamic)def).JsonData.GetType()).GetMember("MessagingOptions").Length > 0)
                                    {
                                        //Skip messaging endpoint options
                                        isMessaging = true;
                                    }
                                }
                                catch
                                {

                                }

                                // Messaging endpoints always show a timeout of "0" and get no
                                // deleted-record rows.
                                if (!isMessaging && order.ExecutionTimeout != null)
                                {
                                    kv.Add("Execution Timeout", (int)order.ExecutionTimeout);
                                }
                                else
                                {
                                    kv.Add("Execution Timeout", "0");
                                }

                                if (!isMessaging && order.DeletedRecordsMethod != null)
                                {
                                    // The method is parsed from its ToString text, so both numeric
                                    // and string values work. Non-numeric text adds no row.
                                    if (int.TryParse(order.DeletedRecordsMethod.ToString(), out deleteMode))
                                    {
                                        switch (deleteMode)
                                        {
                                            case 1:
                                            case 2:

                                                if (order.DeletedRecordsSQL != null)
                                                {
                                                    // The custom SQL is stored as Base64 of UTF-8 bytes.
                                                    // Invalid Base64 throws a FormatException into the
                                                    // outer catch.
                                                    string text = Encoding.UTF8.GetString(Convert.FromBase64String(order.DeletedRecordsSQL.ToString()));

                                                    kv.Add("Deleted Records SQL", text);
                                                }

                                                // Mode 1 is shown as "All Records (custom)" and mode
                                                // 2 as "Change Data Capture (custom)". Only mode 2
                                                // adds the token field row.
                                                kv.Add("Deleted Records Mode", deleteMode == 1 ? "All Records (custom)" : "Change Data Capture (custom)");

                                                if (deleteMode == 2)
                                                {
                                                    kv.Add("Deleted Token Field", order.CDCTokenDeletedField);
                                                }
                                                break;
                                            // Any other integer, for example 0, is shown as "Use
                                            // default".
                                            default:
                                                kv.Add("Deleted Records Mode", "Use default");
                                                break;

                                        }
                                    }
                                }
                            }

                            // A non-null DirectWriter marks the job as Direct, whatever the
                            // definition type. If the JSON object lacks that member, the binder
                            // exception is swallowed and no Job Type row is added.
                            try
                            {
                                if (order != null && order.DirectWriter != null)
                                {
                                    kv.Add("Job Type", "Direct");
                                }
                                else
                                {
                                    if (def is JobReaderDefinition) kv.Add("Job Type", "Reader");
                                    else if (def is JobWriterDefinition) kv.Add("Job Type", "Writer");
                                }
                            }
                            catch
                            {

                            }


                        }
                    }
                    else
                    {
                        if ((n.Name as string).ToLower().Contains("cronschedule"))
                        {
                            var crone = ((string)n.GetValue(def));
                            // With an empty string the schedule is shown as "Manual". For null,
                            // crone?.Length is null and does not equal 0, so a null value is added
                            // under the raw property name.
                            if(crone?.Length==0)
                            {
                                kv.Add(n.Name, "Manual");
                            }
                            else
                            kv.Add(n.Name, crone);

                        }
                        else
                        {
                            if ((n.Name as string).ToLower().Contains("sqlread"))
                            {
                                // The read SQL is shown as stored, under the raw property name.
                                var val = ((string)n.GetValue(def));
                                var s = val;
                                kv.Add(n.Name, s);

                            }
                            else
                           if ((n.Name as string).ToLower().Contains("connectionstring"))
                            {
                             // Connection strings are never displayed.
                             continue;
                            }
                            else
                            if ((n.Name as string).ToLower().Contains("data pipeline"))
                            {
                                continue;
                            }
                            else
                            if ((n.Name as string).ToLower().Contains("path"))
                            {
                                // SyncFilePathInfo classifies the raw path. A drive path is shown
                                // as its connection string under "Drive".
                                var val = (string)n.GetValue(def);
                                SyncFile.SyncFilePathInfo pathTypeinfo = new SyncFile.SyncFilePathInfo(val);
                                switch (pathTypeinfo.SyncFilePathType)
                                {   
                                    case SyncFile.SyncFilePathType.Drive:
                                    kv.Add("Drive", pathTypeinfo.DriveConnectionString);
                                        break;
                                    // default(...) is the enum's zero value, which is shown under
                                    // "Path". Any other path type adds no row.
                                    case default(SyncFile.SyncFilePathType):
                                        kv.Add("Path", val);
                                        break;
                                }
                            }
                            else
                            {
                                // Unlike the other branches, this one has its own catch. A failing
                                // getter or a duplicate label drops just this row and the loop
                                // continues.
                                try
                                {
                                    object s = n.GetValue(def);
                                    string prop = n.Name;
                                    if (prop.ToLower() == "lasttspointer") prop = "Last Read Pointer";
                                    else if (prop.ToLower() == "lasttsdelpointer") prop = "Last Deleted Pointer";
                                    else if (prop.ToLower() == "upsertcolumns") prop = "Key Columns";
                                    else if (prop.ToLower() == "timestampcol") prop = "Date/Time Column";
                                    else if (prop.ToLower() == "cronschedule") prop = "Cron Schedule";
                                    else if (prop.ToLower() == "createdon") prop = "Created On";
                                    else if (prop.ToLower() == "pipelinedef") prop = "Data Pipeline";


                                    kv.Add(prop, s);
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                }
                // The finished dictionary is bound only after every property has been handled, so
                // an aborted loop leaves the grid bound to the previous job's rows.
                bindingSource.DataSource = kv;
                // Mono's grid rebinds only when its own DataSource is set anew.
                dgvProperties.DataSource = null;
                dgvProperties.DataSource = bindingSource;
                // The first column stays fixed while scrolling horizontally, and the second
                // stretches to fill the grid. If fewer than two columns were generated, the
                // indexer throws into the catch below.
                dgvProperties.Columns[0].Frozen = true;
                dgvProperties.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
            catch (Exception ex)
            {
                // Only the message is logged. The grid is left in whatever state it reached before
                // the failure.
                Debug.WriteLine(ex.Message);
            }

        }


    }
}
