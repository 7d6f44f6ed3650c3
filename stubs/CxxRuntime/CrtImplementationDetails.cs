// Stands in for the C++/CLI runtime types a mixed-mode module links in (namespaces CrtImplementationDetails
// and std), as Module1's start-up machinery names them.
using System;

namespace CrtImplementationDetails
{
    /// <summary>Start-up helper of the module: its first 4 bytes hold the GCHandle of the stage message.</summary>
    internal struct LanguageSupport
    {
        public int m_hMessage;
    }

    /// <summary>A GCHandle, kept in an int, rooting a string.</summary>
    internal struct StringRoot
    {
        public int m_hString;
    }

    /// <summary>A GCHandle, kept in an int, rooting an object.</summary>
    internal struct ObjectRoot
    {
        public int m_hObject;
    }

    internal class Progress
    {
        internal enum State
        {
            ToBeBegun,
            Started,
            Finished
        }
    }

    /// <summary>Marks this module, so its handle can be found through the type.</summary>
    internal class ThisModule
    {
    }

    /// <summary>The module failed to start.</summary>
    [Serializable]
    public class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>The module failed to start, and cleaning up after that failed too.</summary>
    [Serializable]
    public class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public Exception NestedException { get; }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }
    }
}

namespace std
{
}
