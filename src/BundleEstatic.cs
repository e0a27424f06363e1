// The cached metadata of an item: the subset of Bundle that JSONParserEstatic reads and writes.
public class BundleEstatic : Bundle
{
}
