using System;

namespace ZALBEFEN.Utilities.URI
{
    /// <summary>
    /// Query string helpers for request URIs. Values are written as given (callers encode them).
    /// </summary>
    public static class UriExtensions
    {
        /// <summary>
        /// Sets name=value in the query of the URI: replaces the value of an existing parameter of
        /// that name, or appends the parameter. A fragment stays at the end.
        /// </summary>
        public static string ReplaceOrAddQueryParam(this string uri, string name, string value)
        {
            if (uri == null || string.IsNullOrEmpty(name)) return uri;
            string fragment = "";
            int hash = uri.IndexOf('#');
            if (hash >= 0) { fragment = uri.Substring(hash); uri = uri.Substring(0, hash); }

            int q = uri.IndexOf('?');
            if (q < 0) return uri + "?" + name + "=" + value + fragment;

            string path = uri.Substring(0, q);
            string[] pairs = uri.Substring(q + 1).Split('&');
            bool found = false;
            for (int i = 0; i < pairs.Length; i++)
            {
                int eq = pairs[i].IndexOf('=');
                string key = eq < 0 ? pairs[i] : pairs[i].Substring(0, eq);
                if (string.Equals(key, name, StringComparison.Ordinal) || string.Equals(Uri.UnescapeDataString(key), name, StringComparison.Ordinal))
                {
                    pairs[i] = key + "=" + value;
                    found = true;
                }
            }
            string query = string.Join("&", pairs);
            if (!found) query = (query.Length == 0 ? "" : query + "&") + name + "=" + value;
            return path + "?" + query + fragment;
        }
    }
}
