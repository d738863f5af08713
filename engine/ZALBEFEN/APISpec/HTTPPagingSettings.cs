/*
 * Turns the string paging settings into a dynamic object carrying a strategy index and token
 * fields, or null for an unknown strategy.
 */
namespace ZALBEFEN.APISpec
{
	public class HTTPPagingSettings
	{
		public HTTPPagingSettings() { }

		public string[] operationsList { get; set; }
		public string pagingTestProperty { get; set; }
		public string pagingStrategy { get; set; }
		public string pagingValue { get; set; }
		public string pagingParam { get; set; }

		public object ToDynamic()
		{
			dynamic paging = null;
			int idx = 0;
			string token = null;
			string tokenValuePath = null;

			// Matching is case-sensitive; a null or unlisted strategy keeps idx at 0.
			switch (pagingStrategy)
			{
				case "offset":
					idx = 1;
					token = pagingValue;
					break;
				case "paging":
					idx = 2;
					token = pagingValue;
					break;
				case "link":
					idx = 3;
					token = pagingValue;
					break;
				case "bookmark":
				// Both share index 4: pagingParam becomes the token parameter and pagingValue its
				// value path.
				case "token":
					idx = 4;
					token = pagingParam;
					tokenValuePath = pagingValue;
					break;
			}

			if (idx > 0)
			{
				paging = new System.Dynamic.ExpandoObject();
				paging.index = idx;
				paging.tokenParam = token;
				paging.tokenValuePath = tokenValuePath;
			}
			return paging;
		}
	}
}
