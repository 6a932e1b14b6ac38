/*
 * Image stretch and alignment enums, plus a generic asynchronous store contract to add, update,
 * delete or fetch by string id, or list all items with an optional forced refresh.
 */
using System.Threading.Tasks;

namespace evdetro.Services
{
    /// <summary>
    /// AspectFit and AspectFill are aliases with the same values as Uniform and UniformToFill.
    /// </summary>
    public enum BitmapStretch { None, Fill, Uniform, UniformToFill, AspectFit = Uniform, AspectFill = UniformToFill, }
    public enum BitmapAlignment { Start, Center, End, }

    public interface IDataStore<T>
    {
        Task<bool> AddItemAsync(T item);
        Task<bool> UpdateItemAsync(T item);
        Task<bool> DeleteItemAsync(string id);
        Task<T> GetItemAsync(string id);
        Task<System.Collections.Generic.IEnumerable<T>> GetItemsAsync(bool forceRefresh = false);
    }
}
