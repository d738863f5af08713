/*
 * When a request definition is selected, its settings are copied into the editing controls: the
 * URI gains a placeholder for each query parameter it lacks, the verb, paging strategy and
 * transformation are taken over, the root path list is refilled, and the headers are stored as
 * JSON before the UI is reset.
 */
using ZALBEFEN.APISpec;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace TelroVan.UI.Controls.Components
{
	public partial class ucMarketPlace : UserControl
	{
		private void comboBoxGetRequest_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				try
				{
					// With no selection (-1) the method returns without calling ResetUI.
					if (comboBoxGetRequest.SelectedIndex < 0) return;

					LastResultPayload = "";

					comboBoxRootPath.Items.Clear();

					HTTPSourceDisplay serviceDef = (HTTPSourceDisplay)comboBoxGetRequest.SelectedItem;

					string strUri = serviceDef.Settings.serviceSettings.uri;
					//Add query parameters
					if (serviceDef.HTTPParameters != null)
					{
						foreach (var p in serviceDef.HTTPParameters)
						{
							if (p.inQuery == true)
							{
								if (!strUri.Contains("?" + p.name.Replace("{", "").Replace("}", "") + "=") &&
									!strUri.Contains("&" + p.name.Replace("{", "").Replace("}", "") + "="))
								{
									strUri += strUri.Contains("?") ? "&" : "?";
									strUri += p.name + "={" + p.name + "}";
								}
							}
						}
					}

					textBoxHttpURI.Text = strUri;
					comboBoxUpsertVerb.Text = serviceDef.Settings.serviceSettings.verb;

					PagingStrategy = serviceDef.Settings.serviceSettings.pagingStrategy;

					Transformation = serviceDef.Settings.serviceSettings.transformation;

					//Set Root Path
					if (Transformation != null && Transformation.usesTransformation != null && (bool)Transformation.usesTransformation)
					{
						string paths = serviceDef.Settings.serviceSettings.transformation.rootPath;
						if (paths.Length > 0)
						{
							string[] strPath = paths.Split(',');
							comboBoxRootPath.Items.AddRange(strPath);
						}

						// "$" is always offered: an empty rootPath splits to a single empty entry,
						// so "$" is appended.
						if (!paths.Split(',').Contains("$"))
							comboBoxRootPath.Items.Add("$");

						if (comboBoxRootPath.Items.Count > 0)
							comboBoxRootPath.SelectedIndex = 0;
					}
					else
					{
						// Without a transformation only "$" is listed and nothing is selected.
						comboBoxRootPath.Items.Add("$");
					}


					if (serviceDef.Settings.serviceSettings.httpHeaders != null)
					{
						string strHeaders = "";

						List<KeyValuePair<string, string>> dataHeaders = new List<KeyValuePair<string, string>>();

						foreach (var v in serviceDef.Settings.serviceSettings.httpHeaders)
						{
							string k = v.key?.ToString();
							string val = v.value?.ToString();

							// Pairs with a null key or value are dropped; Newtonsoft writes each
							// pair as an object with Key and Value.
							if (k != null && val != null)
								dataHeaders.Add(new KeyValuePair<string, string>(k, val));
						}

						strHeaders = JsonConvert.SerializeObject(dataHeaders);
						HttpHeaders = strHeaders;
					}
				}
				catch
				{

				}

				// The inner catch swallows setup errors so ResetUI still runs.
				ResetUI(false);
			}
			catch
			{

			}
		}
	}
}
