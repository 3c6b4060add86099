/*
 * Request and response shapes for the screening call. OFACSendData serializes a whole OfacRequest,
 * apiKey included, into the JSON body it posts.
 */
using System.Collections.Generic;

namespace OFACLibrary
{
    /// <summary>
    /// OFAC Request Model
    /// </summary>
    public class OfacRequest
    {
        public string apiKey;

        public bool includeAlias;
        public bool informalName;
        public int minScore;
        public string format;

        public List<string> type;
        public List<string> source;
        public List<Case> cases;
    }

    /// <summary>
    /// OFAC Regular Response Model
    /// </summary>
    public class OfacResponse
    {
        public bool error;
        public List<SourceUsed> sourcesUsed;
        /// <summary>
        /// Each string key maps to its own list of matches.
        /// </summary>
        public Dictionary<string, List<Match>> matches;
    }
}
