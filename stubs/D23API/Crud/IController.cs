// Stand-in for D23API: the host program implements this interface and hands it to the plug-in.
using System;
using System.Collections.Generic;

namespace D23API.Crud
{
    /// <summary>
    /// Keeps items of one kind; DataChanged is raised after every change.
    /// </summary>
    public interface IController<T>
    {
        event EventHandler DataChanged;

        IEnumerable<T> Read();

        void Create(T item);

        void Update(T item);

        void Delete(string id);
    }
}
