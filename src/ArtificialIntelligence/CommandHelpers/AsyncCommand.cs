/*
 * Local aliases over the MvvmHelpers async commands: each interface and class only inherits its
 * MvvmHelpers counterpart, and each constructor passes the delegate straight to the base, so app
 * code can name these types.
 */
using System;
using System.Threading.Tasks;

namespace artificialintelligence.CommandHelpers
{
    public interface IAsyncCommand : MvvmHelpers.Interfaces.IAsyncCommand
    {
    }

    public interface IAsyncCommand<T> : MvvmHelpers.Interfaces.IAsyncCommand<T>
    {
    }

    public class AsyncCommand : MvvmHelpers.Commands.AsyncCommand, IAsyncCommand
    {
        public AsyncCommand(Func<Task> execute) : base(execute)
        {
        }
    }

    public class AsyncCommand<T> : MvvmHelpers.Commands.AsyncCommand<T>, IAsyncCommand<T>
    {
        public AsyncCommand(Func<T, Task> execute) : base(execute)
        {
        }
    }
}
