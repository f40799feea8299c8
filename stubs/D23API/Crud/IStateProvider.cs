// Stand-in for D23API: the host program implements this interface and hands it to the plug-in.
using System;

namespace D23API.Crud
{
    /// <summary>
    /// Gives the live state of an item by its id and reports each change of it.
    /// </summary>
    public interface IStateProvider<T>
    {
        event Action<string, T> StateChanged;

        T GetState(string id);
    }
}
