/*
 * Generic asynchronous contract to read, add, save and delete items by int id, singly or in
 * batches. What the int results count is left to implementations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Bundesliga.Interfaces.Domain;

namespace Bundesliga.Interfaces.Repositories
{
    public interface IRepository<T>
    {
        Task<IEnumerable<T>> GetAll();
        Task<T> Get(int id);
        Task<int> Add(T item);
        Task<int> AddRange(IEnumerable<T> items);
        Task<int> Save(T item);
        Task<int> SaveRange(IEnumerable<T> items);
        Task<int> Delete(int id);
    }
}
