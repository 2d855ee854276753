// Stand-in for the maker's MPP file library (Velvario.MPPPCL): SaveMPP writes a plain text form (JSON), not the MPP format. Its sorted lists.
namespace Velvario.MPPPCL.Support.Collections
{
    public class SortedList : System.Collections.SortedList
    {
    }

    public class SortedList<TKey, TValue> : System.Collections.Generic.SortedList<TKey, TValue>
    {
    }
}
