/*
 * Appends optional path segments and query parameters to a Flurl Url and returns that same
 * instance.
 */
using System.Collections.Generic;
using System.Linq;
using Flurl;

namespace Galsazo.Common.Mobile.Extensions
{
    public static class UrlExtensions
    {
        public static Url AppendPathAndQuery(this Url url,
            IEnumerable<string> pathSegments = null,
            Dictionary<string, string> queryParams = null)
        {
            // The return values here are not kept, so the result relies on these calls changing
            // url itself.
            if (pathSegments != null && pathSegments.Any())
                url.AppendPathSegments(pathSegments);

            if (queryParams != null && queryParams.Any())
            {
                // Entries with a null value are dropped: {page: "2", q: null} adds only page=2. An
                // empty string is still set.
                foreach (var param in queryParams)
                {
                    if (param.Value != null)
                        url.SetQueryParam(param.Key, param.Value);
                }
            }

            return url;
        }
    }
}
