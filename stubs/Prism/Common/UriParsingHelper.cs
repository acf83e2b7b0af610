// Stand-in for Prism.Common's navigation-path reading: "/A/B?x=y" into its segments and their queries.
using System;
using System.Collections.Generic;
using Prism.Navigation;

namespace Prism.Common
{
    internal class NavigationSegment
    {
        public string Name { get; set; }
        public NavigationParameters Query { get; set; }
    }

    internal static class UriParsingHelper
    {
        /// <summary>Whether the path starts a new stack ("/A").</summary>
        public static bool IsAbsolute(string path) => path.StartsWith("/", StringComparison.Ordinal);

        public static List<NavigationSegment> GetSegments(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                throw new ArgumentException("A navigation path needs at least one page name.", nameof(path));
            var segments = new List<NavigationSegment>();
            foreach (var part in path.Trim().Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var at = part.IndexOf('?');
                segments.Add(new NavigationSegment
                {
                    Name = at < 0 ? part : part.Substring(0, at),
                    Query = new NavigationParameters(at < 0 ? null : part.Substring(at + 1)),
                });
            }
            if (segments.Count == 0)
                throw new ArgumentException($"The navigation path \"{path}\" names no page.", nameof(path));
            return segments;
        }
    }
}
