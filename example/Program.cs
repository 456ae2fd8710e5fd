// The iikoFront host's part, and no more: fills PluginContext, creates the plug-in, waits for Enter, disposes it.
using System;
using Plugin;
using Resto.Front.Api;
using Resto.Front.Api.Data.Organization;

namespace Example {
    public sealed record Terminal(Guid Id, string Name) : ITerminal;

    public sealed record Restaurant(string Name, string DepartmentCode) : IRestaurant;

    /// <summary>
    /// Each getter returns the positional property unchanged, so every call gives back the same
    /// terminal and restaurant instances.
    /// </summary>
    public sealed record Operations(ITerminal Terminal, IRestaurant Restaurant) : IOperationService {
        public ITerminal GetHostTerminal() => Terminal;

        public IRestaurant GetHostRestaurant() => Restaurant;
    }

    /// <summary>
    /// Writes each message as the level word, a space and the text on one console line. The
    /// exception overload puts the exception's ToString on the next line, which the tests compare
    /// character for character.
    /// </summary>
    public sealed class ConsoleLog : ILog {
        public void Error(string message, Exception exception) => Write("ERROR", message + Environment.NewLine + exception);

        public void Error(string message) => Write("ERROR", message);

        public void Info(string message) => Write("INFO", message);

        public void Warn(string message) => Write("WARN", message);

        private static void Write(string level, string message) => Console.WriteLine($"{level} {message}");
    }

    public static class Program {
        /// <summary>
        /// Sets both host context properties before constructing EntryPoint, because the plug-in
        /// reads them during construction. Each call gives the terminal a fresh random Guid.
        /// </summary>
        public static EntryPoint Start(string terminalName, string restaurantName, string departmentCode) {
            PluginContext.Log        = new ConsoleLog();
            PluginContext.Operations = new Operations(new Terminal(Guid.NewGuid(), terminalName), new Restaurant(restaurantName, departmentCode));
            return new EntryPoint();
        }

        /// <summary>
        /// Expects three arguments: the terminal name, the restaurant name and the department code;
        /// with fewer it throws IndexOutOfRangeException. The plug-in runs until a line or end of
        /// input is read, then the using disposes it.
        /// </summary>
        public static void Main(string[] args) {
            using ( Start(args[0], args[1], args[2]) ) {
                Console.ReadLine();
            }
        }
    }
}
