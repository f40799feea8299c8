// The host's part, not the product: keeps the items in memory, as a host's store would.
using System;
using System.Collections.Generic;
using System.Linq;
using D23API.Crud;
using SinusGenerator.Models;

namespace SinusGenerator.Example
{
    /// <summary>
    /// Keeps items in a list and finds each one by the id that the id_of delegate reads, so every
    /// lookup depends on that delegate.
    /// </summary>
    public class MemoryController<T> : IController<T>
    {
        private readonly List<T>           _items;
        private readonly Func<T, string>   _idOf;
        private readonly Action<T, string> _setId;

        public MemoryController(Func<T, string> id_of, Action<T, string> set_id, params T[] items)
        {
            _idOf  = id_of;
            _setId = set_id;
            // ToList copies the params array, so later changes to the caller's array don't reach
            // the store.
            _items = items.ToList();
        }

        public event EventHandler DataChanged;

        /// <summary>
        /// Returns a new list on each call, so a caller can't add or remove stored items; the items
        /// themselves are shared.
        /// </summary>
        public IEnumerable<T> Read() => _items.ToList();

        /// <summary>
        /// A copy arrives with its source's id; it is given a new one.
        /// </summary>
        public void Create(T item)
        {
            // Only an id that clashes with a stored one is replaced by a new Guid; a fresh id is
            // kept as it is.
            if (_items.Any(x => _idOf(x) == _idOf(item)))
                _setId(item, Guid.NewGuid().ToString());

            _items.Add(item);
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Update(T item)
        {
            // An id that isn't in the list makes FindIndex return -1, and the indexer then throws
            // before DataChanged is raised.
            _items[_items.FindIndex(x => _idOf(x) == _idOf(item))] = item;
            DataChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Delete(string id)
        {
            // Removes every item with this id; DataChanged is still raised when nothing matched.
            _items.RemoveAll(x => _idOf(x) == id);
            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Detectors with a live state: each waits, and its file writing follows the stored config.
    /// </summary>
    public class MemoryDetectors : MemoryController<SinusDetectorConfig>, IStateProvider<SinusDetectorState>
    {
        private readonly Dictionary<string, SinusDetectorState> _states = new Dictionary<string, SinusDetectorState>();

        public MemoryDetectors(params SinusDetectorConfig[] items)
            : base(x => x.Id, (x, id) => x.Id = id, items)
        {
        }

        public event Action<string, SinusDetectorState> StateChanged;

        public SinusDetectorState GetState(string id)
        {
            // A state is made on first request, starting in Wait, and later calls return the same
            // object, so changes made to it persist.
            if (!_states.TryGetValue(id, out var state))
                _states[id] = state = new SinusDetectorState { State = SinusDetectorState.States.Wait };

            return state;
        }

        public override void Update(SinusDetectorConfig item)
        {
            // Base.Update raises DataChanged before the state is compared.
            base.Update(item);

            var state = GetState(item.Id);
            // StateChanged fires only when Writing flips, for example from false to true; edits to
            // other fields leave the state alone.
            if (state.Writing == item.Writing)
                return;

            state.Writing = item.Writing;
            StateChanged?.Invoke(item.Id, state);
        }
    }
}
