// Stand-in for Acr.UserDialogs.UserDialogs: toasts are written to the console.
using System;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Toast(ToastConfig config);
    }

    public static class UserDialogs
    {
        private static IUserDialogs _instance = new ConsoleUserDialogs();

        public static IUserDialogs Instance
        {
            get { return _instance; }
            set { _instance = value; }
        }

        /// <summary>
        /// The platform hands over its top activity here; a console has none to keep.
        /// </summary>
        public static void Init(Func<object> topActivityFactory)
        {
        }
    }

    internal class ConsoleUserDialogs : IUserDialogs
    {
        public IDisposable Toast(ToastConfig config)
        {
            Console.WriteLine("[toast " + (int)config.Duration.TotalMilliseconds + " ms] " + config.Message);
            return new Shown();
        }

        private class Shown : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
