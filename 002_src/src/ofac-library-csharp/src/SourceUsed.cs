/*
 * One entry of OfacResponse.sourcesUsed: a source name with its publish date held as a string.
 */
namespace OFACLibrary
{
    public class SourceUsed
    {
        public string source;
        public string publishDate;
    }
}
