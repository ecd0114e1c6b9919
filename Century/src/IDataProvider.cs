/*
 * Declares paged access to data: fetching a range and reporting counts.
 */
namespace Century
{
    public interface IDataProvider
    {
        object GetData(int start, int count);

        int GetCount();

        int HasCount(int count);
    }
}
