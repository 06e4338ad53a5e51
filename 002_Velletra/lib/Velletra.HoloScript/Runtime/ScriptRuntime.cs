using System;
using System.Collections.Generic;
using Jint;
using Velletra.HoloScript.RoomScriptingSystem;

namespace Velletra.HoloScript.Runtime
{
    /// <summary>
    /// The JavaScript engine shared by a room's scripts, and the stack that says which script is running:
    /// a host function called from JavaScript finds its caller in <see cref="ContextualContext"/>.
    /// </summary>
    public class ScriptRuntime
    {
        private readonly Stack<RuntimeContextStackEntry> stack = new Stack<RuntimeContextStackEntry>();

        public ScriptRuntime()
        {
            Engine = new Engine(o => o
                .Strict()
                .LimitRecursion(256)
                .TimeoutInterval(TimeSpan.FromSeconds(10)));
        }

        public Engine Engine { get; }

        /// <summary>The innermost running script; null when no script code is running.</summary>
        public RuntimeContextStackEntry ContextualContext => stack.Count == 0 ? null : stack.Peek();

        /// <summary>Runs <paramref name="body"/> as code of <paramref name="script"/>.</summary>
        public T RunAs<T>(ModuleScript script, Func<T> body)
        {
            stack.Push(new RuntimeContextStackEntry(script));
            try
            {
                return body();
            }
            finally
            {
                stack.Pop();
            }
        }
    }
}
