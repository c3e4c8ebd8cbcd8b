// Stand-in for the VeosCore library of the product: message handling, the core exception, file system
// helpers and file verification (torneTec.Veos.Libraries.VeosCore.*), written from the ModelController's
// callers and for the host (example program, tests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace torneTec.Veos.Libraries.VeosCore.MessageHandling
{
    /// <summary>
    /// Severity of a <see cref="VeosBaseMessage"/>.
    /// </summary>
    public enum Severity
    {
        Success,
        Informational,
        Critical,
        Fatal,
    }

    /// <summary>
    /// How a message is to be shown.
    /// </summary>
    public enum DialogFormat
    {
        Standard,
        Long,
    }

    /// <summary>
    /// Base of all messages: a plain data holder. Derived classes set the ids in their constructor
    /// and add the positional message parameters in order.
    /// </summary>
    public abstract class VeosBaseMessage
    {
        private readonly List<object> parameters = new List<object>();

        protected VeosBaseMessage(Severity severity)
        {
            this.Severity = severity;
        }

        public Severity Severity { get; }

        public string ModuleName { get; protected set; }

        public int MainModuleNumber { get; protected set; }

        public int SubModuleNumber { get; protected set; }

        public int MessageCode { get; protected set; }

        public DialogFormat DialogFormat { get; protected set; }

        /// <summary>
        /// Gets the message parameters in the order they were added.
        /// </summary>
        public IReadOnlyList<object> Parameters => this.parameters;

        protected void AddParameter(object parameter)
        {
            this.parameters.Add(parameter);
        }

        /// <summary>
        /// For example "[Critical] Data Model 99-1810-32 (ValidationError): reason".
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "[{0}] {1} {2}-{3}-{4} ({5}): {6}",
                this.Severity,
                this.ModuleName,
                this.MainModuleNumber,
                this.SubModuleNumber,
                this.MessageCode,
                this.GetType().Name,
                string.Join(", ", this.parameters));
        }
    }

    /// <summary>
    /// Process-wide message sink. <see cref="Submit"/> hands each message to the subscribers of
    /// <see cref="MessageSubmitted"/>.
    /// </summary>
    public class VeosMessageForwarder
    {
        private VeosMessageForwarder()
        {
        }

        public static VeosMessageForwarder Default { get; } = new VeosMessageForwarder();

        /// <summary>
        /// Raised on the submitting thread for every submitted message.
        /// </summary>
        public event Action<VeosBaseMessage> MessageSubmitted;

        public void Submit(VeosBaseMessage message)
        {
            this.MessageSubmitted?.Invoke(message);
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.Exceptions
{
    /// <summary>
    /// Base of the product's exceptions.
    /// </summary>
    public class VeosCoreException : Exception
    {
        public VeosCoreException(string message)
            : base(message)
        {
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.FileSystem
{
    /// <summary>
    /// Access to one directory, given by its path.
    /// </summary>
    public class DirectoryAccess
    {
        private readonly string path;

        public DirectoryAccess(string path)
        {
            this.path = path ?? throw new ArgumentNullException(nameof(path));
        }

        /// <summary>
        /// Gets the absolute path of the directory.
        /// </summary>
        public string FullPath => Path.GetFullPath(this.path);

        /// <summary>
        /// Gets whether the directory exists.
        /// </summary>
        public bool Exists => Directory.Exists(this.path);

        /// <summary>
        /// Deletes the directory, with its content when <paramref name="recursive"/> is true. A
        /// directory that does not exist is left alone.
        /// </summary>
        public void Delete(bool recursive)
        {
            if (Directory.Exists(this.path))
            {
                Directory.Delete(this.path, recursive);
            }
        }
    }

    /// <summary>
    /// Checks of file and folder names.
    /// </summary>
    public static class FileSystemHelper
    {
        /// <summary>
        /// Characters refused in a file or folder name on any platform (the Windows set, so that
        /// a name valid here is valid everywhere): control characters and " &lt; &gt; | : * ? \ /.
        /// </summary>
        private static readonly char[] InvalidFileNameChars = CreateInvalidFileNameChars();

        /// <summary>
        /// Returns whether <paramref name="identifier"/> can be used as a file or folder name:
        /// false for null, empty or white-space-only names, for "." and "..", and (when
        /// <paramref name="checkCharacters"/> is true) for names containing a character refused
        /// on any platform.
        /// </summary>
        public static bool IsValidFileSystemIdentifier(string identifier, bool checkCharacters)
        {
            if (string.IsNullOrWhiteSpace(identifier) || identifier == "." || identifier == "..")
            {
                return false;
            }

            return !checkCharacters || identifier.IndexOfAny(InvalidFileNameChars) < 0;
        }

        private static char[] CreateInvalidFileNameChars()
        {
            var chars = new List<char>();
            for (int c = 0; c < 32; c++)
            {
                chars.Add((char)c);
            }

            chars.AddRange(new[] { '"', '<', '>', '|', ':', '*', '?', '\\', '/' });
            return chars.ToArray();
        }
    }
}

namespace torneTec.Veos.Libraries.VeosCore.FileVerification
{
    /// <summary>
    /// Who chooses the hash algorithm.
    /// </summary>
    public enum HashType
    {
        FixedByCaller,
    }

    /// <summary>
    /// Computes hashes of files.
    /// </summary>
    public interface IFileVerificationService
    {
        /// <summary>
        /// Returns the hash of the file content as a lower-case hex string.
        /// </summary>
        string CreateHashForFile(string filePath);
    }

    /// <summary>
    /// Creates file verification services.
    /// </summary>
    public static class FileVerificationService
    {
        /// <summary>
        /// Returns a service that hashes with MD5.
        /// </summary>
        public static IFileVerificationService CreateNewFileVerificationService(HashType agility)
        {
            return new Md5Service();
        }

        private sealed class Md5Service : IFileVerificationService
        {
            public string CreateHashForFile(string filePath)
            {
                using (FileStream stream = File.OpenRead(filePath))
                using (MD5 md5 = MD5.Create())
                {
                    return Convert.ToHexString(md5.ComputeHash(stream)).ToLowerInvariant();
                }
            }
        }
    }
}
