/*
 * Models a disposable compound file through its root storage, whose storages open named child
 * storages and streams and offer Contains checks for testing a name before opening it.
 */
using System;

namespace Syncfusion.CompoundFile.Presentation
{
    internal interface ICompoundFile : IDisposable
    {
        ICompoundStorage RootStorage { get; }
    }

    internal interface ICompoundStorage : IDisposable
    {
        CompoundStream OpenStream(string name);
        bool ContainsStream(string name);
        ICompoundStorage OpenStorage(string name);
        bool ContainsStorage(string name);
    }
}
