// Stand-in for Xamarin.Auth.AccountStore: accounts per service, kept in a file in the app's data folder
// (environment variable MELVIRIX_DATA, else a folder under the system's temporary folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Xamarin.Auth
{
    public abstract class AccountStore
    {
        public static AccountStore Create()
        {
            return new FileAccountStore();
        }

        public abstract IEnumerable<Account> FindAccountsForService(string serviceId);

        public abstract void Save(Account account, string serviceId);

        public abstract void Delete(Account account, string serviceId);
    }

    /// <summary>
    /// One line per account: the service, the user name, then key=value pairs, every field escaped,
    /// separated by tabs. Saving an account replaces the one of the same user name for the service.
    /// </summary>
    internal class FileAccountStore : AccountStore
    {
        private static readonly object FileLock = new object();

        private static string FilePath
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("MELVIRIX_DATA");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Path.GetTempPath(), "MelviRix");
                }

                Directory.CreateDirectory(folder);
                return Path.Combine(folder, "accounts.store");
            }
        }

        public override IEnumerable<Account> FindAccountsForService(string serviceId)
        {
            lock (FileLock)
            {
                return Load().Where(e => e.Item1 == serviceId).Select(e => e.Item2).ToList();
            }
        }

        public override void Save(Account account, string serviceId)
        {
            lock (FileLock)
            {
                var entries = Load();
                entries.RemoveAll(e => e.Item1 == serviceId && e.Item2.Username == account.Username);
                entries.Add(Tuple.Create(serviceId, account));
                Write(entries);
            }
        }

        public override void Delete(Account account, string serviceId)
        {
            lock (FileLock)
            {
                var entries = Load();
                entries.RemoveAll(e => e.Item1 == serviceId && e.Item2.Username == account.Username);
                Write(entries);
            }
        }

        private static List<Tuple<string, Account>> Load()
        {
            var entries = new List<Tuple<string, Account>>();
            var path = FilePath;
            if (!File.Exists(path))
            {
                return entries;
            }

            foreach (var line in File.ReadAllLines(path))
            {
                var fields = line.Split('\t');
                if (fields.Length < 2)
                {
                    continue;
                }

                var account = new Account { Username = Unescape(fields[1]) };
                foreach (var pair in fields.Skip(2))
                {
                    var at = pair.IndexOf('=');
                    if (at > 0)
                    {
                        account.Properties[Unescape(pair.Substring(0, at))] = Unescape(pair.Substring(at + 1));
                    }
                }

                entries.Add(Tuple.Create(Unescape(fields[0]), account));
            }

            return entries;
        }

        private static void Write(List<Tuple<string, Account>> entries)
        {
            var lines = entries.Select(e => string.Join("\t",
                new[] { Escape(e.Item1), Escape(e.Item2.Username) }
                    .Concat(e.Item2.Properties.Select(p => Escape(p.Key) + "=" + Escape(p.Value)))));
            File.WriteAllLines(FilePath, lines);
        }

        private static string Escape(string value)
        {
            return value == null ? "%00" : Uri.EscapeDataString(value);
        }

        private static string Unescape(string value)
        {
            return value == "%00" ? null : Uri.UnescapeDataString(value);
        }
    }
}
